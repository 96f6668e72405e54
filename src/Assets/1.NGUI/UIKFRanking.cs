/*
 * Lobby screen that wires tabs and buttons in Start, hides itself, and on the next frame opens
 * either the last-week view or itself. The first open builds three friend rankings, animating the
 * rank change only for the game just played, and picks that game's tab two frames later. The total
 * tab requests a rank window around the player's own rank once, and dragging past either end of
 * that list asks for more ranks. Starting a game checks a currency count, derives a reward base
 * from four stats, then either sends the start request or opens opponent choice; the server reply
 * loads the game scene.
 */
using UnityEngine;
using System.Collections;

// 킹덤 페스티벌 로비: 친구 랭킹(종합/팡팡/세세샤샤), 전체 랭킹, 게임 시작, 방으로 돌아가기
public class UIKFRanking : NUIBase
{
	/// <summary>
	/// Ranks added on each side of the player's rank, and per drag step.
	/// </summary>
	private const int ADDTOTALRANKCOUNT = 5;

	public UIToggle tabAll;
	public UIToggle tabPangPang;
	public UIToggle tabSesese;
	public UIToggle tabTotal;
	public UIButton bt_Start;
	public UIButton bt_Close;

	public UIKFRankingSorter sorterSum;
	public UIKFRankingSorter sorterPangPang;
	public UIKFRankingSorter sorterSesese;

	//전체 랭킹
	public UIScrollControler totalRanking;
	public UIScrollView totalScrollView;
	public UIPanel totalPanal;
	public UIKFRankingSorter totalSorter;

	public UICharacterInfo uiCharacterInfo;
	public UIKFVS1 uiVs1;
	public NUIMessagePopup nuiMessagePopup;

	[HideInInspector]
	public KFScoreItem select = null;

	int nSelectIndex = 0;		// 0:종합 1:팡팡 2:세세샤샤 3:전체
	/// <summary>
	/// The total ranking is requested once for the life of this screen; later visits show the
	/// existing list.
	/// </summary>
	bool bTotalRequest = false;
	bool bMakeRanking = false;
	/// <summary>
	/// Lowest and highest real rank loaded so far; each added page widens them.
	/// </summary>
	int nTotalRankingMin;
	int nTotalRankingMax;

	public override void Start()
	{
		base.Start();

		EventDelegate.Set(tabAll.onChange, OnGameAll);
		EventDelegate.Set(tabPangPang.onChange, OnGame1);
		EventDelegate.Set(tabSesese.onChange, OnGame2);
		EventDelegate.Set(tabTotal.onChange, OnTotal);
		EventDelegate.Set(bt_Start.onClick, OnStart);
		EventDelegate.Set(bt_Close.onClick, OnClose);
		totalScrollView.onDragFinished = new UIScrollView.OnDragFinished(OnDragTotal);

		// Server callbacks are single handlers, so assigning replaces any earlier one.
		Managers.kingdomFestival.OnRecv_GameReq = recv_GameReq;
		Managers.kingdomFestival.OnRecv_GameFriendFeature = recv_FriendFeature;

		// Hidden until StartLobby decides which view appears first.
		Show(false);
		StartCoroutine(StartLobby());
	}

	// 같은 오브젝트의 다른 UI 들이 Start 를 마친 다음 프레임에 로비를 연다 (지난주 랭킹이 있으면 그것 먼저)
	IEnumerator StartLobby()
	{
		yield return null;

		UIKFLoading.Inst.StartCoroutineTextureLoading();
		uiCharacterInfo.StartInit();

		if (Managers.kingdomFestival.lstLastRanking != null)
			GetComponent<UIKFLastWeek>().Show(true);
		else
			Show(true);

		Managers.kingdomFestival.LoadingImg(false);
	}

	// 처음 열릴 때 친구 랭킹을 만든다 (정렬 연출은 보이는 목록에서만 돈다)
	public override void OnOpenEvent()
	{
		if (!bMakeRanking)
		{
			bMakeRanking = true;
			StartCoroutine(MakeLobby());
		}
	}

