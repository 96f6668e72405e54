/*
 * Builds the list of help-out entries shown under goListRoot, in one of two modes chosen by
 * SetFriendRoom. In a friend's room it offers the room's eligible furniture positions. In the
 * player's own room it lists help requests received from app friends. Start points HelpOutItem's
 * static callbacks at this instance, so item buttons end up in OnHelpOutStart or OnBeHelpStart,
 * which send packets. The server replies come back through the Result methods, which update the
 * matching items. listHelpList is filled by SetFriendRoom and later read by GetHelpListEmptySlot,
 * so SetFriendRoom must run first in friend-room mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGHelpOut : MonoBehaviour {
	[HideInInspector]
	public bool bFriendRoom;
	public HelpOutItem baseHelpOutItem;
	public GameObject goListRoot;

	private List<HelpOutItem> listHelpOutItem = new List<HelpOutItem>();
	private List<byte> listHelpList;

	void Start() {
		// The callbacks are static fields, so they are shared by every HelpOutItem and end up
		// bound to whichever NGHelpOut ran Start last.
		HelpOutItem.funcHelpOutStart = OnHelpOutStart;
		HelpOutItem.funcBeHelpStart = OnBeHelpStart;
	}

	public void SetFriendRoom(bool bFriendRoom) {
		gameObject.SetActive(true);
		this.bFriendRoom = bFriendRoom;
		int nCount = goListRoot.transform.childCount;
		// The loop walks backwards because DestroyImmediate detaches each child at once, which
		// shifts the indices of later children. Immediate destruction also keeps old children from
		// lingering beside the new items until the end of the frame.
		for (int i=nCount - 1; i>=0; i--) {
			DestroyImmediate(goListRoot.transform.GetChild(i).gameObject);
		}
		listHelpOutItem.Clear();
		if (bFriendRoom) {
			bool bFriend = false;
			// The room counts as a friend's only if its owner name equals some app friend's
			// familyName; otherwise the list is left empty while the panel stays active.
			foreach (FriendData friend in Managers.FriendsData.dicAppFriendData.Values) {
				if (Managers.FriendRoomData.data.strName == friend.familyName) {
					bFriend = true;
					break;
				}
			}
			if (!bFriend) return;

			listHelpList = Managers.FriendRoomData.GetSendHelpList(Managers.FriendRoomData.szUserSid);
			// When all three leading slots of the sent-help list are nonzero, no more help can be
			// sent, so nothing is listed.
			if (GetHelpListEmptySlot() == -1) return;

			byte byFamilyRank = Managers.FriendRoomData.data.byFamilyRank;
			foreach (GameTableStruct.FURNITUREINFOPOS_TABLE infoPos in Managers.table.m_tbl_FurnitureInfoPos.Values) {
				// Position IDs index equipItem as dwID - 1, so IDs are 1-based; positions with no
				// equipped item are skipped.
				if (infoPos.byHelpOut != 1 || Managers.FriendRoomData.data.equipItem[infoPos.dwID - 1].dwItemID == 0) {
					continue;
				}
				if (listHelpList.IndexOf((byte)infoPos.dwID) != -1) {
					continue;
				}
				// The loop stops, rather than skips, at the first position whose required rank
				// exceeds the family's, so later entries are not considered even if their
				// requirement is lower.
				if (byFamilyRank >= infoPos.byFamilyRank) {
					HelpOutItem item = Instantiate(baseHelpOutItem) as HelpOutItem;
					item.transform.parent = goListRoot.transform;
					item.SetData(infoPos);
					listHelpOutItem.Add(item);
				} else break;
			}
		} else {
			foreach (KeyValuePair<string, List<byte>> revHelp in Managers.FriendRoomData.dicRevHelpList) {
				FriendData friend = null;
				foreach (FriendData dataFriend in Managers.FriendsData.dicAppFriendData.Values) {
					// Received help is keyed by user ID; requests from users not found among the
					// app friends are dropped.
					if (revHelp.Key == dataFriend.szUserID) {
						friend = dataFriend;
						break;
					}
				}
				if (friend == null) continue;

				for (int i = 0; i < revHelp.Value.Count; i++) {
					if (revHelp.Value[i] > 100) continue;
					GameTableStruct.FURNITUREINFOPOS_TABLE infoPos;
					if (Managers.table.m_tbl_FurnitureInfoPos.TryGetValue(revHelp.Value[i], out infoPos)) {
						HelpOutItem item = Instantiate(baseHelpOutItem) as HelpOutItem;
						item.transform.parent = goListRoot.transform;
						// The value i+1 is the entry's 1-based place in that friend's received
						// list, and skipped entries still use up their index.
						item.SetData(infoPos, revHelp.Key, (i+1), friend);
						listHelpOutItem.Add(item);
					}
				}
			}
		}
	}

	private int GetHelpListEmptySlot() {
		// Only the first three entries are checked, so the list must hold at least three; the
		// result is the first zero slot, or -1 when all three are filled.
		for (int i=0 ; i<3; i++) {
			if (listHelpList[i] == 0) return i;
		}
		return -1;
	}

	public void OnHelpOutStart(int nType) {
		if (GetHelpListEmptySlot() != -1) {
			Managers.Packet.sendSendHelp(Managers.FriendRoomData.szUserSid, (byte)nType);
		}
	}
	public void ResultHelpOutStart(revPck_HelpOut pck) {
		// Every item of the replied type gets the result. After that, if no slot is left, the
		// items whose pbWork is inactive are hidden.
		for (int i=0; i<listHelpOutItem.Count; i++) {
			if (listHelpOutItem[i].type != pck.byType) continue;
			listHelpOutItem[i].SetResult(pck.byFamilyPoint, pck.byTiara);
		}
		if (GetHelpListEmptySlot() == -1) {
			for (int i=0; i<listHelpOutItem.Count; i++) {
				if (!listHelpOutItem[i].pbWork.gameObject.activeSelf) {
					listHelpOutItem[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void OnBeHelpStart(string userAccount, int nType) {
		Managers.Packet.sendRevHelp(userAccount, (byte)nType);
	}
	public void ResultBeHelpStart(revPck_BeHelp pck) {
		// Matching on both type and account is needed because several friends can request help of
		// the same type.
		for (int i=0; i<listHelpOutItem.Count; i++) {
			if (listHelpOutItem[i].type != pck.byType) continue;
			if (listHelpOutItem[i].strAccount != pck.strAccount) continue;
			listHelpOutItem[i].SetResult(pck.byFamilyPoint, 0, 0);
		}
	}
}
