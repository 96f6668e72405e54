/*
 * Builds and manages clickable markers for the room's furniture and interior items, one per
 * position-table entry, under a "Furniture" container. It also handles the windows those markers
 * open. In a friend's room the markers come from the friend's items, and a click toggles a menu
 * for copying or renting that item. In the player's own room the markers open the appearance
 * window, and extra buy markers appear for empty slots. The markers are depth-sorted by camera
 * distance. dicFD, dicFurnitureBuy and furnitureName hold the state that links a clicked marker
 * name back to its slot for later handlers. The Esc handling is registered and unregistered
 * whenever the two panels are toggled.
 */
using System;
using System.Collections.Generic;
using GameTableStruct;
using UnityEngine;

public class ChangingAppearance : MonoBehaviour
{
	/// <summary>
	/// Per-marker data: the slot or item type, the item's grade, and whether the player stands to
	/// the right of the marker.
	/// </summary>
	public class FurnitureData
	{
		public byte bySlot;

		public byte byGrade;

		public bool bLeft;

		public FurnitureData(byte slot, byte grade, bool left)
		{
			bySlot = slot;
			byGrade = grade;
			bLeft = left;
		}
	}

	public GameObject infoItem;

	public GameObject ChangeWnd;

	public GameObject ChangeCloth;

	public GameObject FriendMenu;

	public GameObject FurnitureInfo;

	private GameObject Furniture;

	private GameObject tutoObj;

	/// <summary>
	/// Keyed by marker name, which is the position table's szName, so two entries with the same
	/// name overwrite each other; rebuilt on every SetFurniture call.
	/// </summary>
	private Dictionary<string, FurnitureData> dicFD = new Dictionary<string, FurnitureData>();

	/// <summary>
	/// Name of the last clicked marker; OnFriendItemBuy and OnFriendItemRent read it after the
	/// friend menu is used.
	/// </summary>
	private string furnitureName = string.Empty;

	/// <summary>
	/// Maps each buy marker's name to its slot; it is filled only in the player's own room.
	/// </summary>
	private Dictionary<string, short> dicFurnitureBuy = new Dictionary<string, short>();

