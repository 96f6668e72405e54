/*
 * Drives the guestbook panel for either the player's own home or a visited friend's home, choosing
 * data sources from FriendRoomData.bIsFrienRoom. Show(true) runs InitGuestBook, which picks the
 * target user and message dictionary, may clear the cache and request a first page, and then
 * redraws everything through UpdateGuestBook. UpdateVisitText rebuilds one VisitTextItem per
 * cached message and remembers the last id. RegVisitTextList sends that id as the paging cursor
 * when the scroll view is dragged near its end. Closing your own book saves the total message
 * count for the next new-message check.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGGuestBook : MonoBehaviour {

	public enum eUpdateType
	{
		eAll = 0,
		eFamilyInfo,
		eVisitCount,
		eNotice,
		eVisitText,
	}

	/// <summary>
	/// Set by InitGuestBook and read by the update methods to pick between own and friend data.
	/// </summary>
	public static bool				isMyGuestBook = false;

	public static bool				isLoading = false;

	public UIEventListener			listenerClose;
	public UIEventListener			listenerWasteBasket;
	public UIEventListener			listenerNotice;

	public UIInput					inputNotice;
	public UIInput					inputText;

	public UITexture				texHomeImage;
	public UISprite					sprHomeGender;
	public UILabel					labelFamilyName;
	public UILabel					labelTextInput;
	public UILabel					labelTextNotice;

	public UILabel					labelTitleToday;
	public UILabel					labelToday;
	public UILabel					labelTitleFriend;
	public UILabel					labelFriend;
	public UILabel					labelTitleTotal;
	public UILabel					labelTotal;

	public UIScrollView				dragVisitText;
	public GameObject				visitTextItemObj;
	public UIGrid					visitTextGrid;

	/// <summary>
	/// Value in seconds. InitGuestBook converts it to 100-ns ticks: 600 × 10,000,000 =
	/// 6,000,000,000 ticks, which is ten minutes between refetches of your own book.
	/// </summary>
	private int						MyGuestBookRenewTime = 600;
	private long					lAccTickTime = 0;

	/// <summary>
	/// visitTextCount is the page size. The gap, start and height values feed the drag threshold in
	/// OnDragFinishedVisitText.
	/// </summary>
	private int						visitTextReqGab = 5;
	private int						visitTextCount = 10;
	private int						visitTextCountAll = 0;
	private int						visitTextStart = 30;			// first item start Yposition
	private int						visitTextHeight = 120;          // item height

	private string					szTargetUserID = string.Empty;

	/// <summary>
	/// Width limits in label local units, used by EndTextCheck.
	/// </summary>
	private float 					fLimitNoticeWidth = 620;
	private float 					fLimitTextWidth = 1460;
	
	private string					szCurNotice = string.Empty;

	/// <summary>
	/// Displayed rows keyed by message id.
	/// </summary>
	private Dictionary<int, VisitTextItem>		dicVisitTextAll = new Dictionary<int, VisitTextItem>();

	/// <summary>
	/// Id of the last displayed message, sent as the paging cursor. Zero requests from the start.
	/// </summary>
	private int								dwEndItemID;
    private byte							byScrollDir;

	public bool bNew;

	/// <summary>
	/// Holds a reference to the dictionary owned by FamilyData or FriendRoomData, so clearing it
	/// there empties what UpdateVisitText draws.
	/// </summary>
	private Dictionary<int, PckGuestBookText> dicGuestBookTextData;

	public BoxCollider boxCollider;

	/// <summary>
	/// Hooks the buttons and the drag callback, then starts hidden. Setting lAccTickTime to 0 makes
	/// the first open of your own book fetch data.
	/// </summary>
	public void Awake()
	{
		dragVisitText.contentPivot = UIWidget.Pivot.Top;

		listenerClose.onClick = OnClickCloseGB;
		listenerWasteBasket.onClick = OnClickWasteBasket;
		listenerNotice.onClick = OnClickNotice;
		dragVisitText.onDragFinished = OnDragFinishedVisitText;

		lAccTickTime = 0;
		this.gameObject.SetActive(false);
	}
		
	public void EscClose()
	{
		Show(false);
	}

	public void Show(bool bShow)
	{
		if (bShow) {

			InitGuestBook();

			this.gameObject.SetActive(bShow);	
		} else {
			
			// Only for your own book: clears the new flag and stores the current total as the
			// last-seen count.
			if (Managers.FriendRoomData.bIsFrienRoom == false) {
				this.bNew = false;
				PlayerPrefs.SetInt("PMMGuestBook_lastCount", Managers.FamilyData.dwTotalVisitTextCount);
				PlayerPrefs.Save();
			}

			CloseGuestBook();

			this.gameObject.SetActive(false);
		}

		UIManager.Inst.ShowUI(UIManager.NGType.GuestBook, bShow);
		UIManager.Inst.SetEscClose(UIManager.NGType.GuestBook, bShow, this.EscClose);
	}

	/// <summary>
	/// Destroys the displayed rows and rewinds the scroll view. It does nothing when no rows exist.
	/// </summary>
	public void CloseGuestBook()
	{
		if (dicVisitTextAll.Count > 0)
		{
			visitTextGrid.repositionNow = true;

			dragVisitText.ResetPosition();

			foreach (KeyValuePair<int, VisitTextItem> pair in dicVisitTextAll)
				Destroy(pair.Value.gameObject);

			dicVisitTextAll.Clear();
		}
	}

	public void InitGuestBook()
	{
		if (Managers.FriendRoomData.bIsFrienRoom == true) {


			NGGuestBook.isMyGuestBook = false;
			this.szTargetUserID = Managers.FriendRoomData.szUserSid;
			this.dicGuestBookTextData = Managers.FriendRoomData.dicGuestBookTextData;
			// A friend's book fetches only on the first open of a visit. Later opens reuse the
			// cached messages.
			if( Managers.FriendRoomData.bGuestBookFirstOpen == true){
				Managers.FriendRoomData.bGuestBookFirstOpen = false;
				Managers.FriendRoomData.dicGuestBookTextData.Clear();
				dwEndItemID = 0;
				RegVisitTextList();
				listenerWasteBasket.gameObject.SetActive(NGGuestBook.isMyGuestBook);
			}
		} else {
			NGGuestBook.isMyGuestBook = true;
			this.szTargetUserID = Managers.FriendsData.myData.szUserID;
			this.dicGuestBookTextData = Managers.FamilyData.dicGuestBookTextData;
			
			// Your own book refetches when the saved tick deadline has passed, then pushes the
			// deadline ten minutes ahead.
			if(System.DateTime.Now.Ticks > lAccTickTime){
				lAccTickTime = System.DateTime.Now.Ticks + ( MyGuestBookRenewTime * 10 * 1000 * 1000L );
				Managers.FamilyData.dicGuestBookTextData.Clear();
				dwEndItemID = 0;
				RegVisitTextList();
				listenerWasteBasket.gameObject.SetActive(NGGuestBook.isMyGuestBook);
			}
		}


		listenerWasteBasket.gameObject.SetActive(NGGuestBook.isMyGuestBook);
		UpdateGuestBook(eUpdateType.eAll);
	}

	public void GetVisitTextCountAll()
	{
		if (Managers.FriendRoomData.bIsFrienRoom == true) {
			this.visitTextCountAll = Managers.FriendRoomData.data.dwTotalVisitTextCount;
		} else {
			this.visitTextCountAll = Managers.FamilyData.dwTotalVisitTextCount;

		}
	}

	/// <summary>
	/// For your own book, a stored count of 0 is first restored from PlayerPrefs. If the server
	/// count then differs and is positive while the panel is hidden, bNew is raised. Example: a
	/// saved count of 12 and a server count of 15 mark new messages.
	/// </summary>
	public void UpdateVisitTextCountAll(int dwCount)
	{

		if (Managers.FriendRoomData.bIsFrienRoom == true) {
			Managers.FriendRoomData.data.dwTotalVisitTextCount = dwCount;

		} else {
			// 신규글 체크
			if(Managers.FamilyData.dwTotalVisitTextCount == 0){
				Managers.FamilyData.dwTotalVisitTextCount = PlayerPrefs.GetInt("PMMGuestBook_lastCount");
			}
			
			if((Managers.FamilyData.dwTotalVisitTextCount != dwCount) && (dwCount > 0)){
				if(UIManager.Inst.ngGuestBook){
					if(UIManager.Inst.ngGuestBook.gameObject.activeSelf == false){
						UIManager.Inst.ngGuestBook.bNew = true;
					}	
				}
			}
			
			Managers.FamilyData.dwTotalVisitTextCount = dwCount;
		}
		GetVisitTextCountAll();
	}

	/// <summary>
	/// Requests up to one page of messages not yet shown. Example: a total of 25 with 20 loaded
	/// asks for 5; a total of 40 with 20 loaded asks for 10. Nothing is sent once everything is
	/// loaded.
	/// </summary>
	public void RegVisitTextList()
	{
		int count = 0;
		GetVisitTextCountAll();
			
		if(visitTextCountAll > dicVisitTextAll.Count)
		{
			if(visitTextCountAll >= dicVisitTextAll.Count + visitTextCount)
				count = visitTextCount;
			else
				count = visitTextCountAll - dicVisitTextAll.Count;

			sendPck_GuestBookTextList sendPacket = new sendPck_GuestBookTextList();
			sendPacket.byTargetAccountLen = (byte)Managers.StrLength(szTargetUserID);
			sendPacket.szTargetAccount = szTargetUserID;
			sendPacket.dwTotalCount = visitTextCountAll;
			sendPacket.byCount = (byte)count;
			sendPacket.dwID = dwEndItemID;
            sendPacket.byType = byScrollDir;

			Managers.Packet.SendGuestBookTextList(sendPacket);
		}
	}

	/// <summary>
	/// Does nothing until at least one full page is shown. Example: with 20 rows, nLimit =
	/// (20−5)×120+30 = 1830, so the next page is requested once the view's y exceeds 1430.
	/// </summary>
	private void OnDragFinishedVisitText()
	{		
		if (dicVisitTextAll.Count  < visitTextCount)
			return;

		int nLimit = (dicVisitTextAll.Count - visitTextReqGab) * visitTextHeight + visitTextStart;

		if( dragVisitText.transform.position.y > (nLimit - 400) )
			RegVisitTextList();
	}

	private void OnClickCloseGB(GameObject o)
	{
		Show(false);
		UIManager.Inst.ShowUI(UIManager.NGType.GuestBook, false);
		UIManager.Inst.SetEscClose(UIManager.NGType.GuestBook,false, null);
	}

	private void OnClickWasteBasket(GameObject o)
	{
		if(Managers.Audio != null){
			Managers.Audio.PushButtonSnd();
		}

		// Only the OK answer sends the delete-all request.
		NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20065), NGMessageBox.eMessageBoxType.okeycancel, (NGMessageBox.eMessageBoxType param) => {
			if (param == NGMessageBox.eMessageBoxType.okey) {
				Managers.Packet.SendGuestBookTextDeleteAll();
			}
			});
	}

	private void OnClickNotice(GameObject o)
	{
		inputNotice.value = szCurNotice;
	}
	
	/// <summary>
	/// Appends one character at a time and stops after the first character that pushes the width
	/// past the limit, so the result can exceed the limit by one character. The label keeps this
	/// cut text, and the callers send it.
	/// </summary>
	private void EndTextCheck(UILabel ui, string szText, float fLimitWidth)
	{
		ui.text = string.Empty;
		
		for(int i =0; i < szText.Length; i ++){
			ui.text += szText[i];
			if(ui.localSize.x > fLimitWidth) {
				break;
			}
		}
	}
	
	public void OnSubmitNotice()
	{
		// NGUI markup is stripped, and text that is empty afterwards sends nothing.
		string str = NGUIText.StripSymbols(inputNotice.value);
		if (!string.IsNullOrEmpty(str))
		{
			EndTextCheck(labelTextNotice,str,fLimitNoticeWidth);

			Managers.Packet.SendGuestBookNoticeWrite(labelTextNotice.text);	//서버 전달용	
			inputNotice.value = string.Empty;
			inputNotice.isSelected = false;

		}
	}

	public void OnSubmitText()
	{
		string str = NGUIText.StripSymbols(inputText.value);

		if (!string.IsNullOrEmpty(str))
		{
			EndTextCheck(labelTextInput,str,fLimitTextWidth);
			Managers.Packet.SendGuestBookTextWrite(szTargetUserID, labelTextInput.text);	//서버 전달용	
			inputText.value = string.Empty;
			inputText.isSelected = false;
		}
		else {

			// An empty message on a friend's book sends a default greeting built from the friend's
			// family name and your own name. An empty message on your own book sends nothing.
			if (NGGuestBook.isMyGuestBook == false) {

				str = string.Format (StringDefine.Get (20064), Managers.FriendRoomData.szFamilyName, Managers.FamilyData.szName);
				
				Managers.Packet.SendGuestBookTextWrite(szTargetUserID, str);	//서버 전달용	

				inputText.value = string.Empty;
				inputText.isSelected = false;
			} 
		}


	}

	public void UpdateGuestBook(eUpdateType type)
	{
		switch (type){
		case eUpdateType.eAll:
			UpdateNotice();
			UpdateFamilyInfo();
			UpdateVisitCount();
			UpdateVisitText();
			break;
		case eUpdateType.eFamilyInfo:
			UpdateFamilyInfo();
			break;
		case eUpdateType.eVisitCount:
			UpdateVisitCount();
			break;
		case eUpdateType.eNotice:
			UpdateNotice();
			break;
		case eUpdateType.eVisitText:
			UpdateVisitText();
			break;
		}
	}

	private void UpdateFamilyInfo()
	{
		if (isMyGuestBook == true) {
			this.labelFamilyName.text = Managers.FriendsData.myData.familyName;
			// The sex value is padded to two digits, so 1 gives "MUI_rankfriend01".
			this.sprHomeGender.spriteName = string.Format("MUI_rankfriend{0:D2}",Managers.FriendsData.myData.bySex);
			this.texHomeImage.mainTexture = KakaoManager.Instance.GetProfileImg(szTargetUserID);
		} else {
			this.labelFamilyName.text = Managers.FriendRoomData.szFamilyName;
			this.sprHomeGender.spriteName = string.Format("MUI_rankfriend{0:D2}",Managers.FriendRoomData.data.bySex);

			// A friend's picture uses the cached profile image first. Without one, it loads the
			// emblem icon asynchronously, falling back to the placeholder if that fails. With no
			// emblem row, it shows the placeholder and replaces it when the profile image arrives.
			if(KakaoManager.Instance.dicProfileImg.ContainsKey(szTargetUserID) == true){
				this.texHomeImage.mainTexture = KakaoManager.Instance.GetProfileImg(szTargetUserID);
			}
			else{
			
				GameTableStruct.PREFER_TABLE data = null;

				if (Managers.table.m_tbl_Prefer.TryGetValue((int)Managers.FriendRoomData.data.byEmblem, out data) == true){

					AssetBundleManager.ObjectLoader.LoadObject(data.szIcon + "_png", (param1, param2) => {
						var tex2d = param1 as Texture;
						
						
						if(tex2d != null){
							this.texHomeImage.mainTexture = tex2d;
						}
						else{
							this.texHomeImage.mainTexture = KakaoManager.Instance.tempImg;
						}
						}, data.dwIndex);
				}
				else{
					this.texHomeImage.mainTexture = KakaoManager.Instance.tempImg;
					KakaoManager.Instance.GetProfileImg(szTargetUserID, (string param) => {
						Texture2D tex2d = KakaoManager.Instance.GetProfileImg(param);
						
						if(tex2d != null){
							this.texHomeImage.mainTexture = tex2d;
						}
					});
				}
			}
		}
	}

	private void UpdateVisitCount()
	{
		if (isMyGuestBook == true) {
			this.labelToday.text = Managers.FamilyData.dwTodayVisitGuestCount.ToString ();
			this.labelFriend.text = Managers.FamilyData.dwTodayVisitFriendCount.ToString ();
			this.labelTotal.text = Managers.FamilyData.dwTotalVisitCount.ToString ();
		} else {
			this.labelToday.text = Managers.FriendRoomData.data.dwTodayVisitGuest.ToString ();
			this.labelFriend.text = Managers.FriendRoomData.data.dwTodayVisitFriend.ToString ();
			this.labelTotal.text = Managers.FriendRoomData.data.dwTotalVisit.ToString ();
		}
	}

	private void UpdateNotice()
	{
		if (isMyGuestBook == true) {        // mine
			this.labelTextNotice.text = Managers.FamilyData.szGuestBookNotice;

			// Your own book gets a trigger collider on the notice input, added once, so the notice
			// can be clicked for editing. A friend's book has the collider removed.
			boxCollider = inputNotice.gameObject.GetComponent<BoxCollider> ();
			
			if (boxCollider == null) {        // mine, frist time
				
				boxCollider = inputNotice.gameObject.AddComponent<BoxCollider> ();
				
				boxCollider.isTrigger = true;
				boxCollider.center = new Vector3 (450, 0, 0);
				boxCollider.size = new Vector3 (900, 74, 0);
			}
			
		} else {
			this.labelTextNotice.text = Managers.FriendRoomData.data.strTitle;

			boxCollider = inputNotice.gameObject.GetComponent<BoxCollider> ();
		
			if (boxCollider) {        // friend
				Destroy (boxCollider);
				boxCollider = null;
			}
		}

		// Kept so that OnClickNotice can prefill the input with the current notice.
		szCurNotice = labelTextNotice.text;
	}	

	/// <summary>
	/// Rebuilds every row from the cached dictionary. dwEndItemID ends as the id of the last entry
	/// enumerated.
	/// </summary>
	private void UpdateVisitText()
	{
		GetVisitTextCountAll();

		foreach (KeyValuePair<int, VisitTextItem> pair in dicVisitTextAll)
			Destroy(pair.Value.gameObject);

		dicVisitTextAll.Clear();
		
		GameObject go = visitTextGrid.gameObject;
		foreach (PckGuestBookText info in dicGuestBookTextData.Values)
		{
			GameObject item = NGUITools.AddChild(go, visitTextItemObj);

			VisitTextItem script = item.GetComponent<VisitTextItem>();
			script.SetData(info,szTargetUserID);
			dicVisitTextAll.Add(info.dwID, script);

			item.SetActive(true);
			dwEndItemID = info.dwID;
		}
		visitTextGrid.repositionNow = true;

	}
}
