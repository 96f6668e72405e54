/*
 * Shows or hides one selection marker under this object, creating it on first use from the mine or
 * other prefab in Resources, or as an empty object when none loads. EnableFx creates the
 * other-player marker when it is missing.
 */
using UnityEngine;

// 여러 딸이 있을 때 선택된 캐릭터 발밑 표시
public class SelectUserFx : MonoBehaviour
{
	GameObject selectFX;
	bool bEnable = false;

	public void LoadSelectFx(bool bMine, bool bEnableNow)
	{
		if (selectFX == null)
		{
			string name = bMine ? "FX_SelectMine" : "FX_Select";
			Object res = Resources.Load("Data/Effect/" + name, typeof(GameObject));
			selectFX = res != null ? Instantiate(res) as GameObject : new GameObject(name);
			selectFX.name = name;
			selectFX.transform.parent = transform;
			selectFX.transform.localPosition = Vector3.zero;
		}
		EnableFx(bEnableNow);
	}

	public void EnableFx(bool bOn)
	{
		bEnable = bOn;
		if (selectFX == null && bOn)
			LoadSelectFx(false, bOn);
		if (selectFX != null)
			selectFX.SetActive(bEnable);
	}
}