	/// <summary>
	/// Destroys any previous container and builds a new one, so calling it again replaces all
	/// markers instead of adding to them.
	/// </summary>
	private void SetFurniture()
	{
		dicFD.Clear();
		if (Furniture != null)
		{
			UnityEngine.Object.Destroy(Furniture);
			Furniture = null;
		}
		Furniture = new GameObject("Furniture");
		Furniture.transform.parent = base.gameObject.transform.FindChild("FurnitureInfo");
		List<NGFurnitureItem> list = new List<NGFurnitureItem>();
		// Declared outside the loops, so when the player entity is missing a marker reuses the
		// previous marker's value, or false for the first marker.
		bool bLeft = false;
		if (Managers.FriendRoomData.bIsFrienRoom)
		{
			SimpleItemData[] equipItems = Managers.FriendRoomData.GetEquipItems();
			foreach (SimpleItemData simpleItemData in equipItems)
			{
				// When dwINFO is positive and both byValue and byPattUse are zero, dwINFO replaces
				// the item id before the type checks and lookups below.
				if (simpleItemData.dwINFO > 0 && simpleItemData.byValue == 0 && simpleItemData.byPattUse == 0)
				{
					simpleItemData.dwItemID = simpleItemData.dwINFO;
				}
				if ((!EnvHouseCommon.IsFurnitureItem(simpleItemData.dwItemID) && !EnvHouseCommon.IsInteriorMaterialItem(simpleItemData.dwItemID)) || !Managers.table.m_tbl_Item.ContainsKey(simpleItemData.dwItemID))
				{
					continue;
				}
				byte itemType = TableHelper.GetItemType(simpleItemData.dwItemID);
				FURNITUREINFOPOS_TABLE value;
				// The friend-room position lookup uses the item type; types with no entry get no
				// marker.
				if (!Managers.table.m_tbl_FurnitureInfoPos.TryGetValue(itemType, out value))
				{
					continue;
				}
				GameObject gameObject = UnityEngine.Object.Instantiate(infoItem, new Vector3(value.fX, value.fY, value.fZ), Quaternion.identity) as GameObject;
				gameObject.transform.localScale = new Vector3(value.fScale, value.fScale, 0f);
				gameObject.name = value.szName;
				gameObject.transform.parent = Furniture.transform;
				gameObject.SetActive(true);
				gameObject.GetComponent<NGFurnitureItem>().SetData(simpleItemData);
				UIEventListener.Get(gameObject).onClick = funcFurnitureInfoClick;
				if (EntityMgr.Instance.GetEntityMySelf() != null)
				{
					// True when the player's x is greater than the marker's x, e.g. player at 5
					// and marker at 2 gives true.
					bLeft = EntityMgr.Instance.GetEntityMySelf().m_vPos.x - value.fX > 0f;
				}
				dicFD[gameObject.name] = new FurnitureData(itemType, Managers.table.m_tbl_Item[simpleItemData.dwItemID].bItemRate, bLeft);
				list.Add(gameObject.GetComponent<NGFurnitureItem>());
			}
		}
		else
		{
			FURNITUREINFOPOS_TABLE value;
			foreach (KeyValuePair<short, EquipItem> equipItemList in EntityMgr.Instance.playerInventory.EquipItemList)
			{
				// In its own room, the position lookup uses the equipment slot sSlot rather than
				// the item type.
				if ((!EnvHouseCommon.IsFurnitureItem(equipItemList.Value.dwItemID) && !EnvHouseCommon.IsInteriorMaterialItem(equipItemList.Value.dwItemID)) || !Managers.table.m_tbl_FurnitureInfoPos.TryGetValue(equipItemList.Value.sSlot, out value))
				{
					continue;
				}
				GameObject gameObject2 = UnityEngine.Object.Instantiate(infoItem, new Vector3(value.fX, value.fY, value.fZ), Quaternion.identity) as GameObject;
				gameObject2.transform.localScale = new Vector3(value.fScale, value.fScale, 0f);
				gameObject2.name = value.szName;
				gameObject2.transform.parent = Furniture.transform;
				gameObject2.SetActive(true);
				gameObject2.GetComponent<NGFurnitureItem>().SetData(equipItemList.Value);
				UIEventListener.Get(gameObject2).onClick = funcFurnitureInfoClick;
				if (EntityMgr.Instance.GetEntityMySelf() != null)
				{
					bLeft = EntityMgr.Instance.GetEntityMySelf().m_vPos.x - value.fX > 0f;
				}
				dicFD[gameObject2.name] = new FurnitureData((byte)equipItemList.Value.sSlot, Managers.table.m_tbl_Item[equipItemList.Value.dwItemID].bItemRate, bLeft);
				list.Add(gameObject2.GetComponent<NGFurnitureItem>());
				// Remembers the marker for position entry 13 during the tutorial so
				// funcTutoFurnitureInfoClick can open it.
				if (Managers.FamilyData.bCommonTutorial && value.dwID == 13)
				{
					tutoObj = gameObject2;
				}
			}
			dicFurnitureBuy.Clear();
			// Checks 18 candidate slots for buy markers. Indices below 16 are skipped when
			// EnvHouseCommon.EquipHouseItems has an item there. Index 16 is skipped when slot 11
			// is equipped, and index 17 when slot 12 is equipped.
			for (int num = 0; num < 18; num++)
			{
				if (num < 16 && EnvHouseCommon.EquipHouseItems[num] != null)
				{
					continue;
				}
				if (num == 16 && EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(11))
				{
					continue;
				}
				if (num == 17 && EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(12))
				{
					continue;
				}
				if (Managers.table.m_tbl_FurnitureInfoPos.TryGetValue((int)EnvHouseCommon.ConvertIconSlot(num), out value))
				{
					// Slots whose position entry requires a higher family rank than the player's
					// get no buy marker.
					if (value.byFamilyRank > Managers.FamilyData.FamilyRank)
					{
						continue;
					}
					// Buy markers are placed at half the table's y height.
					GameObject gameObject3 = UnityEngine.Object.Instantiate(infoItem, new Vector3(value.fX, value.fY * 0.5f, value.fZ), Quaternion.identity) as GameObject;
					gameObject3.transform.localScale = new Vector3(value.fScale, value.fScale, 0f);
					gameObject3.name = value.szName;
					gameObject3.transform.parent = Furniture.transform;
					gameObject3.SetActive(true);
					gameObject3.GetComponent<NGFurnitureItem>().SetBuyData(value.szName);
					UIEventListener.Get(gameObject3).onClick = funcFurnitureBuyClick;
					dicFurnitureBuy[gameObject3.name] = (short)EnvHouseCommon.ConvertIconSlot(num);
					list.Add(gameObject3.GetComponent<NGFurnitureItem>());
				}
			}
		}
		// Sorts farthest-from-camera first, so the panel depth grows as markers get nearer and
		// near markers draw over far ones.
		list.Sort(CompareOrderMagnitude);
		for (int l = 0; l < list.Count; l++)
		{
			UIPanel componentInChildren = list[l].GetComponentInChildren<UIPanel>();
			if ((bool)componentInChildren)
			{
				componentInChildren.depth = l;
			}
		}
		HideFriendMenu();
	}

