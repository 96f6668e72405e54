/*
 * Drives the main room's menu bar, where each entry is a MenuData bundle of button, "new" badge,
 * mark and scale tween. Start hides badges and marks, sets hope-guide visibility from the ending
 * index, fetches SafeTime and starts two repeating invokes. Every second, InvokeUpdate polls other
 * panels for new content and toggles badges through ActiveNew. It also keeps the quest button in
 * sync, restarts the shop tween and hides the bar outside GameRoom. Every two seconds,
 * InvokeActiveFullMode re-shows a hidden bar when no overlay is open. Each OnMenu handler returns
 * at once inside the SafeTime window or while room input is pressed.
 */
using UnityEngine;

public class NGRoomMenu : MonoBehaviour
{
	/// <summary>
	/// Serializable so each entry's objects and tween can be wired in the Inspector.
	/// </summary>
	[System.Serializable]
	public class MenuData
	{
		public GameObject go;
		public GameObject goNew;
		public GameObject goMark;
		public TweenScale tweenScale;
	}

	public MenuData menuAlbum;
	public MenuData menuEvent;
	public MenuData menuFriend;
	public MenuData menuGuestBook;
	public MenuData menuHopeGuide;
	public MenuData menuHouse;
	public MenuData menuPet;
	public MenuData menuShop;
	public MenuData menuStorage;
	public MenuData menuTown;
	public MenuData menuQuest;
	public MenuData menuAchievement;

	SafeTime safeTime;

	// Use this for initialization
	void Start ()
	{
		// The achievement button starts hidden; nothing in this class shows it again.
		menuAchievement.go.SetActive(false);
		
		menuAlbum.goNew.SetActive(false);
		menuEvent.goNew.SetActive(false);
		menuFriend.goNew.SetActive(false);
		menuGuestBook.goNew.SetActive(false);
		menuHopeGuide.goNew.SetActive(false);
		menuHouse.goNew.SetActive(false);
		menuPet.goNew.SetActive(false);
		menuShop.goNew.SetActive(false);
		menuStorage.goNew.SetActive(false);
		menuTown.goNew.SetActive(false);
		menuAchievement.goNew.SetActive(false);

		ActiveNew (menuEvent, false);
		ActiveNew (menuShop, false);
		
		// Shows the hope-guide button only when the ending index is 0.
		HopeGuideEnable( Managers.FamilyData.dwEndingIndex );
		
		safeTime = gameObject.GetComponent<SafeTime>();
		
		InvokeRepeating("InvokeUpdate", 1.0f, 1.0f);
		
		menuAlbum.goMark.SetActive(false);
		menuPet.goMark.SetActive(false);
		
		InvokeRepeating("InvokeActiveFullMode", 5.0f, 2.0f);
	}

	public void Show(bool bActive)
	{
		// In a friend room this bar is never shown or hidden here, and the quest and SafeTime
		// steps are skipped too.
		if (Managers.FriendRoomData.bIsFrienRoom)
			return;

		gameObject.SetActive(bActive);

		menuQuest.go.SetActive(true);
		// The quest button stays visible only with a non-empty quest list, an existing
		// ending-sequence panel and no ending button showing; InvokeUpdate applies the same rule
		// every second.
		if (QuestManager.questDataList.Count != 0) {
			if (UIManager.Inst.ngEndingSeq && !UIManager.Inst.ngEndingSeq.IsShowEndingButton()) {
				menuQuest.go.SetActive(true);
			}
			else {
				menuQuest.go.SetActive(false);
			}
		}
		else {
			menuQuest.go.SetActive(false);
		}

		// Opening the bar blocks the handlers for one second, so a tap that opened it cannot also
		// trigger a button.
		if( bActive )
			SetSafeTime();
	}
	
	public void SetSafeTime () 
	{
		SafeTime.SetEnabled(safeTime, 1.0f);
	}

