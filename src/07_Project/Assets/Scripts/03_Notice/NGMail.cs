/*
 * Runs the mailbox panel, which has three tabs (mail, message and tiara), each a list of MailItem
 * clones under its own grid and scroll view. Server letter packets arrive through ParserLoadLetter
 * for one category, or through LoadLetter, which splits letters between mail and message. Either
 * way the affected lists are rebuilt, sorted by expiry. Claiming one letter goes through
 * DeleteLetter, which checks capacity limits, sends the request and shows a loading overlay. The
 * reply reaches DeleteLetterItem, which removes the item from the list of the tab currently
 * selected. The all-at-once path, OnAllReceive, asks for confirmation and then calls
 * ReceiveAllMail or DeleteAllMessage, which drop their items locally before sending. The tab
 * handlers set nTab, and bStart holds back grid layout until Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGMail : MonoBehaviour {
	/// <summary>
	/// ReceiveAllMail treats index 0 as the mail toggle and index 2 as the tiara toggle.
	/// </summary>
	public UIToggle[] uiTab = new UIToggle[3];
	public UILabel labelComment;
	public UILabel labelRefresh;
	public UILabel labelDeleteAll;
	public UIScrollView scrollViewMail;
	public UIScrollView scrollViewMessage;
	public UIScrollView scrollViewTiara;
	public UIGrid gridMail;
	public UIGrid gridMessage;
	public UIGrid gridTiara;
	public MailItem baseMailItem;
	public GameObject loadingObj;
	
	/// <summary>
	/// Packets that arrive before Start still build items, but they skip the grid reposition and
	/// scroll reset.
	/// </summary>
	bool bStart = false;
	/// <summary>
	/// Holds 1, 2 or 3 once a tab is toggled on, and stays 0 before that; while it is 0,
	/// DeleteLetterItem ignores replies.
	/// </summary>
	int nTab;
	List<MailItem> listMail = new List<MailItem>();
	List<MailItem> listMessage = new List<MailItem>();
	List<MailItem> listTiara = new List<MailItem>();
	
	public static revPck_LoadLetter pckLetter;
	public static float refreshTime = 0f;
	
	public int mailCount {
		get {return listMail.Count + listMessage.Count + listTiara.Count;}
	}
	
	void Start() {
		labelComment.text = StringDefine.Get(289);
		bStart = true;
	}
	
	public void ParserLoadLetter(revPck_LoadLetter pck) {
		List<MailItem> list = null;
		UIGrid grid = null;
		// An unknown byType returns before any list is touched.
		switch (pck.byType) {
		case (byte)eMailType.MAIL:		list = listMail;		grid = gridMail;	break;
		case (byte)eMailType.MESSAGE:	list = listMessage;		grid = gridMessage;	break;
		case (byte)eMailType.TIARA:		list = listTiara;		grid = gridTiara;	break;
		default: return;
		}
		
		pck.LetterList.Sort(SortLetter);
		
		// Destroy is deferred to the end of the frame, but the list is cleared right away, so the
		// list holds only the new clones.
		foreach(MailItem mailItem in list) {
			Destroy(mailItem.gameObject);
		}
		list.Clear();
		
		for (int i=0; i<(int)pck.dwCount; i++) {
			MailItem item = Instantiate(baseMailItem) as MailItem;
			item.transform.parent = grid.transform;
			item.Set(pck.byType, pck.LetterList[i]);
			// The template is deactivated in Show, so each clone is inactive when instantiated and
			// has to be switched on.
			item.gameObject.SetActive(true);
			list.Add(item);
		}
		
		// All three grids and scroll views are reset, not only the one that was refilled.
		if (bStart)
		{
			gridMail.repositionNow = true;
			gridMessage.repositionNow = true;
			gridTiara.repositionNow = true;
			
			UICommon.SetDragAmount(scrollViewMail, 0f, 0f);
			UICommon.SetDragAmount(scrollViewMessage, 0f, 0f);
			UICommon.SetDragAmount(scrollViewTiara, 0f, 0f);
		}
	}

	public void EscClose() {
		Show(false);
	}
	
	public void Show(bool bActive) {
		gameObject.SetActive(bActive);
		// Registering the close handler while the panel is shown, and removing it when hidden,
		// ties the escape key to this panel only while it is visible.
		UIManager.Inst.SetEscClose(UIManager.NGType.Mail, bActive, EscClose);
		
		baseMailItem.gameObject.SetActive(false);
	}

	public void OnClose() {
		Show(false);
	}
	
	public void OnTab1() {
		// UIToggle.current is the toggle that fired. Turning it on shows that tab's view, records
		// nTab and sets the button labels, while turning it off only hides the view.
		if (UIToggle.current.value) {
			scrollViewMail.gameObject.SetActive(true);
			nTab = 1;
			labelDeleteAll.text = StringDefine.Get(4520);
			labelRefresh.text = StringDefine.Get(288);
			if (bStart) gridMail.Reposition();
		} else {
			scrollViewMail.gameObject.SetActive(false);
		}
	}
	public void OnTab2() {
		if (UIToggle.current.value) {
			scrollViewMessage.gameObject.SetActive(true);
			nTab = 2;
			labelDeleteAll.text = StringDefine.Get(4519);
			labelRefresh.text = StringDefine.Get(288);
			if (bStart) gridMessage.Reposition();
		} else {
			scrollViewMessage.gameObject.SetActive(false);
		}
	}
	public void OnTab3() {
		if (UIToggle.current.value) {
			scrollViewTiara.gameObject.SetActive(true);
			nTab = 3;
			labelDeleteAll.text = StringDefine.Get(4520);
			labelRefresh.text = StringDefine.Get(288);
			if (bStart) gridTiara.Reposition();
		} else {
			scrollViewTiara.gameObject.SetActive(false);
		}
	}
	
	private int SortLetter(Letter a, Letter b) {
		// Sorting is ascending, so the letter that expires soonest comes first.
		return a.dwExpireTime.CompareTo(b.dwExpireTime);
	}
	
	/// <summary>
	/// Letters with byNotice 1 go to messages and all others to mail. The tiara list is left
	/// untouched, and the grids are not repositioned here.
	/// </summary>
	public void LoadLetter(revPck_LoadLetter pck) {
		pck.LetterList.Sort(SortLetter);
		
		foreach (MailItem mail in listMail) {
			DestroyImmediate(mail.gameObject);
		}
		foreach (MailItem mail in listMessage) {
			DestroyImmediate(mail.gameObject);
		}
		listMail.Clear();
		listMessage.Clear();
		
		for (int i=0; i<(int)pck.dwCount; i++) {
			MailItem item = Instantiate(baseMailItem) as MailItem;
			item.transform.parent = ((int)pck.LetterList[i].byNotice == 1) ? gridMessage.transform : gridMail.transform;
			item.Set(pck.byType, pck.LetterList[i]);
			item.gameObject.SetActive(true);
			
			if ((int)pck.LetterList[i].byNotice == 1) {
				listMessage.Add(item); // 쪽지
			} else {
				listMail.Add(item); // 우편
			}
		}
	}
	
	public void DeleteLetter(byte type, int mailID) {
		List<MailItem> list;
		UIGrid grid;
		switch (type) {
		case (byte)eMailType.MAIL:		list = listMail;		grid = gridMail;	break;
		case (byte)eMailType.MESSAGE:	list = listMessage;		grid = gridMessage;	break;
		case (byte)eMailType.TIARA:		list = listTiara;		grid = gridTiara;	break;
		default: return;
		}
		
		// A mailID not found in that type's list does nothing.
		MailItem mail = list.Find(delegate(MailItem mi){return mi.letter.dwID == mailID;});
		if (!(mail == null)) {
			// The checks run in order (pet capacity, family slots, normal slots, the tiara cap of
			// 50 for tiara letters, then the cap of 999), and the first one to fail opens a
			// message box and sends nothing. Only dwItem1 is counted, so at most one item is
			// counted per letter. For example, with actingPower 45 and a letter carrying 10 tiara,
			// a tiara letter is blocked at 55 > 50, while a mail letter passes because 55 ≤ 999.
			if (type == (byte)eMailType.MAIL || type == (byte)eMailType.TIARA) {
				// 우편 아이템 받기 신청은 개별, 전체 동시에 작동할 수 있기 때문에
				// inventory.LimitSlot 을 통해 slot 한계에 도달했는지 확인하는 방식으로 처리할 수 없다.
				int nItem = 0;
				int nFamItem = 0;
				int nPetItem = 0;
				GameTableStruct.ITEM_TABLE itemTable = null;
				if (mail.letter.dwItem1 != 0) {
					if (Managers.table.m_tbl_Item.TryGetValue(mail.letter.dwItem1, out itemTable)) {
						if (itemTable.bFamItem == 1) {
							nFamItem++;
						} else if (itemTable.byItemType == (byte)eItemType.PET_ITEM) {
							nPetItem++;
						} else {
							nItem++;
						}
					}
				}
				
				// One pet beyond maxPetInvenSlot is allowed: with a maximum of 5, owning 5 pets
				// plus 1 gives 6, which passes, while owning 6 plus 1 gives 7 > 6, which is
				// blocked.
				if ((EntityMgr.Instance.playerInventory.GetRealPetCount() + nPetItem) > (Managers.FamilyData.maxPetInvenSlot + 1)) {
					NGMessageBox.Inst.Open("", StringDefine.Get(1224), NGMessageBox.eMessageBoxType.okeycancel, (param) => { if (param == NGMessageBox.eMessageBoxType.okey) { if (UIManager.Inst.ngPetPanel) UIManager.Inst.ngPetPanel.InitPet(); } });
					return;
				} else if (EntityMgr.Instance.playerInventory.GetEmptyFamilySlotCount() < nFamItem) {
					NGMessageBox.Inst.Open("", StringDefine.Get(91), NGMessageBox.eMessageBoxType.okey, null);
					return;
				} else if (EntityMgr.Instance.playerInventory.GetEmptySlotCount() < nItem) {
					// The message is formatted with the shortfall: 2 items against 1 empty slot
					// gives 1.
					string strMsg = string.Format(StringDefine.Get(1119), nItem - EntityMgr.Instance.playerInventory.GetEmptySlotCount());
					UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), strMsg, NGMessageBox.eMessageBoxType.okeycancel, (param) => { if (param == NGMessageBox.eMessageBoxType.okey) { UIManager.Inst.LoadShopPopup(true); } });
					return;
				} else if (type == (byte)eMailType.TIARA && (Managers.FamilyData.child.actingPower + mail.letter.dwTiara) > 50) {
					UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), StringDefine.Get(2006015), NGMessageBox.eMessageBoxType.okey, null);
					return;
				} else if ((Managers.FamilyData.child.actingPower + mail.letter.dwTiara) > 999) {
					UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), StringDefine.Get(1203), NGMessageBox.eMessageBoxType.okey, null);
					return;
				}
				
				// The item stays in the list until the server reply reaches DeleteLetterItem.
				Managers.Packet.sendDeleteLetter(new List<int> { mailID });
				ShowLoadingObj();
			} else if (type == (byte)eMailType.MESSAGE) {
				Managers.Packet.sendDeleteLetter(new List<int> { mailID });
				ShowLoadingObj();
			}
		}
	}
	
	public void DeleteLetterItem(int mailID) {
		HideLoadingObj();
		List<MailItem> list = null;
		UIGrid grid = null;
		// The list is chosen by the current tab, not by the letter's type, so a reply for a letter
		// outside the current tab's list is ignored.
		switch (nTab) {
		case 1:	list = listMail;	grid = gridMail;	break;
		case 2:	list = listMessage;	grid = gridMessage;	break;
		case 3:	list = listTiara;	grid = gridTiara;	break;
		default: return;
		}
		
		MailItem mailObj = list.Find(delegate(MailItem mi){return mi.letter.dwID == mailID;});
		if (mailObj == null) return;
		
		bool bFind = list.Remove(mailObj);
		Destroy(mailObj.gameObject);
		grid.repositionNow = true;
	}
	
	public void OnAllReceive()
	{
		// Tab 2 confirms deleting every message; any other tab confirms receiving everything.
		UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), nTab == 2 ? StringDefine.Get(20105) : StringDefine.Get(20089), NGMessageBox.eMessageBoxType.okeycancel, (param) => 
		{
			if (param == NGMessageBox.eMessageBoxType.okey) {
				if (nTab == 1 || nTab == 3) {
					ReceiveAllMail();
				} else {
					DeleteAllMessage();
				}
			}
		});
	}
	
	public void OnRefresh() {
		Managers.Packet.sendLoadLetter();
	}
	
	private void ReceiveAllMail() {
		int nItem = 0;
		int nFamItem = 0;
		int nPet = 0;
		int nTiara = 0;
		int nTiaraItem = 0;
		GameTableStruct.ITEM_TABLE itemTable = null;
		
		// This local nTab hides the field. It selects MAIL when the first toggle is on and TIARA
		// otherwise.
		int nTab = uiTab[0].value ? (int)eMailType.MAIL : (int)eMailType.TIARA;
		if (!uiTab[0].value && !uiTab[2]) return;
		
		List<MailItem> list = null;
		UIGrid grid = null;
		switch (nTab) {
		case (int)eMailType.MAIL:		list = listMail;		grid = gridMail;	break;
		case (int)eMailType.MESSAGE:	list = listMessage;		grid = gridMessage;	break;
		case (int)eMailType.TIARA:		list = listTiara;		grid = gridTiara;	break;
		default: return;
		}
		
		// The same dictionary is passed to every GetEmptySlotCountCheck call in the loop, so a
		// result can depend on earlier letters. Only letters for which the check returns false add
		// to nFamItem or nItem.
		Dictionary<int, int> dicItem = new Dictionary<int, int>();
		foreach(MailItem mail in list)
		{
			// On the mail tab, items and tiara (into nTiara) are tallied. On the tiara tab, only
			// tiara is tallied, into nTiaraItem.
			if (uiTab[0].value) {
				if (mail.letter.dwItem1 != 0) {
					if (Managers.table.m_tbl_Item.TryGetValue(mail.letter.dwItem1, out itemTable)) {
						if (itemTable.bFamItem == 1) {
							if (!EntityMgr.Instance.playerInventory.GetEmptySlotCountCheck(mail.letter.dwItem1, ref dicItem)) nFamItem++;
						} else if (itemTable.byItemType == (byte)eItemType.PET_ITEM) {
							nPet++;
						} else {
							if (!EntityMgr.Instance.playerInventory.GetEmptySlotCountCheck(mail.letter.dwItem1, ref dicItem)) nItem++;
						}
					}
				}
				
				if (mail.letter.dwTiara != 0) {
					nTiara += (int)mail.letter.dwTiara;
				}
			}
			
			if (uiTab[2].value) {
				if (mail.letter.dwTiara != 0) {
					nTiaraItem += (int)mail.letter.dwTiara;
				}
			}
		}
		
		// The cap of 50 applies only on the tiara tab: with actingPower 40 and three letters of 5
		// tiara each, 40 + 15 = 55 > 50 blocks the claim. The cap of 999 uses nTiara, which stays
		// 0 on the tiara tab.
		if (uiTab[2].value && nTiaraItem != 0 && (Managers.FamilyData.child.actingPower + nTiaraItem) > 50) {
			UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), StringDefine.Get(2006015), NGMessageBox.eMessageBoxType.okey, null);
			return;
		} else if ((Managers.FamilyData.child.actingPower + nTiara) > 999) {
			UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), StringDefine.Get(1203), NGMessageBox.eMessageBoxType.okey, null);
			return;
		} else if ((EntityMgr.Instance.playerInventory.GetRealPetCount() + nPet) > (Managers.FamilyData.maxPetInvenSlot + 1)) {
			NGMessageBox.Inst.Open("", StringDefine.Get(1224), NGMessageBox.eMessageBoxType.okeycancel, (param) => { if (param == NGMessageBox.eMessageBoxType.okey) { if (UIManager.Inst.ngPetPanel) UIManager.Inst.ngPetPanel.InitPet(); } });
			return;
		} else if (EntityMgr.Instance.playerInventory.GetEmptyFamilySlotCount() < nFamItem) {
			NGMessageBox.Inst.Open("", StringDefine.Get(91), NGMessageBox.eMessageBoxType.okey, null);
			return;
		} else if (EntityMgr.Instance.playerInventory.GetEmptySlotCount() < nItem) {
			string strMsg = string.Format(StringDefine.Get(1119), nItem - EntityMgr.Instance.playerInventory.GetEmptySlotCount());
			UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), strMsg, NGMessageBox.eMessageBoxType.okeycancel, (param) => { if (param == NGMessageBox.eMessageBoxType.okey) { UIManager.Inst.LoadShopPopup(true); } });
			return;
		}
		
		// Unlike DeleteLetter, the items are destroyed and the list is emptied before the request
		// is sent, and all IDs go in a single packet.
		List<int> listID = new List<int>();
		for (int i=0; i<list.Count; i++) {
			listID.Add(list[i].letter.dwID);
			Destroy(list[i].gameObject);
		}
		list.Clear();
		grid.repositionNow = true;
		Managers.Packet.sendDeleteLetter(listID);
		ShowLoadingObj();
	}
	
	private void DeleteAllMessage() {
		List<int> listID = new List<int>();
		for (int i=0; i<listMessage.Count; i++) {
			listID.Add(listMessage[i].letter.dwID);
			Destroy(listMessage[i].gameObject);
		}
		listMessage.Clear();
		gridMessage.repositionNow = true;
		Managers.Packet.sendDeleteLetter(listID);
		ShowLoadingObj();
	}
	
	private void ShowLoadingObj() {
		loadingObj.SetActive(true);
		// Invoke looks the method up by its name string, so renaming HideLoadingObj breaks the
		// timer. DeleteLetterItem can hide the overlay before the 3 seconds are up.
		Invoke("HideLoadingObj", 3.0f);
	}
	private void HideLoadingObj() {
		loadingObj.SetActive(false);
	}
}