	IEnumerator MakeLobby()
	{
		// Read before MakeFriendRanking resets ePlayGame to MYROOM, so the tab still follows the
		// game just played.
		eKFGAME playGame = Managers.kingdomFestival.ePlayGame;
		MakeFriendRanking();

		// 정렬한 목록이 자리를 잡은 뒤 탭을 고른다
		yield return null;
		yield return null;

		if (playGame == eKFGAME.PANGPANG)
			tabPangPang.value = true;
		else if (playGame == eKFGAME.SESESE)
			tabSesese.value = true;
		else
			tabAll.value = true;
		// The game's enum value is the same tab index the toggle handlers pass to SetTab.
		SetTab((int)playGame);
	}

	void MakeFriendRanking()
	{
		KingdomFestival kf = Managers.kingdomFestival;

		sorterSum.uiScrollControler.MakeFriendItem(OnSelectItem);
		sorterPangPang.uiScrollControler.MakeFriendItem(OnSelectItem);
		sorterSesese.uiScrollControler.MakeFriendItem(OnSelectItem);

		sorterSum.Sort(UIKFRankingSorter.eSortType.SUM);

		// 게임을 마치고 돌아왔으면 그 게임의 순위 상승을 보여준다
		if (kf.ePlayGame == eKFGAME.PANGPANG)
		{
			sorterPangPang.bAbleSortEvent = true;
			// Passing the previous lobby rank and sort index lets the sorter animate from the old
			// place; game[0] holds PangPang data and game[1] Sesese data.
			sorterPangPang.Sort(UIKFRankingSorter.eSortType.PANGPANG, kf.game[0].lobbyRanking, kf.game[0].lobbySortIndex);
		}
		else
			sorterPangPang.Sort(UIKFRankingSorter.eSortType.PANGPANG);

		if (kf.ePlayGame == eKFGAME.SESESE)
		{
			sorterSesese.bAbleSortEvent = true;
			sorterSesese.Sort(UIKFRankingSorter.eSortType.SESESE, kf.game[1].lobbyRanking, kf.game[1].lobbySortIndex);
		}
		else
			sorterSesese.Sort(UIKFRankingSorter.eSortType.SESESE);

		// Saves the current ranks as the next baseline and clears the played game, so a later
		// rebuild won't replay the animation.
		kf.SetLobbyRanking();
		kf.ePlayGame = eKFGAME.MYROOM;
	}

	void SetTab(int index)
	{
		nSelectIndex = index;

		// Only one list parent stays active; index 3 is the total ranking.
		sorterSum.transform.parent.gameObject.SetActive(index == 0);
		sorterPangPang.transform.parent.gameObject.SetActive(index == (int)eKFGAME.PANGPANG);
		sorterSesese.transform.parent.gameObject.SetActive(index == (int)eKFGAME.SESESE);
		totalRanking.transform.parent.gameObject.SetActive(index == 3);

		if (index == (int)eKFGAME.PANGPANG || index == (int)eKFGAME.SESESE)
			uiCharacterInfo.ShowLevel();
		else
			uiCharacterInfo.HideLevel();
	}

	public int GetSelectIndex()
	{
		return nSelectIndex;
	}

	public void OnGameAll()
	{
		// onChange also fires for the toggle being switched off; only the one switched on acts.
		if (UIToggle.current.value)
		{
			SetTab(0);
			ClaySoundManager.Inst.Play("click");
		}
	}

	public void OnGame1()
	{
		if (UIToggle.current.value)
		{
			SetTab((int)eKFGAME.PANGPANG);
			ClaySoundManager.Inst.Play("click");
		}
	}

	public void OnGame2()
	{
		if (UIToggle.current.value)
		{
			SetTab((int)eKFGAME.SESESE);
			ClaySoundManager.Inst.Play("click");
		}
	}