	void InvokeUpdate()
	{
		// The storage badge is driven only once the storage panel exists, and it is lit when
		// either inventory panel reports something new.
		if (menuStorage.go) {
			if (UIManager.Inst.ngStorage) {
				if (UIManager.Inst.ngStorage.panelInven != null &&
				    (UIManager.Inst.ngStorage.panelInven.IsNew() || UIManager.Inst.ngStorage.panelInvenFamily.IsNew()))
				{
					ActiveNew(menuStorage, true);
				}
				else {
					ActiveNew(menuStorage, false);
				}
			}
		}

		// 이벤트 - 인게임웹
		if (UIManager.Inst.ngInlineWeb && UIManager.Inst.ngInlineWeb.bNew) {
			ActiveNew(menuEvent, true);
		}
		else {
			ActiveNew(menuEvent, false);
		}

		if (Managers.FriendsData.IsNewInviteByMe) {
			ActiveNew (menuFriend, true);
		}
		else {
			ActiveNew (menuFriend, false);
		}

		// With no roulette panel loaded, the town badge is forced off.
		if (UIManager.Inst.ngRoulette) {
			if (UIManager.Inst.ngRoulette.IsNew()) {
				ActiveNew(menuTown, true);
			}
			else {
				ActiveNew(menuTown, false);
			}
		}
		else {
			ActiveNew(menuTown, false);
		}

		if (UIManager.Inst.ngGuestBook && UIManager.Inst.ngGuestBook.bNew) {
			ActiveNew(menuGuestBook, true);
		}
		else {
			ActiveNew(menuGuestBook, false);
		}

		if (UIManager.Inst.ngAlbum) {
			if (UIManager.Inst.ngAlbum.bNew) {
				ActiveNew(menuAlbum, true);
			}
			else {
				ActiveNew(menuAlbum, false);
			}
		}
		else {
			ActiveNew(menuAlbum, false);
		}

		if (QuestManager.questDataList.Count != 0 &&
		    UIManager.Inst.ngEndingSeq &&
		    !UIManager.Inst.ngEndingSeq.IsShowEndingButton()) {
			// Only the side that differs is written, so a button that is already correct is left
			// alone.
			if (menuQuest.go.activeSelf == false) {
				menuQuest.go.SetActive(true);
			}
		}
		else {
			if (menuQuest.go.activeSelf == true) {
				menuQuest.go.SetActive(false);
			}
		}
		
		// Whenever the shop tween is found disabled, it is re-enabled and replayed from the start,
		// so the shop button animates again on the next poll.
		if (!menuShop.tweenScale.enabled) {
			menuShop.tweenScale.enabled = true;
			menuShop.tweenScale.ResetToBeginning();
			menuShop.tweenScale.PlayForward();
		}
		
		// Hides the bar once the current state is no longer named "GameRoom"; Show still returns
		// early in a friend room.
		if ( Managers.Procedure != null && 
		    Managers.Procedure.CurrentComponent != null &&
		    Managers.Procedure.CurrentState.name != "GameRoom" )
		{
			Show(false);
		}
	}

	public void OnMenuAlbum()
	{	
		// Same guard as every handler here: inside the SafeTime window or during a room press, the
		// tap is dropped.
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		if (Managers.FamilyData.bEndingMode)
		{
			NGMessageBox.Inst.Open( string.Empty,
			                       StringDefine.Get( 1404 ), 
			                       NGMessageBox.eMessageBoxType.okey, 
			                       null );
			return;			
		}

		// Counted only after the ending-mode check has passed, unlike OnMenuFriend, which counts
		// first.
		NGAchievement.EventButtonClick (AchievementUIType.Album);

		UIManager.Inst.ngAlbum.Show(true);

		// G-26. 행사 굿즈 (엔딩)
		MenuMgr.ResetMenuFlag(MenuNewShift.Ending2);
    	// 공통튜토리얼
    	bool bTutorial = Managers.evnMgr.CommonTutorialdlgSet((int)eCommonTutorialID.START_GALLERY);

		menuAlbum.goMark.SetActive (false);
	}

