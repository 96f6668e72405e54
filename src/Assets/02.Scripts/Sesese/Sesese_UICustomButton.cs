using UnityEngine;

// 세세샤샤 판의 칸 하나 (내 판과 상대 판). 그림 nType, 상태 nBtState, 아이템 nItem.
public class Sesese_UICustomButton : MonoBehaviour
{
	public UISprite sprite;
	public UISprite sprItem;
	public string spritePrefix = "cube";
	public string itemPrefix = "item";

	[HideInInspector] public int nIndex = -1;
	[HideInInspector] public bool bEnemy = false;
	[HideInInspector] public int nBtState = Sesese_StateMobile.SLOT_STATS_NONE_SELECT;
	[HideInInspector] public int nType = 0;
	[HideInInspector] public int nItem = 0;

	// 0~19: 그림, 20: 고른 칸
	public void SetSprite(int index)
	{
		sprite.spriteName = spritePrefix + index;
	}

	public void SetItem(int item)
	{
		nItem = item;
		if (sprItem == null)
			return;
		sprItem.gameObject.SetActive(item != 0);
		if (item != 0)
			sprItem.spriteName = itemPrefix + item;
	}

	void OnClick()
	{
		if (!bEnemy)
			Sesese_StateMobile.Inst.game.OnClickCube(this);
	}
}