	/// <summary>
	/// Reversed comparison: with m1 at distance 4 and m2 at 9 it returns 9.CompareTo(4) = 1, which
	/// places m2, the farther marker, first.
	/// </summary>
	private static int CompareOrderMagnitude(NGFurnitureItem m1, NGFurnitureItem m2)
	{
		float magnitude = (Camera.main.transform.position - m1.transform.position).magnitude;
		float magnitude2 = (Camera.main.transform.position - m2.transform.position).magnitude;
		return magnitude2.CompareTo(magnitude);
	}

	private void funcFurnitureBuyClick(GameObject obj)
	{
		// Ignored while the emotion UI is shown, room input is held, or the change window is
		// already open.
		if (UIManager.Inst.ngEmotion.gameObject.activeSelf || UIManager.Inst.ngRoomInput.bInputPressed || ChangeWnd.activeSelf)
		{
			return;
		}
		ChangeWnd_SetActive(true);
		ChangeWnd.GetComponent<CAWindow>().SetSelectBuyData(obj.name, dicFurnitureBuy[obj.name]);
		FurnitureInfo_SetActive(false);
	}

	public void funcFurnitureInfoClick(GameObject obj)
	{
		if (UIManager.Inst.ngEmotion.gameObject.activeSelf || UIManager.Inst.ngRoomInput.bInputPressed)
		{
			return;
		}
		furnitureName = obj.name;
		if (Managers.FriendRoomData.bIsFrienRoom)
		{
			// In a friend's room each click toggles the friend menu and moves it to the touch
			// point, converted through the UI camera.
			FriendMenu.SetActive(!FriendMenu.activeSelf);
			if (FriendMenu.activeSelf)
			{
				FriendMenu.transform.localPosition = UIManager.Inst.uiCamera.cachedCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
			}
		}
		else if (dicFD.TryGetValue(furnitureName, out var value) && !ChangeWnd.activeSelf)
		{
			// In its own room, opens the appearance window with the marker's FurnitureData and
			// hides the marker panel.
			ChangeWnd_SetActive(true);
			ChangeWnd.GetComponent<CAWindow>().SetData(value);
			FurnitureInfo_SetActive(false);
		}
	}