	public void OnTotal()
	{
		if (!UIToggle.current.value)
			return;

		SetTab(3);
		ClaySoundManager.Inst.Play("click");

		if (bTotalRequest)
			return;
		bTotalRequest = true;

		int myRank = Managers.FriendsData.myData.dwKF_TotalRank;
		// A rank below 6 gets the fixed window 1..10; otherwise five on each side, e.g. rank 20
		// asks for 15..25.
		if (myRank < 6)
		{
			nTotalRankingMin = 1;
			nTotalRankingMax = 10;
		}
		else
		{
			nTotalRankingMin = myRank - ADDTOTALRANKCOUNT;
			nTotalRankingMax = myRank + ADDTOTALRANKCOUNT;
		}

		// Set before sending so the reply rebuilds the list rather than appending.
		Managers.kingdomFestival.OnRecv_GameTotalRank = new KingdomFestival.delegate_GameTotalRank(recv_TotalRank);
		Managers.kingdomFestival.Send_KFGameTotalRank(nTotalRankingMin, nTotalRankingMax);
	}

	public void recv_TotalRank(revPck_KFGameTotalRank recv)
	{
		int count = recv.KFTotalRankingList.Count;
		if (count > 0)
		{
			// The window becomes the first and last ranks actually returned; an empty reply keeps
			// the requested bounds.
			nTotalRankingMin = recv.KFTotalRankingList[0].dwRealRank;
			nTotalRankingMax = recv.KFTotalRankingList[count - 1].dwRealRank;
		}
		totalRanking.MakeTotalRanking(recv);
		totalSorter.MakeSortList_Total();
		totalSorter.SortTotalScore();
	}

	public void recv_AddTotalRank(revPck_KFGameTotalRank recv)
	{
		int count = recv.KFTotalRankingList.Count;
		if (count > 0)
		{
			// A page can only widen the window; an empty reply changes nothing and leaves the list
			// as is.
			if (nTotalRankingMin > recv.KFTotalRankingList[0].dwRealRank)
				nTotalRankingMin = recv.KFTotalRankingList[0].dwRealRank;
			if (nTotalRankingMax < recv.KFTotalRankingList[count - 1].dwRealRank)
				nTotalRankingMax = recv.KFTotalRankingList[count - 1].dwRealRank;

			totalRanking.AddTotalRanking(recv);
			totalSorter.MakeSortList_Total();
			totalSorter.SortTotalScore();
		}
	}

	// 끝까지 끌면 위/아래 순위를 더 받는다
	void OnDragTotal()
	{
		Bounds bounds = totalScrollView.bounds;
		// Offset needed to pull the content back inside the panel; more than 100 one way asks for
		// ranks above the top, less than -100 the other way for ranks below the bottom.
		Vector3 vec = totalPanal.CalculateConstrainOffset(bounds.min, bounds.max);

		if (vec.y > 100)
		{
			int min = nTotalRankingMin - ADDTOTALRANKCOUNT;
			// Clamped at rank 1: a top of 3 asks for 1..2, and a top of 1 sends nothing.
			if (min < 1) min = 1;
			if (min < nTotalRankingMin)
			{
				Managers.kingdomFestival.OnRecv_GameTotalRank = new KingdomFestival.delegate_GameTotalRank(recv_AddTotalRank);
				Managers.kingdomFestival.Send_KFGameTotalRank(min, nTotalRankingMin - 1);
			}
		}
		else if (vec.y < -100)
		{
			Managers.kingdomFestival.OnRecv_GameTotalRank = new KingdomFestival.delegate_GameTotalRank(recv_AddTotalRank);
			// No upper limit; a bottom of 25 asks for 26..30.
			Managers.kingdomFestival.Send_KFGameTotalRank(nTotalRankingMax + 1, nTotalRankingMax + ADDTOTALRANKCOUNT);
		}
	}

	public void OnSelectItem(GameObject go)
	{
		select = (go != null) ? go.GetComponent<KFScoreItem>() : null;

		// 대전 상대 고르는 중이면 상대 캐릭터 정보를 받는다
		if (select != null && uiVs1.IsShow())
			Managers.kingdomFestival.send_KFFriendFeature(select.friendData.szUserID, select.txtCharacterName.text);
	}

