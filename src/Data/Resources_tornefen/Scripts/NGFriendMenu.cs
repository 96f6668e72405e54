/*
 * Runs the button bar shown while visiting another player's room. SetFriendInfo runs on every
 * enable: it looks up the visited account, decides whether invite or pester and gift are shown,
 * and sets which buttons accept taps. It also arms the SafeTime window that OnButtonFriend checks.
 * Start launches two repeating polls: one toggles the friend entry's "new" badge through
 * NGRoomMenu.ActiveNew, and the other re-shows this bar once it is hidden in a friend room with no
 * blocking panel open. Button handlers play the click sound, then open panels or send packets.
 */
using UnityEngine;

public class NGFriendMenu : MonoBehaviour
{
	public GameObject goButtonAlbum;
	public GameObject goButtonGift;
	public GameObject goButtonGoHome;
	public GameObject goButtonGuestBook;
	public GameObject goButtonHouse;
	public GameObject goButtonInvite;
	public GameObject goButtonMessage;
	public GameObject goButtonPester;
	public NGRoomMenu.MenuData menuFriend;

	/// <summary>
	/// Set by a name match against the app friend list, separately from friendData, so it can be
	/// true while friendData is null.
	/// </summary>
	bool bMyFriend;
	/// <summary>
	/// Looked up by account in dicFriendData; null when the account is not listed, and then the
	/// gift and pester handlers do nothing.
	/// </summary>
	FriendData friendData = null;
	SafeTime safeTime;

	// Use this for initialization
	void Start ()
	{
		menuFriend.goNew.SetActive(false);

		safeTime = gameObject.GetComponent<SafeTime>();

		// The badge poll starts after 1 s and repeats every second; the re-show check waits 5 s,
		// then repeats every 2 s.
		InvokeRepeating("InvokeUpdate", 1.0f, 1.0f);
		InvokeRepeating("InvokeActiveFullMode", 5.0f, 2.0f);
	}

	void OnEnable()
	{
		SetFriendInfo();
	}

	public void SetFriendInfo()
	{
		// Returning early leaves friendData and the buttons exactly as the previous call set them.
		if (Managers.FriendRoomData == null)
			return;
		if (Managers.FriendRoomData.data.strAccount == null)
			return;

		if (Managers.FriendsData.dicFriendData.ContainsKey(Managers.FriendRoomData.data.strAccount))
			friendData = Managers.FriendsData.dicFriendData[Managers.FriendRoomData.data.strAccount];
		else
			friendData = null;

		bMyFriend = false;

		foreach (FriendData _data in Managers.FriendsData.dicAppFriendData.Values) {
			if (Managers.FriendRoomData.data.strName == _data.familyName) {
				bMyFriend = true;
				break;
			}
		}

		// A matched friend gets pester and gift; anyone else only gets invite.
		if (bMyFriend) {
			goButtonInvite.SetActive (false);
			goButtonPester.SetActive (true);
			goButtonGift.SetActive (true);
		} else {
			goButtonInvite.SetActive (true);
			goButtonPester.SetActive (false);
			goButtonGift.SetActive (false);
		}

		// For a name equal to string-table entry 1, pester is hidden and the gift, message and
		// guest book colliders stop taking taps while those buttons stay visible; the else branch
		// turns the colliders back on because this runs again on each enable.
		if (Managers.FriendRoomData.data.strName == StringDefine.Get(1)) {
			goButtonPester.SetActive(false);

			goButtonGift.GetComponent<BoxCollider>().enabled = false;
			goButtonMessage.GetComponent<BoxCollider>().enabled = false;
			goButtonGuestBook.GetComponent<BoxCollider>().enabled = false;
		}
		else {
			goButtonGift.GetComponent<BoxCollider>().enabled = true;
			goButtonMessage.GetComponent<BoxCollider>().enabled = true;
			goButtonGuestBook.GetComponent<BoxCollider>().enabled = true;
		}

		// Opens the one-second SafeTime window that OnButtonFriend waits out before acting.
		SafeTime.SetEnabled(safeTime, 1.0f);
	}

	void OnDisable() { }

	void InvokeUpdate()
	{
		if (Managers.FriendsData.IsNewInviteByMe) {
			NGRoomMenu.ActiveNew (menuFriend, true);
		}
		else {
			NGRoomMenu.ActiveNew (menuFriend, false);
		}
	}

	public void OnButtonAlbum()
	{
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		UIManager.Inst.ngAlbum.Show(true);
	}
	
