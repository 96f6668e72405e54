/*
 * LoadComplete rebuilds one icon per WARP_TABLE row of the current zone by cloning the template
 * and naming each clone "Warp_" plus its warp index; OnClickIcon parses that index back out of the
 * name into EntityMyself.destIndex, so the name format and the parse must stay in step. Update
 * keeps the player marker at the daughter's world x and z scaled by fMapScale.
 */
using UnityEngine;
using System.Collections.Generic;

// 필드 미니맵: 지금 존의 워프 지점을 아이콘으로 보이고, 고르면 딸이 그곳까지 자동으로 걸어간다.
// 자동 진행 중 대화에서 고를 답의 종류(NPC, 몬스터)도 여기서 정한다 (토글 이름 = 답 종류).
public class NGMinimap : MonoBehaviour
{
	public static bool isLoading = false;

	public GameObject goIconTemplate;	// 워프 아이콘 (자식 "Select" 는 고른 표시)
	public Transform trPlayer;			// 딸의 위치 표시
	public GameObject goClose;
	public float fMapScale = 2.0f;
	public UIToggle[] toggleNpc;
	public UIToggle[] toggleMonster;

	List<GameObject> listIcon = new List<GameObject>();

	void Awake()
	{
		UIEventListener.Get(goClose).onClick = delegate(GameObject go) { Show(false); };
	}

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
	}

	/// <summary>
	/// World x and z become icon x and y; with fMapScale 2, a point at x 10, z -5 sits at (20,
	/// -10).
	/// </summary>
	Vector3 MapPos(float x, float z)
	{
		return new Vector3(x * fMapScale, z * fMapScale, 0.0f);
	}

	public void LoadComplete()
	{
		isLoading = false;

		foreach (GameObject go in listIcon)
			Destroy(go);
		listIcon.Clear();

		foreach (GameTableStruct.WARP_TABLE warp in Managers.table.m_tbl_Warp.Values)
		{
			if (warp.nWarpZoneID != Managers.Procedure.sCurZoneID)
				continue;

			// Clones go under the template's own parent, so they share its layout while the
			// template stays as the source.
			GameObject go = NGUITools.AddChild(goIconTemplate.transform.parent.gameObject, goIconTemplate);
			go.name = "Warp_" + warp.nWarpIndex;
			go.transform.localPosition = MapPos(warp.fX, warp.fZ);
			go.SetActive(true);
			UIEventListener.Get(go).onClick = OnClickIcon;
			listIcon.Add(go);
		}
		goIconTemplate.SetActive(false);
		UnSelectAllIcon();
	}

	void OnClickIcon(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		UnSelectAllIcon();
		SetSelect(go, true);

		EntityMyself.bAutoSchedule = true;
		// Relies on the name set in LoadComplete; an icon named any other way makes int.Parse
		// throw.
		EntityMyself.destIndex = int.Parse(go.name.Substring("Warp_".Length));
		GameField.EnableActionState(1);
		if (UIManager.Inst.ngFieldMenu != null)
			UIManager.Inst.ngFieldMenu.SetIcon_AutoPlay(true);
		Show(false);
	}

	static void SetSelect(GameObject icon, bool bSelect)
	{
		Transform tr = icon.transform.Find("Select");
		if (tr != null)
			tr.gameObject.SetActive(bSelect);
	}

	public void UnSelectAllIcon()
	{
		foreach (GameObject go in listIcon)
			SetSelect(go, false);
	}

	static string GetSetting(UIToggle[] toggles)
	{
		if (toggles == null || toggles.Length == 0)
			return string.Empty;
		foreach (UIToggle toggle in toggles)
		{
			if (toggle.value)
				return toggle.name;
		}
		// When no toggle is on, the first toggle's name is the default; a null or empty array
		// gives an empty string.
		return toggles[0].name;
	}

	public string GetNpcAutoSetting()
	{
		return GetSetting(toggleNpc);
	}

	public string GetMonsterAutoSetting()
	{
		return GetSetting(toggleMonster);
	}

	void Update()
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (trPlayer != null && myself != null && myself.entityGO != null)
			trPlayer.localPosition = MapPos(myself.entityGO.transform.position.x, myself.entityGO.transform.position.z);
	}
}