	public void OnMenuLobi()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}

		LobiCommunity.GetInstance().OfficialCommunityHandler();
	}

	public void OnMenuEvent()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}

		NGAchievement.EventButtonClick (AchievementUIType.Event);

		if (UIManager.Inst.ngInlineWeb) {
			UIManager.Inst.ngInlineWeb.Show(true);
		}
	}
	
	public void OnMenuFriend()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}

		// The click is counted before the ending-mode check, so it is recorded even when the
		// notice blocks the panel.
		NGAchievement.EventButtonClick (AchievementUIType.Friend);

		if (Managers.FamilyData.bEndingMode)
		{
			NGMessageBox.Inst.Open( string.Empty,
			                       StringDefine.Get( 1404 ), 
			                       NGMessageBox.eMessageBoxType.okey, 
			                       null );
			return;			
		}

		// A pending rank refresh is requested once, then the flag is cleared and the timer is set
		// to 600.
		if ( KakaoManager.bRankUpdate == true )
		{
			Managers.Packet.sendReqRankScore();
			KakaoManager.bRankUpdate	= false;
			KakaoManager.fRankTimer		= 600.0f;
		}

		if (UIManager.Inst.ngFriendInfo != null) {
			UIManager.Inst.ngFriendInfo.Show(true);
		}
		else {
			UIManager.Inst.LoadFriendInfo(true);
		}

		//친구정보 초기화
		Managers.Packet.sendFriendListReq();
	}
	
	public void OnMenuGuestBook()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}

		NGAchievement.EventButtonClick (AchievementUIType.GuestBook);

		UIManager.Inst.LoadGuestBook(true);
	}
	
	public void OnMenuHopeGuide()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		NGAchievement.EventButtonClick (AchievementUIType.HopeGuide);

		UIManager.Inst.ngHopeGuide.OpenHopeGuide();
	}
	
	public void OnMenuHouse()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		if (Managers.FamilyData.bEndingMode)
		{
			NGMessageBox.Inst.Open( string.Empty,
			                       StringDefine.Get( 1404 ), 
			                       NGMessageBox.eMessageBoxType.okey, 
			                       null );
			return;			
		}
		
		UIManager.Inst.ngHolyGround.Show(true);
	}
	
	public void OnMenuPet()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}

		//공통 Dlg
		Managers.evnMgr.CommonTutorialdlgSet( (int)eCommonTutorialID.START_PET );

		NGAchievement.EventButtonClick (AchievementUIType.Pet);
		
		UIManager.Inst.ngPetPanel.InitPet();
		
		menuPet.goMark.SetActive (false);
	}

	public void OnMenuShop()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}

		NGAchievement.EventButtonClick (AchievementUIType.Shop);

		// Clears callbacks that another caller, such as the friend menu's gift flow, may have left
		// on the shared shop.
		UIManager.Inst.ngShop.callbackShopClose = null;
		UIManager.Inst.ngShop.callbackStoreItemBuyUse = null;
		UIManager.Inst.ngShop.Show(NGShop.eShopTab.Dress);

		KakaoManager.Instance.ADBrixRetention( "OpenStore" );
	}
	
	public void OnMenuStorage()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}

		NGAchievement.EventButtonClick (AchievementUIType.Storage);

		UIManager.Inst.ngStorage.Show(true);
	}
	
	public void OnMenuTown()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		if (Managers.FamilyData.bEndingMode)
		{
			NGMessageBox.Inst.Open( string.Empty,
			                       StringDefine.Get( 1404 ), 
			                       NGMessageBox.eMessageBoxType.okey, 
			                       null );
			return;			
		}

		NGAchievement.EventButtonClick (AchievementUIType.Town);

		UIManager.Inst.ngTownMenu.Show(true);
	}

	public void OnMenuQuest()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}		

		// When a festival dialog is raised, the quest panel is not opened and no achievement click
		// is counted.
		if (Managers.FamilyData.SetFestivalDialog()) {
			return;
		}

		NGAchievement.EventButtonClick (AchievementUIType.Quest);

        // 메인퀘스트
        Managers.FamilyData.MainQuestReq();

        UIManager.Inst.ngQuest.Show(true);
	}

	public void OnMenuAchievement()
	{
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}

		UIManager.Inst.ngAchievement.Show(true);
	}

	public void HopeGuideEnable(int nIndex)
	{
		menuHopeGuide.go.SetActive(nIndex == 0);
	}
	
	/// <summary>
	/// Does nothing when the object lacks a T, and writes enabled only when it differs.
	/// </summary>
	void SetEnable<T>(GameObject go, bool enable) where T: Behaviour
	{
		T com = go.GetComponent<T>();
		if(com)
		{
			if(com.enabled != enable)
			{
				com.enabled = enable;
			}
		}
	}

	/// <summary>
	/// Static so the friend menu can reuse it. It acts only on a change of state, so the
	/// once-a-second polls do not restart the tween each tick: switching on replays the tween from
	/// its start, and switching off disables it.
	/// </summary>
	public static void ActiveNew(NGRoomMenu.MenuData menuData, bool bActive)
	{
		// Entries without a badge object are skipped.
		if(!menuData.goNew)
			return;

		if (menuData.goNew.activeSelf != bActive) {
			menuData.goNew.SetActive(bActive);

			if (menuData.tweenScale) {
				if (bActive) {
					menuData.tweenScale.enabled = true;
					menuData.tweenScale.ResetToBeginning();
					menuData.tweenScale.PlayForward();
				}
				else {
					menuData.tweenScale.enabled = false;
				}
			}
		}
	}
	
	public void ExMarkSet()
	{
		// The album and pet marks mirror their event flags.
		menuAlbum.goMark.SetActive ( Managers.evnMgr.FlagCheck((int)EVN_EVENT_MASK.E_AlbumExMark) );
		menuPet.goMark.SetActive ( Managers.evnMgr.FlagCheck((int)EVN_EVENT_MASK.E_PetExMark) );
	}
	
	void InvokeActiveFullMode()
	{
		// Only a hidden bar is considered; every condition below must pass before it is shown
		// again.
		if (gameObject.activeSelf )
			return;
		
		if (Managers.Procedure.CurrentStateType == typeof(GameRoom)) {
			if (!UIManager.Inst.ngEmotion.gameObject.activeSelf) {
				if (!UIManager.Inst.ngChangingAppearance.ChangeWnd.activeSelf) {
					if (!UIManager.Inst.ngChangingAppearance.FurnitureInfo.activeSelf) {
						if (!UIManager.Inst.ngSendButton.gameObject.activeSelf) {
							// Unlike the friend menu, this bar stays hidden in a friend room or
							// while the pet menu is open.
							if (!UIManager.Inst.ngPetSNGMenu.gameObject.activeSelf && !Managers.FriendRoomData.bIsFrienRoom) {
								if (!Managers.uiDialog.active) {
									if (UIManager.Inst.isFullModeDeactive(UIManager.NGType.RoomMenu) == false) {
										gameObject.SetActive(true);
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
