/*
 * Shows one shop slot for a store-table entry and routes taps on it. SetItem looks up the
 * item-table row, then fills in name, icon, grade, lock, count, option text and price.
 * UpdateGoldPrice can also be called alone to refresh the price and the event, sale and sold-out
 * badges. A tap goes to the restaurant panel when it is active, shows a locked message when the
 * lock is visible, and otherwise opens the shop's info panel. Update copies the world position
 * into pos every frame.
 */
using System;
using UnityEngine;

public class ShopItem : MonoBehaviour
{
	private GameTableStruct.STORE_TABLE _storeItem;

	/// <summary>
	/// Filled by SetItem's table lookup. It stays null when the item index has no item-table row,
	/// and OnClickItem and UpdateGoldPrice both check for that.
	/// </summary>
	private GameTableStruct.ITEM_TABLE _tblItem;

	private EventItemData eventItemData;

	public UISprite sprImage;

	public UILabel labelItemCount;

	public UISprite sprGrade;

	public UISprite sprPrice;

	public UISprite sprLock;

	public UILabel labelItemName;

	public UILabel labelOption;

	public UILabel labelPrice;

	public UIEventListener listenerOnClickItem;

	public Vector3 pos;

	public Transform myTransform;

	public GameObject goEvent;

	public GameObject goSale;

	public GameObject goSoldOut;

	public GameTableStruct.ITEM_TABLE tblItem
	{
		get
		{
			return this._tblItem;
		}
	}

	private void Awake()
	{
		this.myTransform = base.gameObject.transform;
	}

	private void Start()
	{
		// The handler is assigned only if no onClick is already set.
		if (this.listenerOnClickItem.onClick == null)
		{
			this.listenerOnClickItem.onClick = new UIEventListener.VoidDelegate(this.OnClickItem);
		}
	}

	private void Update()
	{
		this.pos = base.transform.position;
	}