	void recv_FriendFeature(revPck_KFFriendFeature recv)
	{
		// A reply for a player other than the current selection builds no character but is still
		// passed to uiVs1, even when null.
		if (recv != null && select != null && recv.strAccount == select.friendData.szUserID)
		{
			// The player's own character is built from local data instead of the reply.
			if (select.bMyGirl)
				uiVs1.characterCustomizingEx.StartCreateCharacter();
			else
				uiVs1.characterCustomizingEx.StartCreateCharacter(recv);
		}
		uiVs1.FriendFeature(recv);
	}

	void OnStart()
	{
		ClaySoundManager.Inst.Play("click");

		if (nSelectIndex == (int)eKFGAME.PANGPANG)
			StartGame(eKFGAME.PANGPANG);
		else if (nSelectIndex == (int)eKFGAME.SESESE)
			StartGame(eKFGAME.SESESE);
		else
			GetComponent<UIGameChoice>().Show(true);
	}

	public void StartGame(eKFGAME game)
	{
		if (Managers.kingdomFestival.GetTiria() < 1)
		{
			nuiMessagePopup.ShowMessage(StringDefine.Get(177), 0f, NUIMessagePopup.BT.OK);
			return;
		}

		// Example: warrior 30, magic 21, social 10, housework 10 gives 71; PangPang adds 15 and
		// RoundToInt(10.5), which rounds to even as 10, for 96.
		int basic = GetStat(ABILITY_TYPE.WARRIOR) + GetStat(ABILITY_TYPE.MAGIC) + GetStat(ABILITY_TYPE.SOCIAL) + GetStat(ABILITY_TYPE.HOUSEWORK);

		if (game == eKFGAME.PANGPANG)
		{
			int add = Mathf.RoundToInt(GetStat(ABILITY_TYPE.WARRIOR) * 0.5f) + Mathf.RoundToInt(GetStat(ABILITY_TYPE.MAGIC) * 0.5f);
			uiCharacterInfo.InitPangPangReward(basic + add);
			Managers.kingdomFestival.Send_GameStart(eKFGAME.PANGPANG);
		}
		else if (game == eKFGAME.SESESE)
		{
			// 세세샤샤는 대전 상대를 고른 뒤(UIKFVS1, UIKFVS2) 시작한다
			int add = Mathf.RoundToInt(GetStat(ABILITY_TYPE.SOCIAL) * 0.5f) + Mathf.RoundToInt(GetStat(ABILITY_TYPE.HOUSEWORK) * 0.5f);
			uiCharacterInfo.InitSeseseReward(basic + add);
			uiVs1.Show(true);
		}
	}

	int GetStat(ABILITY_TYPE type)
	{
		object value = Managers.FamilyData.child.ability.GetAbility((int)type);
		// A missing ability counts as 0.
		return (value != null) ? System.Convert.ToInt32(value) : 0;
	}

	// 게임 시작 응답: 그 게임의 씬으로
	void recv_GameReq(byte byResult, int gameType)
	{
		// A result of 0 stops here and leaves the lobby open.
		if (byResult == 0)
			return;

		// Recorded so that on return the lobby shows that game's rank change and tab.
		Managers.kingdomFestival.ePlayGame = (eKFGAME)gameType;
		Managers.kingdomFestival.LoadingImg(true);

		if (gameType == (int)eKFGAME.PANGPANG)
			AssetBundleManager.Instance.LoadScene("PMO_KF_PangPang");
		else if (gameType == (int)eKFGAME.SESESE)
			AssetBundleManager.Instance.LoadScene("PMO_KF_Sesese");
	}

	// 방으로 돌아간다
	void OnClose()
	{
		ClaySoundManager.Inst.Play("click");
		Show(false);

		Managers.kingdomFestival.StartClear();
		Managers.kingdomFestival.DestroyLoadingImg();
		Managers.Procedure.ZoneChange(GameProcedure.eZoneChangeType.eZone_Room, 0);
	}
}
