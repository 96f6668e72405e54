/*
 * Shows a four-button panel for the player's worn clothing: each button maps to an equipment slot
 * and an icon/grade pair, and a click opens the appearance window or, in a friend's room, offers
 * to copy the friend's item for rubies. SetCAWindowObj fills the icons from either the friend's
 * equipment or the player's own and stores the appearance window reference. funcOnClick reads that
 * reference, so SetCAWindowObj has to run first. Buying goes through a confirmation box whose
 * callback re-checks rubies and then sends the change packet.
 */
using GameTableStruct;
using UnityEngine;

public class ChangeCloth : MonoBehaviour
{
	public UISprite[] icon = new UISprite[4];

	public UISprite[] grade = new UISprite[4];

	public GameObject[] button = new GameObject[4];

	/// <summary>
	/// Assigned only in SetCAWindowObj; the own-room branch of funcOnClick activates it, so it must
	/// be set before any click there.
	/// </summary>
	private GameObject objCAWindow;

	private void Awake()
	{
		// funcOnClick switches on the clicked object's name, so each button must carry one of the
		// four case names; any other name makes the click do nothing.
		for (int i = 0; i < button.Length; i++)
		{
			UIEventListener.Get(button[i]).onClick = funcOnClick;
		}
	}

	private void funcOnClick(GameObject obj)
	{
		string empty = string.Empty;
		int num = 0;
		byte bySlot;
		// Each case picks an equipment slot, a label text and an array index; slots 8, 3, 7 and 4
		// map to indices 0 to 3, the same order SetCAWindowObj uses for the icon arrays.
		switch (obj.name)
		{
		case "ChangeCloth01":
			bySlot = 8;
			empty = StringDefine.Get(236);
			num = 0;
			break;
		case "ChangeCloth02":
			bySlot = 3;
			empty = StringDefine.Get(1003);
			num = 1;
			break;
		case "ChangeCloth03":
			bySlot = 7;
			empty = StringDefine.Get(1007);
			num = 2;
			break;
		case "ChangeCloth04":
			bySlot = 4;
			empty = StringDefine.Get(1004);
			num = 3;
			break;
		default:
			return;
		}
		// Both branches below return early when the slot is empty, so value is only used when it
		// is non-null.
		EquipItem value = null;
		if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(bySlot))
		{
			value = EntityMgr.Instance.playerInventory.EquipItemList[bySlot];
		}
		if (Managers.FriendRoomData.bIsFrienRoom)
		{
			// The friend wears nothing in this slot, so the click is ignored without a message.
			if (!Managers.FriendRoomData.dicFriendCloth.ContainsKey(bySlot))
			{
				return;
			}
			if (!EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(bySlot))
			{
				// The message id is offset by the index, e.g. the third button (num 2) shows text
				// 33007.
				NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(33005 + num));
				return;
			}
			int nItemId = Managers.FriendRoomData.dicFriendCloth[bySlot];
			// A result of 0 lets the copy go ahead; codes 1 to 4 each choose a refusal text, and
			// any other positive code opens the box with empty text.
			int num2 = CAWindow.CheckItem(nItemId, Managers.table.m_tbl_Item[nItemId].bItemRate, value);
			if (num2 > 0)
			{
				string empty2 = string.Empty;
				switch (num2)
				{
				case 1:
					empty2 = StringDefine.Get(1048);
					break;
				case 2:
					empty2 = StringDefine.Get(1049);
					break;
				case 3:
					empty2 = StringDefine.Get(1122);
					break;
				case 4:
					empty2 = StringDefine.Get(2004029);
					break;
				}
				NGMessageBox.Inst.Open(string.Empty, empty2);
				return;
			}
			// The price key is 100 plus the slot, e.g. slot 7 looks up 107; the delegate captures
			// ruby so the confirmation checks the same price that was shown.
			int ruby = TableHelper.GetUseRuby(100 + bySlot);
			int num3 = 33001;
			// When the slot matches none of the four icon types, text 33001 stays as the default.
			switch ((UIIconType)bySlot)
			{
			case UIIconType.Dress:
				num3 = 33001;
				break;
			case UIIconType.Cap:
				num3 = 33002;
				break;
			case UIIconType.Underwear:
				num3 = 33003;
				break;
			case UIIconType.Glasses:
				num3 = 33004;
				break;
			}
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(num3), ruby), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
			{
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					// Rubies are checked again when OK is pressed; on a shortfall CautionMessage
					// is invoked by name after 0.5 s, so renaming that method breaks this call.
					if (Managers.FamilyData.ruby < ruby)
					{
						Invoke("CautionMessage", 0.5f);
					}
					else
					{
						Managers.Packet.SendItemChangeAppearance(bySlot, nItemId);
					}
				}
			});
		}
		else
		{
			if (!EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(bySlot))
			{
				// With nothing equipped in its own room, the window opens in buy mode for this
				// slot and label, and this panel and the emotion UI are hidden.
				objCAWindow.SetActive(true);
				objCAWindow.GetComponent<CAWindow>().SetSelectBuyData(empty, bySlot);
				base.gameObject.SetActive(false);
				UIManager.Inst.ngEmotion.InitAndHide();
				base.gameObject.SetActive(false);
				return;
			}
			// The grade comes from the equipped item's table row, and bLeft is always false here;
			// only slot 8 passes true as SetData's second argument.
			ChangingAppearance.FurnitureData data = new ChangingAppearance.FurnitureData(bySlot, Managers.table.m_tbl_Item[value.dwItemID].bItemRate, false);
			objCAWindow.SetActive(true);
			if (bySlot == 8)
			{
				objCAWindow.GetComponent<CAWindow>().SetData(data, true, true);
			}
			else
			{
				objCAWindow.GetComponent<CAWindow>().SetData(data, false, true);
			}
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// After OK, opens the shop on its ruby tab.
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

	/// <summary>
	/// All four icons are first blanked and their grades reset, so slots with no matching item keep
	/// that empty look after the refill below.
	/// </summary>
	public void SetCAWindowObj(GameObject wnd)
	{
		for (int i = 0; i < 4; i++)
		{
			icon[i].spriteName = string.Empty;
			grade[i].spriteName = "MUI_itemgrade00";
		}
		if (Managers.FriendRoomData.bIsFrienRoom)
		{
			SimpleItemData[] equipItems = Managers.FriendRoomData.GetEquipItems();
			foreach (SimpleItemData simpleItemData in equipItems)
			{
				short itemType = TableHelper.GetItemType(simpleItemData.dwItemID);
				int num;
				switch (itemType)
				{
				case 8:
					num = 0;
					break;
				case 3:
					num = 1;
					break;
				case 7:
					num = 2;
					break;
				case 4:
					num = 3;
					break;
				default:
					continue;
				}
				uint num2 = 0u;
				// The icon comes from dwINFO when it is positive, otherwise from dwItemID. The
				// grade always uses dwItemID, which must exist in the item table because the
				// indexer is used.
				int key = ((simpleItemData.dwINFO <= 0) ? simpleItemData.dwItemID : simpleItemData.dwINFO);
				ITEM_TABLE value2;
				if (Managers.table.m_tbl_Item.TryGetValue(key, out value2))
				{
					num2 = value2.dwIconNumber;
				}
				icon[num].spriteName = num2.ToString();
				// The grade sprite suffix is the rate minus one, e.g. bItemRate 3 gives
				// "MUI_itemgrade02".
				grade[num].spriteName = "MUI_itemgrade0" + (Managers.table.m_tbl_Item[simpleItemData.dwItemID].bItemRate - 1);
			}
		}
		else
		{
			foreach (EquipItem value3 in EntityMgr.Instance.playerInventory.EquipItemList.Values)
			{
				int num3;
				switch (value3.sSlot)
				{
				case 8:
					num3 = 0;
					break;
				case 3:
					num3 = 1;
					break;
				case 7:
					num3 = 2;
					break;
				case 4:
					num3 = 3;
					break;
				default:
					continue;
				}
				uint num4 = 0u;
				ITEM_TABLE value4;
				if (Managers.table.m_tbl_Item.TryGetValue(value3.dwItemID, out value4))
				{
					num4 = value4.dwIconNumber;
				}
				// A positive dwExp is looked up as an item id and, if found, its icon replaces the
				// one from dwItemID.
				if (value3.dwExp > 0 && Managers.table.m_tbl_Item.TryGetValue(value3.dwExp, out value4))
				{
					num4 = value4.dwIconNumber;
				}
				icon[num3].spriteName = num4.ToString();
				grade[num3].spriteName = "MUI_itemgrade0" + (Managers.table.m_tbl_Item[value3.dwItemID].bItemRate - 1);
			}
		}
		objCAWindow = wnd;
	}

	public void tutoClick()
	{
		// Runs through the same name switch, so it behaves like whichever button button[0] is
		// named as.
		funcOnClick(button[0]);
	}
}