	public void ShowFurniture(bool bShow)
	{
		// While room input is held, nothing changes, including the other HUD elements.
		if (UIManager.Inst.ngRoomInput.bInputPressed)
		{
			return;
		}
		if (bShow)
		{
			SetFurniture();
		}
		else
		{
			UnityEngine.Object.Destroy(Furniture);
			Furniture = null;
		}
		// Toggles the panel only when its state differs, which also keeps the Esc registration in
		// step.
		if (FurnitureInfo.activeSelf != bShow)
		{
			FurnitureInfo_SetActive(bShow);
		}
		// The status, menu, quest, chat and help elements are set opposite to the furniture view.
		UIManager.Inst.ngHelpOut.gameObject.SetActive(!bShow);
		if (UIManager.Inst.ngStatus != null)
		{
			UIManager.Inst.ngStatus.gameObject.SetActive(!bShow);
		}
		if (Managers.FriendRoomData.bIsFrienRoom)
		{
			if (UIManager.Inst.ngFriendMenu != null)
			{
				UIManager.Inst.ngFriendMenu.gameObject.SetActive(!bShow);
			}
		}
		else if (UIManager.Inst.ngRoomMenu != null)
		{
			UIManager.Inst.ngRoomMenu.gameObject.SetActive(!bShow);
		}
		if (UIManager.Inst.ngQuest != null)
		{
			UIManager.Inst.ngQuest.ngEmotion(bShow);
		}
		if (UIManager.Inst.ngChatting != null)
		{
			UIManager.Inst.ngChatting.gameObject.SetActive(!bShow);
		}
		HideFriendMenu();
	}

	public void HideClick()
	{
		if (FurnitureInfo.activeSelf)
		{
			ShowFurniture(false);
		}
	}

