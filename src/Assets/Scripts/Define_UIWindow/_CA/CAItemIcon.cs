/*
 * Holds one design icon. SetIcon stores the rate and id, shows the numbered sprite (none for 0)
 * and clears the selection, while ChangeTexture passes a preview straight to EnvHouseCommon.
 */
using UnityEngine;

// 모습 바꾸기 창(CAWindow)의 디자인 아이콘 하나
public class CAItemIcon : MonoBehaviour
{
	public UISprite sprIcon;
	public UISprite sprSelect;

	[HideInInspector]
	public int nID;

	/// <summary>
	/// Kept only to be read back through GetRate.
	/// </summary>
	byte byRate;

	public void SetIcon(byte rate, int iconNumber, byte group, int id, int slot)
	{
		byRate = rate;
		nID = id;

		if (sprIcon != null)
			sprIcon.spriteName = iconNumber != 0 ? iconNumber.ToString() : string.Empty;

		SelectIcon(false);
	}

	public byte GetRate()
	{
		return byRate;
	}

	public void SelectIcon(bool bSelect)
	{
		if (sprSelect != null)
			sprSelect.gameObject.SetActive(bSelect);
	}

	// 선택한 디자인을 방에 미리 입혀 본다.
	public void ChangeTexture(string goName, string matName, string texture, Color color, int opt)
	{
		EnvHouseCommon.ChangeTexture(goName, matName, texture, color, opt);
	}
}