	public void OnButtonGift()
	{
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		if (friendData == null)
			return;
		Managers.FamilyData.szPresentAccount = friendData.szUserID;
		Managers.FamilyData.szPresentUserName = friendData.familyName;
		
		UIManager.Inst.ngShop.callbackShopClose = null;
		UIManager.Inst.ngShop.callbackStoreItemBuyUse = null;
		UIManager.Inst.ngShop.Show(NGShop.eShopTab.GiftRuby);
	}
	
	public void OnButtonGoHome()
	{
		// Cleared before the sound and zone logic, so it is reset on either branch below.
		Managers.FriendRoomData.bEndingChildVisitInAlbum = false;
		
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		if (UIManager.Inst.ngEmotion)
			UIManager.Inst.ngEmotion.InitAndHide();
		
		// From the house state this switches to the room zone and, when friendData is known, sends
		// a visit request for that user ID; from any other state it only starts the open-house
		// fade.
		if (Managers.Procedure.CurrentStateType == typeof(GameHouse)) {
			Managers.Procedure.ZoneChange(GameProcedure.eZoneChangeType.eZone_Room, 0);

			if ( friendData != null ) Managers.Packet.sendFriendVisit(friendData.szUserID);
		}
		else {
			Managers.FriendRoomData.StartFade((int)FriendRoomData.eFadeType.FriendRoom_OpenHouse);
		}
	}
	
	public void OnButtonGuestBook()
	{
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		UIManager.Inst.LoadGuestBook(true);
	}
	
	public void OnButtonHouse()
	{
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		UIManager.Inst.ngHolyGround.Show (true);
	}
	
	void LoadFriendRankHouse()
	{
		string szScene = "MyHouse_01";
		if (Managers.FriendRoomData.data != null) {
			GameTableStruct.HOUSECAMERA_TABLE table = null;
			// The scene comes from the house camera table keyed by the friend's family rank; with
			// no room data or no row for that rank, "MyHouse_01" is loaded.
			if (Managers.table.m_tbl_HouseCamera.TryGetValue((int)Managers.FriendRoomData.data.byFamilyRank, out table))
				szScene = table.szScene;
		}
		
		AssetBundleManager.Instance.LoadScene(szScene);		
	}
	
	public void OnButtonInvite()
	{
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		// The callback reads FriendRoomData.data when OK is pressed, not when the box opens.
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(20062), Managers.FriendRoomData.data.strName), 
			NGMessageBox.eMessageBoxType.okeycancel, (param) => {
				if (param == NGMessageBox.eMessageBoxType.okey) {
					Managers.Packet.SendFriendInvite(Managers.FriendRoomData.data.strAccount, Managers.FriendRoomData.data.strName);
				}
			});
	}
	
	public void OnButtonMessage()
	{
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		UIManager.Inst.ngMailSend.Write(Managers.FriendRoomData.data.strName, Managers.FriendRoomData.data.strAccount, string.Empty);
	}
	
	public void OnButtonPester()
	{
		if (Managers.Audio != null) {
			Managers.Audio.PushButtonSnd();
		}
		
		if (friendData != null) {
			UIManager.Inst.ngPester.SetData(friendData);
		}
	}
	
	public void OnButtonFriend()
	{
		// Ignored inside the SafeTime window or while room input is pressed.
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
		
		// With no family name set, nothing opens; the notice appears only if the profile family
		// name is empty too.
		if (Managers.FamilyData.szName == string.Empty) {
			if (Managers.mProfile.familyName == string.Empty) {			
				NGMessageBox.Inst.Open( string.Empty,
					StringDefine.Get( 16000 ), 
					NGMessageBox.eMessageBoxType.okey, 
					null );
			}
			
			return;
		}

		// A pending rank refresh is sent once, and the flag is cleared with the timer reset to
		// 600.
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
	}

	void InvokeActiveFullMode()
	{
		// Only a hidden bar is considered, and it is shown again only when every check below
		// passes.
		if (gameObject.activeSelf )
			return;

		if (Managers.Procedure.CurrentStateType == typeof(GameRoom)) {			
			if (Managers.FriendRoomData.bIsFrienRoom) {				
				if (!UIManager.Inst.ngEmotion.gameObject.activeSelf) {
					if (!UIManager.Inst.ngChangingAppearance.ChangeWnd.activeSelf &&
						!UIManager.Inst.ngChangingAppearance.FurnitureInfo.activeSelf) {
						if (!UIManager.Inst.ngAlbum.gameObject.activeSelf) {
							if (!UIManager.Inst.ngSendButton.gameObject.activeSelf) {
								if (!Managers.uiDialog.active) {
									if (UIManager.Inst.isFullModeDeactive(UIManager.NGType.FriendMenu) == false) {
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