	private void OnClickItem(GameObject go)
	{
		// Taps do nothing before SetItem, for entries with item index 0, and when no item row was
		// found.
		if (this._storeItem == null || this._storeItem.dwItemIndex == 0u)
		{
			return;
		}
		if (this._tblItem == null)
		{
			return;
		}
		// An open restaurant panel takes the tap before the lock check is reached.
		if (UIManager.Inst.ngTownRestaurant != null && UIManager.Inst.ngTownRestaurant.gameObject.activeSelf)
		{
			UIManager.Inst.ngTownRestaurant.SetItemInfo(this._tblItem);
			return;
		}
		if (this.sprLock != null && this.sprLock.gameObject.activeSelf)
		{
			NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(4122), NGMessageBox.eMessageBoxType.okey, null);
			return;
		}
		UIManager.Inst.ngShop.panelItemInfo.SetItemInfo(this._tblItem);
	}

	public void SetItem(GameTableStruct.STORE_TABLE storeItem)
	{
		this._storeItem = storeItem;
		this.eventItemData = NGShop.GetEventItemData((int)storeItem.dwItemIndex);
		if (!Managers.table.m_tbl_Item.TryGetValue((int)storeItem.dwItemIndex, out this._tblItem))
		{
			// Unknown item: the text is cleared, the raw index shows in red in the option label,
			// any badges present are hidden, and the option and price setup is skipped.
			this.labelItemName.text = (this.labelPrice.text = (this.labelItemCount.text = string.Empty));
			this.labelOption.text = "[ff0000]" + storeItem.dwItemIndex;
			if (this.goEvent)
			{
				this.goEvent.SetActive(false);
			}
			if (this.goSale)
			{
				this.goSale.SetActive(false);
			}
			if (this.goSoldOut)
			{
				this.goSoldOut.SetActive(false);
			}
			return;
		}
		this.labelItemName.text = this._tblItem.szName;
		this.sprImage.spriteName = this._tblItem.dwIconNumber.ToString();
		// Item rates 1 to 5 map to grade sprites 00 to 04. Any other rate clears the sprite.
		switch (this._tblItem.bItemRate)
		{
		case 1:
			this.sprGrade.spriteName = "MUI_itemgrade00";
			break;
		case 2:
			this.sprGrade.spriteName = "MUI_itemgrade01";
			break;
		case 3:
			this.sprGrade.spriteName = "MUI_itemgrade02";
			break;
		case 4:
			this.sprGrade.spriteName = "MUI_itemgrade03";
			break;
		case 5:
			this.sprGrade.spriteName = "MUI_itemgrade04";
			break;
		default:
			this.sprGrade.spriteName = null;
			break;
		}
		bool flag = false;
		// The break stops at the first store entry for this item, so only that entry's tab type
		// decides whether the family lock applies.
		foreach (GameTableStruct.STORE_TABLE current in Managers.table.m_tbl_Store.Values)
		{
			if (current.dwItemIndex == this._tblItem.dwID)
			{
				if (current.bItemTapType == 5)
				{
					flag = true;
				}
				break;
			}
		}
		if (flag)
		{
			if (this.sprLock != null)
			{
				GameTableStruct.PMO_FAMILY_TABLE familyTable = null;
				if (Managers.table.m_tbl_Family.TryGetValue((int)this._tblItem.bFamilyIndex, out familyTable))
				{
					// The item is locked while its family index exceeds the player's FamilyRank.
					// If the index has no family-table row, the lock keeps its previous state.
					if (this._tblItem.bFamilyIndex > Managers.FamilyData.FamilyRank)
					{
						this.sprLock.gameObject.SetActive(true);
					}
					else
					{
						this.sprLock.gameObject.SetActive(false);
					}
				}
			}
		}
		else if (this.sprLock != null)
		{
			this.sprLock.gameObject.SetActive(false);
		}
		// Counts of 0 or 1 show no number.
		if (this._storeItem.dwItemCount > 1u)
		{
			this.labelItemCount.text = this._storeItem.dwItemCount.ToString();
		}
		else
		{
			this.labelItemCount.text = null;
		}
		this.ShowOption();
		this.UpdateGoldPrice();
	}

	public void UpdateGoldPrice()
	{
		if (this._tblItem == null)
		{
			return;
		}
		switch (this._tblItem.bCostType)
		{
		case 1:
		{
			this.sprPrice.spriteName = "MUI_shopicon01";
			float num;
			// Cost type 1 shows the discounted price from PanelItemInfo. Types 2 and 3 show the
			// buy price, either grouped or formatted as cash.
			uint discountPrice = PanelItemInfo.GetDiscountPrice(this._tblItem, out num);
			this.labelPrice.text = discountPrice.ToString();
			break;
		}
		case 2:
			this.sprPrice.spriteName = "MUI_shopicon02";
			this.labelPrice.text = string.Format("{0:N0}", this._tblItem.dwBuyPrice);
			break;
		case 3:
			this.sprPrice.spriteName = "MUI_shopicon03";
			this.labelPrice.text = TableHelper.GetCashPrice(this._tblItem.dwBuyPrice);
			break;
		default:
			this.sprPrice.spriteName = null;
			this.labelPrice.text = null;
			if (this.eventItemData != null)
			{
				// With no cost type, the label shows "Free", plus "x" and the remaining private
				// count when that count is nonzero. For example, 3 remaining gives "Freex3".
				this.labelPrice.text = "Free" + ((this.eventItemData.remainsPrivate == 0) ? string.Empty : ("x" + this.eventItemData.remainsPrivate));
			}
			break;
		}
		// Badges are reset only when all three objects exist. They are then set by the sale list,
		// the date and the event state, in that order, so later checks can override earlier ones.
		if (this.goEvent && this.goSale && this.goSoldOut)
		{
			this.goEvent.SetActive(false);
			this.goSale.SetActive(false);
			this.goSoldOut.SetActive(false);
			if (SpecialPurchase.listSale.IndexOf((int)this._tblItem.dwID) != -1)
			{
				this.goEvent.SetActive(true);
				this.goSale.SetActive(true);
			}
			if (this._storeItem != null)
			{
				if (this._storeItem.wYear != 0)
				{
					// The entry counts as current until midnight at the end of its date, because
					// the date is midnight at the start of that day plus one day. After that, the
					// slot stays visible only if byShowPeriod is 1.
					DateTime value = new DateTime((int)this._storeItem.wYear, (int)this._storeItem.byMonth, (int)this._storeItem.byDay);
					if (value.AddDays(1.0) > DateTime.Now)
					{
						base.gameObject.SetActive(true);
						this.goEvent.SetActive(true);
					}
					else
					{
						base.gameObject.SetActive(this._storeItem.byShowPeriod == 1);
						this.goEvent.SetActive(false);
					}
				}
				if (this.eventItemData != null && this.eventItemData.eventType != StoreEventType.None)
				{
					this.goEvent.SetActive(true);
					// Private stock is checked before server stock. When both are 0, the server
					// sold-out sprite is the one left showing.
					if (this.eventItemData.remainsPrivate == 0)
					{
						this.goSoldOut.SetActive(true);
						this.goSoldOut.GetComponent<UISprite>().spriteName = "MUI_SoldOut01";
					}
					if (this.eventItemData.remainsSever == 0)
					{
						this.goSoldOut.SetActive(true);
						this.goSoldOut.GetComponent<UISprite>().spriteName = "MUI_SoldOut";
					}
				}
			}
		}
	}

	private void ShowOption()
	{
		string text = string.Empty;
		string text2 = string.Empty;
		this.labelOption.text = null;
		// Items of the listed types skip the stat-option lines and show only the explanation.
		if (this._tblItem.byItemType != 66 && this._tblItem.byItemType != 69 && this._tblItem.byItemType != 74 && this._tblItem.byItemType != 32 && this._tblItem.byItemType != 83 && this._tblItem.byItemType != 87 && this._tblItem.byItemType != 78 && this._tblItem.byItemType != 65)
		{
			// Each of the four basic options is added only when its type has a name. Non-negative
			// values get a "+", and every value is formatted by GetBaseOptionString.
			if (this._tblItem.OptionName(this._tblItem.bBasicOptionType01) != string.Empty)
			{
				text = ((this._tblItem.IBasicOptionValue01 < 0) ? string.Empty : "+");
				text2 += string.Format("[FFFFFF]{0}{1}{2} ", this._tblItem.OptionName(this._tblItem.bBasicOptionType01), text, this.GetBaseOptionString(this._tblItem.bBasicOptionType01, this._tblItem.IBasicOptionValue01));
			}
			if (this._tblItem.OptionName(this._tblItem.bBasicOptionType02) != string.Empty)
			{
				text = ((this._tblItem.IBasicOptionValue02 < 0) ? string.Empty : "+");
				text2 += string.Format("[FFFFFF]{0}{1}{2} ", this._tblItem.OptionName(this._tblItem.bBasicOptionType02), text, this.GetBaseOptionString(this._tblItem.bBasicOptionType02, this._tblItem.IBasicOptionValue02));
			}
			if (this._tblItem.OptionName(this._tblItem.bBasicOptionType03) != string.Empty)
			{
				text = ((this._tblItem.IBasicOptionValue03 < 0) ? string.Empty : "+");
				text2 += string.Format("[FFFFFF]{0}{1}{2} ", this._tblItem.OptionName(this._tblItem.bBasicOptionType03), text, this.GetBaseOptionString(this._tblItem.bBasicOptionType03, this._tblItem.IBasicOptionValue03));
			}
			if (this._tblItem.OptionName(this._tblItem.bBasicOptionType04) != string.Empty)
			{
				text = ((this._tblItem.IBasicOptionValue04 < 0) ? string.Empty : "+");
				text2 += string.Format("[FFFFFF]{0}{1}{2} ", this._tblItem.OptionName(this._tblItem.bBasicOptionType04), text, this.GetBaseOptionString(this._tblItem.bBasicOptionType04, this._tblItem.IBasicOptionValue04));
			}
			if (text2.Length > 0)
			{
				this.labelOption.text += text2;
			}
		}
		// The explanation always follows the options. Red notes for quantity and period events are
		// appended after it.
		this.labelOption.text = this.labelOption.text + "[FFFFFF]" + this._tblItem.szExplanation + "\n";
		if (this.eventItemData != null)
		{
			if (this.eventItemData.IsEventType(StoreEventType.Quantify))
			{
				this.labelOption.text = this.labelOption.text + "[FF0000]" + StringDefine.Get(21004) + "\n";
			}
			if (this.eventItemData.IsEventType(StoreEventType.Period))
			{
				this.labelOption.text = this.labelOption.text + "[FF0000]" + StringDefine.Get(21003) + "\n";
			}
		}
	}

	private string GetBaseOptionString(int abType, int optionValue)
	{
		string result = string.Empty;
		switch (abType)
		{
		case 73:
			// Type 73 values are scaled by 0.01 with "cm", and type 74 by 0.001 with "kg", so 150
			// gives "1.5cm " and 2500 gives "2.5kg ". Other types print the raw integer.
			result = string.Format("{0}cm ", (float)optionValue * 0.01f);
			break;
		case 74:
			result = string.Format("{0}kg ", (float)optionValue * 0.001f);
			break;
		default:
			result = optionValue.ToString();
			break;
		}
		return result;
	}
}