	public void ParserChangeAppearance(bool bResult)
	{
		// DeleteItem receives the inverse of the result; on success the clothing icons and all
		// markers are rebuilt before the notice is shown.
		ChangeWnd.GetComponent<CAWindow>().DeleteItem(!bResult);
		if (bResult)
		{
			ChangeCloth.GetComponent<ChangeCloth>().SetCAWindowObj(ChangeWnd);
			SetFurniture();
			NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1077));
		}
	}

	public void ClothChangingAppearance(bool bVisible)
	{
		ChangeCloth.SetActive(bVisible);
		if (bVisible)
		{
			// Refreshing the icons also hands the change window to the clothing panel for its
			// clicks.
			ChangeCloth.GetComponent<ChangeCloth>().SetCAWindowObj(ChangeWnd);
		}
	}

	public void Show(bool bShow)
	{
		// Hiding destroys the container; showing only activates the panel and does not rebuild the
		// markers.
		if (!bShow && Furniture != null)
		{
			UnityEngine.Object.Destroy(Furniture);
		}
		FurnitureInfo_SetActive(bShow);
	}

	/// <summary>
	/// Rebuilds the markers only while the panel is visible.
	/// </summary>
	public void UpdateInfoItem()
	{
		if (FurnitureInfo.activeSelf)
		{
			ShowFurniture(true);
		}
	}

	public void HideFriendMenu()
	{
		if (FriendMenu.activeSelf)
		{
			FriendMenu.SetActive(false);
		}
	}

	public void OnFriendItemBuy()
	{
		if (!dicFD.TryGetValue(furnitureName, out var value))
		{
			return;
		}
		HideFriendMenu();
		byte bySlot = value.bySlot;
		// The player must own something in the same slot; otherwise nothing happens after the menu
		// closes.
		if (!EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(bySlot))
		{
			return;
		}
		EquipItem equipItem = EntityMgr.Instance.playerInventory.EquipItemList[bySlot];
		// The friend's item is read at position bySlot - 1 of their equipment array, while the
		// grade passed to CheckItem comes from the player's own item.
		int nItemId = Managers.FriendRoomData.GetEquipItems()[bySlot - 1].dwItemID;
		int num = CAWindow.CheckItem(nItemId, Managers.table.m_tbl_Item[equipItem.dwItemID].bItemRate, equipItem);
		if (num > 0)
		{
			string empty = string.Empty;
			switch (num)
			{
			case 1:
				empty = StringDefine.Get(1048);
				break;
			case 2:
				empty = StringDefine.Get(1049);
				break;
			case 3:
				empty = StringDefine.Get(1122);
				break;
			case 4:
				empty = StringDefine.Get(2004029);
				break;
			}
			NGMessageBox.Inst.Open(string.Empty, empty);
			return;
		}
		// The text gets the slot's type name and the price (key 100 + slot), then goes through
		// UICore.Postposition before it is shown.
		string arg = GameTableStruct.ITEM_TABLE.TypeName(bySlot);
		int ruby = TableHelper.GetUseRuby(100 + bySlot);
		string text = string.Format(StringDefine.Get(33009), arg, ruby);
		text = UICore.Postposition(text);
		NGMessageBox.Inst.Open(string.Empty, text, NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param == NGMessageBox.eMessageBoxType.okey)
			{
				if (Managers.FamilyData.ruby < ruby)
				{
					Invoke("CautionMessage", 0.5f);
				}
				else if (bySlot == 11)
				{
					// Slot 11 sends the wall variant with the current pattern and wall indices and
					// their colors converted to DWORD, instead of an item id.
					Managers.Packet.SendItemChangeAppearanceWall(bySlot, EnvHouseCommon.nPattIndex, UIManager.Inst.ngCustomizing.Color_To_DWORD(EnvHouseCommon.cColorPatt), EnvHouseCommon.nWallIndex, UIManager.Inst.ngCustomizing.Color_To_DWORD(EnvHouseCommon.cColorWall));
				}
				else
				{
					Managers.Packet.SendItemChangeAppearance(bySlot, nItemId);
				}
			}
		});
	}

	/// <summary>
	/// Invoked by name from the purchase callbacks after a ruby shortfall; it offers the shop's
	/// ruby tab.
	/// </summary>
	public void CautionMessage()
	{
		NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1059), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param == NGMessageBox.eMessageBoxType.okey)
			{
				UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
			}
		});
	}

	public void OnFriendItemRent()
	{
		if (!dicFD.TryGetValue(furnitureName, out var value))
		{
			return;
		}
		HideFriendMenu();
		// Refuses first when either FBuffList entry already holds an item of this type. It refuses
		// next when both entries are non-zero. Only then does it ask for confirmation.
		if (value.bySlot == TableHelper.GetItemType(EntityMgr.Instance.playerInventory.FBuffList[0].dwItemID) || value.bySlot == TableHelper.GetItemType(EntityMgr.Instance.playerInventory.FBuffList[1].dwItemID))
		{
			NGMessageBox.Inst.Open(StringDefine.Get(3500), string.Format(StringDefine.Get(33011), furnitureName));
		}
		else if (EntityMgr.Instance.playerInventory.FBuffList[0].dwItemID != 0 && EntityMgr.Instance.playerInventory.FBuffList[1].dwItemID != 0)
		{
			NGMessageBox.Inst.Open(StringDefine.Get(3500), string.Format(StringDefine.Get(33012), furnitureName));
		}
		else
		{
			NGMessageBox.Inst.Open(StringDefine.Get(3500), string.Format(StringDefine.Get(33010), furnitureName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
			{
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					// The packet carries the slot minus one, e.g. slot 4 sends 3.
					Managers.Packet.SendFBuffAdd((byte)(value.bySlot - 1));
				}
			});
		}
	}

	public void funcTutoFurnitureInfoClick()
	{
		// tutoObj is set only by SetFurniture in the player's own room during the tutorial, so it
		// must have run first.
		furnitureName = tutoObj.name;
		if (dicFD.TryGetValue(furnitureName, out var value) && !ChangeWnd.activeSelf)
		{
			ChangeWnd_SetActive(true);
			ChangeWnd.GetComponent<CAWindow>().SetData(value);
			FurnitureInfo_SetActive(false);
		}
	}

	public void EscClose()
	{
		// Restores the emotion UI when the furniture panel is closed with Esc.
		if ((bool)UIManager.Inst.ngEmotion)
		{
			UIManager.Inst.ngEmotion.SetActive(true);
		}
	}

	public void ChangeWnd_SetActive(bool bActive)
	{
		ChangeWnd.SetActive(bActive);
		// Registers the window's own EscClose while it is open and removes it when it closes.
		UIManager.Inst.SetEscClose(UIManager.NGType.ChangingAppearance, bActive, ChangeWnd.GetComponent<CAWindow>().EscClose);
	}

	public void FurnitureInfo_SetActive(bool bActive)
	{
		FurnitureInfo.SetActive(bActive);
		// Pairs the furniture panel's visibility with this class's EscClose handler.
		UIManager.Inst.SetEscClose(UIManager.NGType.FurnitureInfo, bActive, EscClose);
	}
}
