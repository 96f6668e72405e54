/*
 * Drives the album window with two tabs. Opening a tab sends a read request, and ReceiveReadAlbum
 * or ReceiveReadCollection then rebuilds the view from the static packets stored by SetAlbumData
 * and SetCollectionData. The selected daughter is kept only as labelDaughterName.text, and the
 * play, invite, visit, result and close-slot buttons send that name to the server.
 * nJobCollectionEnding carries an ending id from EndingJobCollectionShow through Show to
 * ReceiveReadCollection, which shows that job once and clears it. LoadIllust fetches ending
 * illustrations into the shared dicIllust cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 앨범: 엔딩을 본 딸들의 카드(앨범 탭)와 엔딩 직업 모음(컬렉션 탭, NGAlbumCollection).
// 앨범의 딸을 골라 키우기(교대), 방에 초대, 방 방문, 엔딩 결과 보기, 슬롯 닫기를 한다.
public class NGAlbum : MonoBehaviour
{
	public enum CardType
	{
		Album,
		Collection,
		JobRank,
	}

	/// <summary>
	/// Last server responses, shared by every instance; the Set methods replace them and the
	/// Receive methods read them.
	/// </summary>
	public static revPck_EndingReadAlbum pckReadAlbum = new revPck_EndingReadAlbum();
	public static revPck_ReadCollection pckReadCollection = new revPck_ReadCollection();
	/// <summary>
	/// Illustration textures keyed by file name, filled by LoadIllust and kept across openings.
	/// </summary>
	public static Dictionary<string, Texture> dicIllust = new Dictionary<string, Texture>();

	public NGAlbumCollection ngAlbumCollection;
	public GameObject goAlbum;
	public UIScrollView scrollAlbum;
	public UIGrid gridAlbum;
	public AlbumCardItem baseAlbumCardItem;
	public UILabel labelAlbumCount;
	public UILabel labelCollectionCount;
	public GameObject goSelect;
	public UILabel labelDaughterName;
	public GameObject btnAlbumTab;
	public GameObject btnCollectionTab;
	public GameObject btnClose;
	public GameObject btnGame;
	public GameObject btnInvite;
	public GameObject btnVisit;
	public GameObject btnResult;
	public GameObject btnCloseSlot;

	/// <summary>
	/// Cleared each time the window opens.
	/// </summary>
	[HideInInspector]
	public bool bNew = false;
	/// <summary>
	/// True after Visit and false after Result; this flag is the only difference between those two
	/// requests for the same ending.
	/// </summary>
	[HideInInspector]
	public bool bEndingChildRoomVisit = false;

	List<AlbumCardItem> listAlbumCard = new List<AlbumCardItem>();
	/// <summary>
	/// Ending id whose job card should open on the next collection read; 0 means none.
	/// </summary>
	int nJobCollectionEnding = 0;

	void Awake()
	{
		UIEventListener.Get(btnAlbumTab).onClick = (go) => OnToAlbum();
		UIEventListener.Get(btnCollectionTab).onClick = (go) => OnToCollection();
		UIEventListener.Get(btnClose).onClick = (go) => OnClose();
		UIEventListener.Get(btnGame).onClick = (go) => OnGame();
		UIEventListener.Get(btnInvite).onClick = (go) => OnInvite();
		UIEventListener.Get(btnVisit).onClick = (go) => OnVisit();
		UIEventListener.Get(btnResult).onClick = (go) => OnResult();
		UIEventListener.Get(btnCloseSlot).onClick = (go) => OnCloseSlot();
	}

	public static void SetAlbumData(revPck_EndingReadAlbum pck)
	{
		pckReadAlbum = pck;
	}

	public static void SetCollectionData(revPck_ReadCollection pck)
	{
		pckReadCollection = pck;
	}

	// 앨범에 이 엔딩을 본 딸이 있다.
	public static bool IsAlbumInfo(int endingId)
	{
		// Searches the cached album packet, so the answer reflects only the last album read.
		foreach (revPck_EndingReadAlbum.AlbumInfo info in pckReadAlbum.listAlbumInfo)
		{
			if (info.endingId == endingId)
				return true;
		}
		return false;
	}

	public void Show(bool bShow)
	{
		if (bShow)
		{
			gameObject.SetActive(true);
			// The selection panel closes, so ReceiveReadAlbum falls back to the first card as the
			// default choice.
			baseAlbumCardItem.gameObject.SetActive(false);
			goSelect.SetActive(false);

			// Opening clears bNew and saves the current album item count to PlayerPrefs.
			bNew = false;
			PlayerPrefs.SetInt("PMMAlbum_lastCount", Managers.FamilyData.nAlbumItemCount);

			// A pending ending job opens the collection tab; otherwise the album tab opens.
			if (nJobCollectionEnding != 0)
				OnToCollection();
			else
				OnToAlbum();
		}
		else
		{
			gameObject.SetActive(false);
		}

		UIManager.Inst.ShowUI(UIManager.NGType.Album, bShow);
		UIManager.Inst.SetEscClose(UIManager.NGType.Album, bShow, OnClose);
	}

	public bool IsVisible()
	{
		return gameObject.activeSelf;
	}

	// 컬렉션의 직업 카드를 보고 있으면 카드를 닫고, 아니면 앨범을 닫는다.
	// 엔딩 중에 앨범을 닫으면 엔딩 점수로 알을 키운다 (확인 -> NGEndDirect.Nurture, 펫 부화).
	public void OnClose()
	{
		// Escape and the close button first leave the job rank card and return to the collection
		// grid.
		if (ngAlbumCollection.gameObject.activeSelf && ngAlbumCollection.goJobRank.activeSelf)
		{
			ngAlbumCollection.SetActive_JobRank(false);
			ngAlbumCollection.goCollection.SetActive(true);
			return;
		}

		nJobCollectionEnding = 0;
		Show(false);

		if (Managers.FamilyData.bIsEndDirect)
		{
			// During the ending sequence, closing asks for confirmation, and OK calls
			// ngEndDirect.Nurture.
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(StringKey.EndingNurture), NGMessageBox.eMessageBoxType.okey, (param) => UIManager.Inst.ngEndDirect.Nurture());
			if (Managers.FamilyData.IsTutorial(11))
				Managers.uiDialog.NextData();
		}
	}

	public void OnToAlbum()
	{
		goAlbum.SetActive(true);
		ngAlbumCollection.gameObject.SetActive(false);
		// The grid is refilled only when ReceiveReadAlbum runs while the window is active.
		Managers.Packet.sendEndingReadAlbum(Managers.FamilyData.Userid);
	}

	public void OnToCollection()
	{
		goAlbum.SetActive(false);
		goSelect.SetActive(false);
		ngAlbumCollection.gameObject.SetActive(true);
		ngAlbumCollection.goCollection.SetActive(true);
		ngAlbumCollection.SetActive_JobRank(false);
		Managers.Packet.SendReadCollection(Managers.FamilyData.Userid);
	}

	// 튜토리얼: 앨범 탭을 연다.
	public void TutoAlbumShow()
	{
		nJobCollectionEnding = 0;
		Show(true);
	}

	// 엔딩이 끝난 뒤 이번 엔딩 직업을 컬렉션에서 보인다.
	public void EndingJobCollectionShow()
	{
		nJobCollectionEnding = Managers.FamilyData.child.endingid;
		Show(true);
	}

	// 엔딩 버튼: 앨범을 새로 읽고, 보통 엔딩이면 엔딩을 시작한다 (응답 ParserTempEndingStart).
	public void RefreshAlbumData(eEndingSeq seq)
	{
		// True when slots exist and daughters fill them: 5 slots and 5 daughters give true, and 0
		// slots always give false.
		Managers.FamilyData.AlbumSlotCheck = Managers.FamilyData.sEndingSlotCount > 0 && Managers.FamilyData.endingDaughterCount >= Managers.FamilyData.sEndingSlotCount;
		Managers.Packet.sendEndingReadAlbum(Managers.FamilyData.Userid);

		// Only a normal ending also starts the temporary ending.
		if (seq == eEndingSeq.NORMAL_ENDING)
			Managers.Packet.sendTempEnding_Start();
	}

	public void ReceiveReadAlbum()
	{
		// 닫혀 있으면 (엔딩 중) 카드는 앨범을 열 때 다시 읽어 만든다.
		if (!gameObject.activeInHierarchy)
			return;

		// DestroyImmediate removes the old cards before Reposition below; Reposition runs in the
		// same frame and would otherwise still lay them out.
		foreach (AlbumCardItem item in listAlbumCard)
			DestroyImmediate(item.gameObject);
		listAlbumCard.Clear();

		foreach (revPck_EndingReadAlbum.AlbumInfo info in pckReadAlbum.listAlbumInfo)
		{
			AlbumCardItem item = Instantiate(baseAlbumCardItem) as AlbumCardItem;
			item.transform.parent = gridAlbum.transform;
			item.transform.localScale = Vector3.one;
			item.gameObject.SetActive(true);
			item.SetData(info);
			// A card click only changes the selected name and shows goSelect.
			UIEventListener.Get(item.gameObject).onClick = OnAlbumCardClick;
			listAlbumCard.Add(item);
		}

		// 아직 고르지 않았으면 첫 딸 (튜토리얼은 고르지 않고 바로 초대, 교대한다)
		if (!goSelect.activeSelf)
			labelDaughterName.text = listAlbumCard.Count > 0 ? listAlbumCard[0].daughterName : string.Empty;

		// Shown as cards over slots, for example 3 / 5.
		labelAlbumCount.text = string.Format("{0} / {1}", listAlbumCard.Count, Managers.FamilyData.sEndingSlotCount);
		gridAlbum.Reposition();
		scrollAlbum.ResetPosition();
	}

	public void ReceiveReadCollection()
	{
		ngAlbumCollection.Clear();
		ngAlbumCollection.SetTables();
		ngAlbumCollection.UpdateAlbumIcon();
		ngAlbumCollection.Reposition(false);

		// Clicks are wired on every grid child after the collection has been rebuilt.
		foreach (Transform child in ngAlbumCollection.gridCardItem.transform)
			UIEventListener.Get(child.gameObject).onClick = OnCollectionCardClick;

		labelCollectionCount.text = ngAlbumCollection.GetTakeCount();

		if (nJobCollectionEnding != 0)
		{
			// The pending job is shown once and then cleared, so later reads show the plain
			// collection.
			ngAlbumCollection.ShowJobCollection(nJobCollectionEnding);
			nJobCollectionEnding = 0;
		}
	}

	void OnAlbumCardClick(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		AlbumCardItem item = go.GetComponent<AlbumCardItem>();
		labelDaughterName.text = item.daughterName;
		goSelect.SetActive(true);
	}

	void OnCollectionCardClick(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		ngAlbumCollection.OnCardClick(go);
	}

	// 고른 딸로 키우기를 바꾼다.
	public void OnGame()
	{
		Managers.Audio.PushButtonSnd();
		Managers.Packet.SendSwapAlbumCharacter(labelDaughterName.text);
		// The window closes right after the request is sent, without waiting for the answer.
		GameAlbum();
	}

	// 딸을 바꾸었다: 앨범을 닫고 게임으로 돌아간다 (캐릭터는 ParserCharacterSwap 에서 다시 읽는다).
	public void GameAlbum()
	{
		nJobCollectionEnding = 0;
		Show(false);
	}

	// 고른 딸을 내 방에 초대한다.
	public void OnInvite()
	{
		Managers.Audio.PushButtonSnd();
		// An empty label means no daughter is chosen, as with an empty album.
		if (labelDaughterName.text == string.Empty)
			return;

		// A negative number means every invite place is taken.
		int inviteNum = Managers.FamilyData.child.roomInvite.GetEmptyInviteNum(true);
		if (inviteNum < 0)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(StringKey.AlbumInviteFull), NGMessageBox.eMessageBoxType.okey, null);
			return;
		}

		// The invite is placed at the player's position, or at the origin when there is no player
		// entity; only x and z are sent.
		Vector3 pos = Vector3.zero;
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null && myself.entityGO != null)
			pos = myself.entityGO.transform.position;

		Managers.Packet.SendInviteRoomListInsert(inviteNum, 1, Managers.FamilyData.Userid, Managers.FamilyData.FamilyName, labelDaughterName.text, pos.x, pos.z, 0);
		Show(false);
	}

	// 고른 딸의 방을 구경한다.
	public void OnVisit()
	{
		Managers.Audio.PushButtonSnd();
		// Both flags are raised before the two requests; OnResult sends the same ending request
		// with bEndingChildRoomVisit cleared instead.
		bEndingChildRoomVisit = true;
		Managers.FriendRoomData.bEndingChildVisitInAlbum = true;
		Managers.Packet.sendEndingReadSingleEnding(Managers.FamilyData.Userid, labelDaughterName.text);
		Managers.Packet.SendFriendDBInfoAll(Managers.FamilyData.Userid, labelDaughterName.text);
	}

	// 고른 딸의 엔딩 결과를 본다 (응답 ParserReadBrowse -> NGEndingResult).
	public void OnResult()
	{
		Managers.Audio.PushButtonSnd();
		bEndingChildRoomVisit = false;
		Managers.Packet.sendEndingReadSingleEnding(Managers.FamilyData.Userid, labelDaughterName.text);
	}

	// 고른 딸을 앨범에서 내린다.
	public void OnCloseSlot()
	{
		Managers.Audio.PushButtonSnd();
		// The name is copied before the dialog, so the slot closed is the one confirmed even if
		// the label changes in the meantime.
		string szName = labelDaughterName.text;
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(StringKey.AlbumCloseSlot), szName), NGMessageBox.eMessageBoxType.okeycancel, (param) =>
		{
			// Only OK sends the request; cancel does nothing.
			if (param == NGMessageBox.eMessageBoxType.okey)
				Managers.Packet.sendCloseEndingSlot(szName);
		});
	}

	public void ParserCloseEndingSlot()
	{
		// The selection closes because that daughter has left the album, and the album is then
		// read again.
		goSelect.SetActive(false);
		Managers.Packet.sendEndingReadAlbum(Managers.FamilyData.Userid);
	}

	public void ParserUpdateReadFlag()
	{
		Managers.Packet.sendEndingReadAlbum(Managers.FamilyData.Userid);
	}

	public void ShowNewCollectionMessage(string szEndingName)
	{
		UIManager.Inst.ngChatting.SysMessage(string.Format(StringDefine.Get(StringKey.AlbumNewCollection), szEndingName));
	}

	// 엔딩 일러스트를 읽어 dicIllust 에 두고 func(파일 이름, 일러스트 이름)을 부른다.
	public void StartCoroutineLoadIllust(int endingId, System.Action<string, string> func)
	{
		StartCoroutine(LoadIllust(endingId, func));
	}

	IEnumerator LoadIllust(int endingId, System.Action<string, string> func)
	{
		GameTableStruct.PMO_ENDING_TABLE table;
		if (!Managers.table.m_tbl_Ending.TryGetValue(endingId, out table))
			yield break;

		string szEl = table.szEl;
		string szFileName = TableHelper.GetAtlasName(szEl);
		// Without an atlas name, the file name is the part after the last '/', or the whole szEl
		// when it has no '/'.
		if (szFileName == string.Empty)
			szFileName = szEl.Substring(szEl.LastIndexOf('/') + 1);

		if (!dicIllust.ContainsKey(szFileName))
		{
			bool bDone = false;
			// The asset is loaded as file name plus _png; a failed load adds no cache entry but
			// still ends the wait, so func is called without a texture.
			AssetBundleManager.ObjectLoader.LoadObject(szFileName + "_png", (res, param) =>
			{
				Texture tex = res as Texture;
				if (tex != null)
					dicIllust[szFileName] = tex;
				bDone = true;
			});

			// Waits one frame at a time until the loader callback fires.
			while (!bDone)
				yield return null;
		}

		if (func != null)
			func(szFileName, szEl);
	}
}
