/*
 * Shows one list of storage slots as a grid of cloned widgets, one per slot number, kept in
 * dicItem. Which list it shows is worked out on every access from whether the storage window holds
 * this panel as its equip or family panel. That choice picks the slot numbers and the storage type
 * used to read items from the player inventory. UpdateMaxInven only adds widgets for slots not yet
 * present, and UpdateItem refreshes their contents. A second layer tracks checked slots for
 * selling or inheritance: SellCheckMode sets the mode and an optional filter, AddSellCheck toggles
 * a slot, and SellAllCheckedItem builds the sale request behind a confirmation box.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 보관함의 칸 목록 하나 (장착 칸, 큰 가방, 패밀리 창고). 칸마다 baseItem 을 복제한 InvenItem 을 둔다.
public class PanelInven : MonoBehaviour
{
	// 패밀리 창고는 PetItemList 의 30번 칸부터 30칸
	const short FAMILY_SLOT_START = 30;
	const short FAMILY_SLOT_COUNT = 30;
	// 장착 칸: 캐릭터 장비 1~8, 가구 버프 29/30
	static readonly short[] EQUIP_SLOTS = { 1, 2, 3, 4, 5, 6, 7, 8, 29, 30 };

	public UIGrid grid;
	public InvenItem baseItem;

	/// <summary>
	/// Maps slot number to widget; entries are only added, so widgets persist across refreshes and
	/// a smaller slot count removes nothing.
	/// </summary>
	Dictionary<short, InvenItem> dicItem = new Dictionary<short, InvenItem>();
	// 판매/계승 체크된 칸과 개수
	Dictionary<short, int> dicCheck = new Dictionary<short, int>();
	/// <summary>
	/// Extra condition for checking a slot; null lets any slot holding an item with a table row be
	/// checked.
	/// </summary>
	Func<InvenItem, bool> checkFilter;

	// 보관함(NGStorage)의 어느 칸 목록인지로 정해진다.
	eSlotType slotType
	{
		get
		{
			// Not cached, so a panel that is neither the equip nor the family panel of the current
			// storage window, or any panel when no window exists, counts as the main inventory.
			NGStorage storage = UIManager.Inst.ngStorage;
			if (storage != null && storage.panelEquip == this)
				return eSlotType.equipType;
			if (storage != null && storage.panelInvenFamily == this)
				return eSlotType.petInvenType;
			return eSlotType.invenType;
		}
	}

	/// <summary>
	/// For example, maxInvenSlot 39 gives the 40 slots 0..39 (inclusive bound), the family list is
	/// always 30..59, and the equip list is the fixed ten numbers.
	/// </summary>
	List<short> GetSlots()
	{
		List<short> slots = new List<short>();
		if (slotType == eSlotType.equipType)
			slots.AddRange(EQUIP_SLOTS);
		else if (slotType == eSlotType.petInvenType)
		{
			for (short i = 0; i < FAMILY_SLOT_COUNT; ++i)
				slots.Add((short)(FAMILY_SLOT_START + i));
		}
		else
		{
			for (short i = 0; i <= Managers.FamilyData.maxInvenSlot; ++i)
				slots.Add(i);
		}
		return slots;
	}

	public void UpdateMaxInven()
	{
		// The template stays hidden so only the clones appear in the grid.
		baseItem.gameObject.SetActive(false);
		bool bAdd = false;
		foreach (short slot in GetSlots())
		{
			// Existing slots are skipped, so calling this again after maxInvenSlot grows only
			// builds the new ones.
			if (dicItem.ContainsKey(slot))
				continue;

			GameObject go = Instantiate(baseItem.gameObject) as GameObject;
			// Zero-padded to three digits, so slot 7 becomes Slot_007.
			go.name = string.Format("Slot_{0:D3}", slot);
			// Parent is set before the local position and scale are reset, so the clone starts at
			// the grid origin with unit scale until Reposition lays it out.
			go.transform.parent = grid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.SetActive(true);

			InvenItem item = go.GetComponent<InvenItem>();
			item.type = slotType;
			dicItem[slot] = item;
			UpdateItem(slot);
			bAdd = true;
		}

		// Reposition runs once after the loop and is skipped when nothing was added.
		if (bAdd)
			grid.Reposition();
	}

	public void UpdateItem()
	{
		// Missing widgets are created first so the refresh loop covers every slot of the current
		// list.
		UpdateMaxInven();
		foreach (short slot in dicItem.Keys)
			UpdateItem(slot);
	}

	public void UpdateItem(short slot)
	{
		InvenItem item;
		if (dicItem.TryGetValue(slot, out item))
			item.SetItem(EntityMgr.Instance.playerInventory.GetSlotItem((byte)slotType, slot));
	}

	public void UpdateItem(short slot, bool bNew)
	{
		UpdateItem(slot);

		InvenItem item;
		// The new mark is only touched when the slot holds an item after the refresh; on an empty
		// slot bNew is ignored.
		if (dicItem.TryGetValue(slot, out item) && item.GetEquipItem() != null)
			item.SetNew(bNew);
	}

	public InvenItem GetInvenItem(short slot)
	{
		InvenItem item;
		dicItem.TryGetValue(slot, out item);
		return item;
	}

	public InvenItem GetInvenItem(EquipItem equipItem)
	{
		// Compares by reference and returns the first match in dictionary order, or null.
		foreach (InvenItem item in dicItem.Values)
		{
			if (item.GetEquipItem() == equipItem)
				return item;
		}
		return null;
	}

	// 상점 탭과 종류가 같은 첫 아이템
	public InvenItem GetInvenItem(byte byTapType, UIIconType iconType)
	{
		foreach (InvenItem item in dicItem.Values)
		{
			GameTableStruct.ITEM_TABLE tbl = item.GetItemTable();
			// Empty slots and items without a table row are skipped; dictionary order decides
			// which match counts as first.
			if (item.GetEquipItem() != null && tbl != null && tbl.bTapType == byTapType && tbl.byItemType == (byte)iconType)
				return item;
		}
		return null;
	}

	// 장비 종류의 장착 칸 (푸니는 드레스 칸)
	public InvenItem GetEquipISlot(UIIconType iconType)
	{
		// The icon type's number is used directly as the slot number, so a widget is only found
		// when that number is in this panel's list.
		if (iconType == UIIconType.Puni)
			iconType = UIIconType.Dress;
		return GetInvenItem((short)iconType);
	}

	public int GetConsumptionCount(UIIconType iconType)
	{
		int nCount = 0;
		foreach (InvenItem item in dicItem.Values)
		{
			GameTableStruct.ITEM_TABLE tbl = item.GetItemTable();
			// Example: two stacks of the type with counts 3 and 5 give 8.
			if (item.GetEquipItem() != null && tbl != null && tbl.byItemType == (byte)iconType)
				nCount += item.GetEquipItem().sItemCount;
		}
		return nCount;
	}

	public int GetEmptySlot()
	{
		// Comes from the player inventory, not from this panel's widgets.
		return EntityMgr.Instance.playerInventory.GetEmptySlotNum();
	}

	public bool IsNew()
	{
		foreach (InvenItem item in dicItem.Values)
		{
			if (item.IsNew())
				return true;
		}
		return false;
	}

	#region SellCheck
	public void SellCheckMode(bool bActive)
	{
		// Switching the mode either way drops any filter; switching off also forgets checks, while
		// switching on shows earlier checks again.
		checkFilter = null;
		if (!bActive)
			dicCheck.Clear();

		foreach (InvenItem item in dicItem.Values)
		{
			item.SellCheckMode(bActive);
			item.SetSellCheck(dicCheck.ContainsKey(GetSlot(item)));
		}
	}

	// filter 를 통과한 아이템만 체크할 수 있다. (계승)
	public void SellCheckMode(Func<InvenItem, bool> filter, bool bClear)
	{
		checkFilter = filter;
		if (bClear)
			dicCheck.Clear();

		foreach (InvenItem item in dicItem.Values)
		{
			// Slots that are empty or fail the filter hide the check UI and show unchecked, but
			// their entries stay in dicCheck unless bClear is true.
			bool bShow = IsCheckable(item);
			item.SellCheckMode(bShow);
			item.SetSellCheck(bShow && dicCheck.ContainsKey(GetSlot(item)));
		}
	}

	public void ClearSellCheckMode()
	{
		SellCheckMode(false);
	}

	public void AddSellCheck(short slot, int itemID, int nItemCount)
	{
		InvenItem item = GetInvenItem(slot);
		if (item == null || !IsCheckable(item))
			return;

		// A second call on a checked slot unchecks it; the count is stored only when a slot is
		// first checked.
		if (dicCheck.ContainsKey(slot))
			dicCheck.Remove(slot);
		else
			dicCheck[slot] = nItemCount;

		item.SetSellCheck(dicCheck.ContainsKey(slot));
	}

	public int GetCheckedItemCount()
	{
		// Number of checked slots, not the sum of their counts.
		return dicCheck.Count;
	}

	public void CallBackCheckedItemSlot(Action<short, int> func)
	{
		foreach (short slot in dicCheck.Keys)
		{
			InvenItem item = GetInvenItem(slot);
			// Slots checked earlier but now empty are skipped.
			if (item != null && item.GetEquipItem() != null)
				func(slot, item.GetEquipItem().dwItemID);
		}
	}

	public void SellAllCheckedItem()
	{
		List<StoreSellItem> itemList = new List<StoreSellItem>();
		uint dwPrice = 0;
		// One sale entry per checked slot that still holds an item; for example, sell prices 100
		// with count 3 and 50 with count 1 total 350.
		foreach (KeyValuePair<short, int> check in dicCheck)
		{
			InvenItem item = GetInvenItem(check.Key);
			if (item == null || item.GetEquipItem() == null || item.GetItemTable() == null)
				continue;

			StoreSellItem data = new StoreSellItem();
			data.byStorageType = (byte)slotType;
			// The slot is sent as a byte index and the checked count as a short.
			data.byIndex = (byte)check.Key;
			data.wCount = (short)check.Value;
			itemList.Add(data);
			dwPrice += item.GetItemTable().dwSellPrice * (uint)check.Value;
		}

		// No confirmation box appears when no valid slot is checked.
		if (itemList.Count == 0)
			return;

		string msg = string.Format("{0}\n{1}: {2}{3}", StringDefine.Get(1086), StringDefine.Get(1052), dwPrice, StringDefine.Get(1054));
		// Only the okey answer sends the request and clears check mode on the storage window;
		// cancel keeps the checks.
		NGMessageBox.Inst.Open(StringDefine.Get(9002), msg, NGMessageBox.eMessageBoxType.okeycancel, (param) =>
		{
			if (param == NGMessageBox.eMessageBoxType.okey)
			{
				Managers.Packet.sendStoreTranSell(itemList);
				UIManager.Inst.ngStorage.ClearSellCheckMode();
			}
		});
	}

	bool IsCheckable(InvenItem item)
	{
		// Empty slots and items without a table row can never be checked, whatever the filter
		// says.
		if (item.GetEquipItem() == null || item.GetItemTable() == null)
			return false;
		return checkFilter == null || checkFilter(item);
	}

	short GetSlot(InvenItem item)
	{
		foreach (KeyValuePair<short, InvenItem> pair in dicItem)
		{
			if (pair.Value == item)
				return pair.Key;
		}
		// Real slot numbers start at 0, so -1 is never a key in dicCheck and reads as unchecked.
		return -1;
	}
	#endregion
}
