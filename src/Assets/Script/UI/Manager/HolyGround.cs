/*
 * Popup panel that offers to enter the house. Show toggles it, registers it with UIManager and
 * fills in the house name. Enter closes the panel, finds the house scene for the family rank (the
 * friend's rank in a friend's room) and loads it. It then switches the procedure state to
 * GameHouse and starts the scene fade.
 */
using UnityEngine;

// 저택(집) 가기: 가문 등급의 집 씬(HOUSECAMERA_TABLE)을 불러 집 상태로 간다. 친구 방에서는 친구의 집.
public class HolyGround : MonoBehaviour
{
	public UILabel labelHouseName;
	public GameObject btnEnter;
	public GameObject btnClose;

	void Awake()
	{
		UIEventListener.Get(btnEnter).onClick = OnClickEnter;
		UIEventListener.Get(btnClose).onClick = OnClickClose;
	}

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		UIManager.Inst.ShowUI(UIManager.NGType.HolyGround, bShow);
		// Registering EscClose lets the Escape key close the panel through the same Show(false)
		// path as the close button.
		UIManager.Inst.SetEscClose(UIManager.NGType.HolyGround, bShow, EscClose);

		if (bShow && labelHouseName != null)
			labelHouseName.text = Managers.FriendRoomData.bIsFrienRoom && Managers.FriendRoomData.data != null ? Managers.FriendRoomData.data.strName : Managers.FamilyData.FamilyName;
	}

	void EscClose()
	{
		Show(false);
	}

	void OnClickClose(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		Show(false);
	}

	void OnClickEnter(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		Show(false);

		int nFamilyRank = Managers.FamilyData.FamilyRank;
		// In a friend's room the friend's rank picks the house, but only when the friend's data is
		// present.
		if (Managers.FriendRoomData.bIsFrienRoom && Managers.FriendRoomData.data != null)
			nFamilyRank = Managers.FriendRoomData.data.byFamilyRank;

		string szScene = GameHouse.strSceneName;
		GameTableStruct.HOUSECAMERA_TABLE table = null;
		// A rank with no HOUSECAMERA_TABLE row falls back to GameHouse.strSceneName.
		if (Managers.table.m_tbl_HouseCamera.TryGetValue(nFamilyRank, out table))
			szScene = table.szScene;

		// The zone ID and current scene name are cleared before LoadScene, and the state is
		// switched to GameHouse right after the load is requested.
		Managers.Procedure.sCurZoneID = 0;
		AssetBundleManager.Instance.curScene = string.Empty;
		AssetBundleManager.Instance.LoadScene(szScene);
		Managers.Procedure.SetState(typeof(GameHouse));
		Managers.FamilyData.dwCurSchedule = 90001;
		UIManager.Inst.ngEventFade.SceneInfoStart();
	}
}
