/*
 * Holds the player's items in three slot-keyed dictionaries (general inventory, equipped items,
 * pet list) plus a two-entry buff array, and answers lookups, counts and free-space queries over
 * them. Callers pick a dictionary with a byte type code: 20 selects the equipped list, 1 the pet
 * list, and other values the inventory, except in IsContains, which accepts only 0 for the
 * inventory. Stack capacity comes from the item table's bCounter read through Managers.table. The
 * total inventory capacity comes from Managers.FamilyData.maxInvenSlot. Pet-list keys below 30 and
 * keys from 30 up are counted separately, the upper range as family slots with 30 places.
 * Quantity-based removal goes through FindItem, which hands out amounts stack by stack through a
 * callback, smallest stacks first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class PlayerItemContainer
{
    /// <summary>
    /// Item IDs that IsPetSlot accepts regardless of slot; the constructor loads them into
    /// petUseItemList.
    /// </summary>
    private const int PET_POTION_INDEX_1 = 2005001;
    private const int PET_POTION_INDEX_2 = 2005002;
    private const int ENCHANT_STONE_INDEX = 2005003;
    private const int OPTION_CHANGE_INDEX = 2000001;
    private const int PET_FOOD_INDEX_1 = 2005004;
    private const int PET_FOOD_INDEX_2 = 2005005;
    public short InvenCount;
    /// <summary>
    /// Keyed by slot number; AddSlot stores each item under its own sSlot, so for entries added
    /// there the key and item.sSlot agree.
    /// </summary>
    public Dictionary<short, EquipItem> InvenList = new Dictionary<short, EquipItem>();
    public Dictionary<short, EquipItem> EquipItemList = new Dictionary<short, EquipItem>();
    public Dictionary<short, EquipItem> PetItemList = new Dictionary<short, EquipItem>();
    /// <summary>
    /// Both entries are created up front, so indexes 0 and 1 start out non-null.
    /// </summary>
    public EquipItem[] FBuffList = new EquipItem[] { new EquipItem(), new EquipItem() };
    /// <summary>
    /// Filled by PetUseItemInit and read only by IsPetSlot.
    /// </summary>
    private List<int> petUseItemList = new List<int>();

    public PlayerItemContainer()
    {
        this.PetUseItemInit();
    }

    private void PetUseItemInit()
    {
        // Clearing first keeps a repeated call from adding the IDs twice.
        this.petUseItemList.Clear();
        this.petUseItemList.Add(PET_POTION_INDEX_1);
        this.petUseItemList.Add(PET_POTION_INDEX_2);
        this.petUseItemList.Add(ENCHANT_STONE_INDEX);
        this.petUseItemList.Add(OPTION_CHANGE_INDEX);
        this.petUseItemList.Add(PET_FOOD_INDEX_1);
        this.petUseItemList.Add(PET_FOOD_INDEX_2);
    }

    /// <summary>
    /// Compares item IDs rather than slot keys, so the cost grows with the size of both lists;
    /// unlike FindItem_AtAllInven, the pet list is not searched.
    /// </summary>
    public bool IsContains(int dwItem)
    {
        foreach (EquipItem item in this.InvenList.Values)
        {
            if (item.dwItemID == dwItem)
            {
                return true;
            }
        }
        foreach (EquipItem item2 in this.EquipItemList.Values)
        {
            if (item2.dwItemID == dwItem)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike GetSlotItem and AddSlot, a type other than 0, 1 or 20 returns false instead of
    /// falling back to the inventory.
    /// </summary>
    public bool IsContains(byte type, short slot)
    {
        if (type == 0)
        {
            if (this.InvenList.ContainsKey(slot))
            {
                return true;
            }
        }
        else if (type == 1)
        {
            if (this.PetItemList.ContainsKey(slot))
            {
                return true;
            }
        }
        else if ((type == 20) && this.EquipItemList.ContainsKey(slot))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Finds the lowest unused inventory slot by walking the sorted keys with a counter and
    /// stopping at the first key that jumps past it. Example: keys {0,1,3} give 2, keys {0,1,2}
    /// give 3, and an empty inventory gives 0.
    /// </summary>
    public short GetEmptySlotNum()
    {
        short num = 0;
        // The keys are copied into a list so they can be sorted, because Dictionary enumeration
        // order is not sorted.
        List<short> list = new List<short>(this.InvenList.Keys);
        list.Sort();
        foreach (short num2 in list)
        {
            if (num2 > num)
            {
                return num;
            }
            num++;
        }
        return num;
    }

    /// <summary>
    /// Family items (bFamItem == 1) are counted against the family range of the pet list instead of
    /// the inventory.
    /// </summary>
    public int GetEmptySlotCount(GameTableStruct.ITEM_TABLE _tblItem)
    {
        if (_tblItem.bFamItem == 1)
        {
            return this.GetEmptyFamilySlotCount();
        }
        return this.GetEmptySlotCount();
    }

    public int GetEmptySlotCount()
    {
        // maxInvenSlot is treated as the highest slot index, so capacity is one more. Example: a
        // maximum of 39 with 25 items gives 40 - 25 = 15 free.
        int count = Managers.FamilyData.maxInvenSlot + 1;
        if (this.InvenList != null)
        {
            count -= this.InvenList.Count;
        }
        return count;
    }

    /// <summary>
    /// Counts how many more units of this item fit into existing inventory stacks, not how many
    /// slots are free: it sums bCounter minus each matching stack's count. Example: bCounter 10
    /// with stacks of 4 and 10 gives 6 + 0 = 6. Items with a bCounter of 1 or less give 0.
    /// </summary>
    public int GetEmptySlotCount(int dwItemID)
    {
        int num = 0;
        GameTableStruct.ITEM_TABLE item = null;
        Managers.table.m_tbl_Item.TryGetValue(dwItemID, out item);
        if (item.bCounter > 1)
        {
            foreach (EquipItem item2 in this.InvenList.Values)
            {
                if (item2.dwItemID == dwItemID)
                {
                    num += item.bCounter - item2.sItemCount;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Decides one unit at a time whether another unit of a stackable item fits, using itemcount as
    /// a per-item budget that the caller keeps across calls. Example with bCounter 10 and one stack
    /// of 7: the first call finds room 3, stores 2 and returns true; the next two calls take the
    /// budget to 0 and return true; the fourth finds 0, resets the budget to 10 and returns false.
    /// Items with a bCounter of 1 or less always return false.
    /// </summary>
    public bool GetEmptySlotCountCheck(int dwItemID, ref Dictionary<int, int> itemcount)
    {
        int num = 0;
        GameTableStruct.ITEM_TABLE item = null;
        Managers.table.m_tbl_Item.TryGetValue(dwItemID, out item);
        if (item.bCounter > 1)
        {
            if (itemcount.ContainsKey(dwItemID))
            {
                if (itemcount[dwItemID] > 0)
                {
                    itemcount[dwItemID]--;
                    return true;
                }
                itemcount[dwItemID] = item.bCounter;
                return false;
            }
            foreach (EquipItem item2 in this.InvenList.Values)
            {
                // Only stacks that still have room count, so a full stack adds nothing.
                if ((item2.dwItemID == dwItemID) && (item.bCounter > item2.sItemCount))
                {
                    num += item.bCounter - item2.sItemCount;
                    // This is rewritten for each matching stack, so after the loop it holds the
                    // total room minus the one unit this call places.
                    itemcount[dwItemID] = num - 1;
                }
            }
            if (num == 0)
            {
                // The key cannot already exist here, because ContainsKey was false above.
                itemcount.Add(dwItemID, item.bCounter - 1);
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts only pet-list entries keyed below 30, the same range IsPetSlot treats as pet slots;
    /// family entries from 30 up are excluded.
    /// </summary>
    public int GetRealPetCount()
    {
        int num = 0;
        foreach (KeyValuePair<short, EquipItem> pair in this.PetItemList)
        {
            if (pair.Key < 30)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Family slots are pet-list keys from 30 up, with a fixed capacity of 30. If more than 30 such
    /// entries exist, the result is clamped to 0.
    /// </summary>
    public int GetEmptyFamilySlotCount()
    {
        int num = 30;
        foreach (KeyValuePair<short, EquipItem> pair in this.PetItemList)
        {
            if (pair.Key >= 30)
            {
                num--;
            }
        }
        if (num < 0)
        {
            num = 0;
        }
        return num;
    }

    /// <summary>
    /// Works like GetEmptySlotCount(int) but over the family range: it sums the room left in each
    /// matching stack keyed 30 or higher, and full stacks add 0.
    /// </summary>
    public int GetEmptyFamilySlotCount(int dwItemID)
    {
        int num = 0;
        GameTableStruct.ITEM_TABLE item = null;
        Managers.table.m_tbl_Item.TryGetValue(dwItemID, out item);
        foreach (KeyValuePair<short, EquipItem> pair in this.PetItemList)
        {
            if ((pair.Key >= 30) && (pair.Value.dwItemID == dwItemID))
            {
                num += item.bCounter - pair.Value.sItemCount;
            }
        }
        return num;
    }

    /// <summary>
    /// Type 20 reads equipped items, 1 reads the pet list, and any other value reads the inventory;
    /// a missing slot returns null instead of throwing.
    /// </summary>
    public EquipItem GetSlotItem(byte type, short Slot)
    {
        if (type == 20)
        {
            if (this.EquipItemList.ContainsKey(Slot))
            {
                return this.EquipItemList[Slot];
            }
        }
        else if (type == 1)
        {
            if (this.PetItemList.ContainsKey(Slot))
            {
                return this.PetItemList[Slot];
            }
        }
        else if (this.InvenList.ContainsKey(Slot))
        {
            return this.InvenList[Slot];
        }
        return null;
    }

    /// <summary>
    /// Returns the first inventory item whose table entry has the given byItemType and skips items
    /// with no table entry; if several items match, which one is returned depends on dictionary
    /// enumeration order.
    /// </summary>
    public EquipItem GetSlotItem(byte itemType)
    {
        GameTableStruct.ITEM_TABLE item_table = null;
        foreach (EquipItem item in this.InvenList.Values)
        {
            if (!Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out item_table))
            {
                continue;
            }
            if (item_table.byItemType == itemType)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// With several stacks of the same ID, which stack is returned depends on enumeration order.
    /// </summary>
    public EquipItem GetSlotItem(int dwItem)
    {
        foreach (EquipItem item in this.InvenList.Values)
        {
            if (item.dwItemID == dwItem)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the stack chosen by the overload below and discards the slot type it reports.
    /// </summary>
    public EquipItem FindItem_AtAllInven(int dwItem)
    {
        eSlotType noneType = eSlotType.noneType;
        return this.FindItem_AtAllInven(dwItem, out noneType);
    }

    /// <summary>
    /// Searches the inventory first and falls back to the pet list only when the inventory has no
    /// match. It returns the smallest stack of the item and reports which container held it.
    /// Because the comparison is &gt;=, a later stack of equal size replaces an earlier one; counts
    /// 5, 2, 2 pick the second 2.
    /// </summary>
    public EquipItem FindItem_AtAllInven(int dwItem, out eSlotType slotType)
    {
        slotType = eSlotType.noneType;
        EquipItem item = null;
        foreach (EquipItem item2 in this.InvenList.Values)
        {
            if (item2.dwItemID == dwItem)
            {
                if (item != null)
                {
                    if (item.sItemCount >= item2.sItemCount)
                    {
                        item = item2;
                        continue;
                    }
                    continue;
                }
                item = item2;
            }
        }
        if (item != null)
        {
            slotType = eSlotType.invenType;
            return item;
        }
        foreach (EquipItem item3 in this.PetItemList.Values)
        {
            if (item3.dwItemID == dwItem)
            {
                if (item != null)
                {
                    if (item.sItemCount >= item3.sItemCount)
                    {
                        item = item3;
                    }
                }
                else
                {
                    item = item3;
                }
            }
        }
        if (item != null)
        {
            slotType = eSlotType.petInvenType;
            return item;
        }
        return null;
    }

    /// <summary>
    /// Sorts ascending by stack count, so FindItem draws from the smallest stacks first.
    /// </summary>
    public int Comparer_EquipItemCount(EquipItem a, EquipItem b)
    {
        return a.sItemCount.CompareTo(b.sItemCount);
    }

    /// <summary>
    /// Walks the stacks of dwItem in one container from smallest to largest and calls func with the
    /// amount to take from each until maxCount is used up. Example: stacks of 3 and 8 with maxCount
    /// 5 give func(3) on the first stack, then func(2) on the second, then stop. It returns true
    /// whenever a matching stack exists, even if maxCount exceeds the total. Other slot types and a
    /// null func return false.
    /// </summary>
    private bool FindItem(eSlotType type, int dwItem, int maxCount, Action<eSlotType, EquipItem, int> func)
    {
        if (func == null)
        {
            return false;
        }
        Dictionary<short, EquipItem> dictionary = null;
        if (type == eSlotType.invenType)
        {
            dictionary = this.InvenList;
        }
        else if (type == eSlotType.petInvenType)
        {
            dictionary = this.PetItemList;
        }
        if (dictionary == null)
        {
            return false;
        }
        List<EquipItem> list = new List<EquipItem>();
        foreach (EquipItem item in dictionary.Values)
        {
            if (item.dwItemID == dwItem)
            {
                list.Add(item);
            }
        }
        if (list.Count != 0)
        {
            list.Sort(new Comparison<EquipItem>(this.Comparer_EquipItemCount));
            foreach (EquipItem item2 in list)
            {
                // If a stack uses up maxCount exactly, the loop continues, and the next larger
                // stack gets one call with 0 before the loop breaks.
                if (maxCount >= item2.sItemCount)
                {
                    maxCount -= item2.sItemCount;
                    func.Invoke(type, item2, item2.sItemCount);
                }
                else
                {
                    func.Invoke(type, item2, maxCount);
                    break;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The pet list is used only when the inventory holds none of the item, so a request larger
    /// than the inventory total is not made up from pet stacks.
    /// </summary>
    public void FindItem_AtAllInven(int dwItem, int maxCount, Action<eSlotType, EquipItem, int> func)
    {
        if (!this.FindItem(eSlotType.invenType, dwItem, maxCount, func))
        {
            this.FindItem(eSlotType.petInvenType, dwItem, maxCount, func);
        }
    }

    /// <summary>
    /// Adds up units in the inventory and the pet list; equipped items are not counted.
    /// </summary>
    public int GetItemCount_AtAllInven(int dwItem)
    {
        int num = 0;
        foreach (EquipItem item in this.InvenList.Values)
        {
            if (item.dwItemID == dwItem)
            {
                num += item.sItemCount;
            }
        }
        foreach (EquipItem item2 in this.PetItemList.Values)
        {
            if (item2.dwItemID == dwItem)
            {
                num += item2.sItemCount;
            }
        }
        return num;
    }

    /// <summary>
    /// Inserts or overwrites under item.sSlot; an item already in that slot is replaced, not
    /// merged.
    /// </summary>
    public void AddSlot(byte byType, EquipItem item)
    {
        if (byType == 20)
        {
            if (this.EquipItemList.ContainsKey(item.sSlot))
            {
                this.EquipItemList[item.sSlot] = item;
            }
            else
            {
                this.EquipItemList.Add(item.sSlot, item);
            }
        }
        else if (byType == 1)
        {
            if (this.PetItemList.ContainsKey(item.sSlot))
            {
                this.PetItemList[item.sSlot] = item;
            }
            else
            {
                this.PetItemList.Add(item.sSlot, item);
            }
        }
        else if (this.InvenList.ContainsKey(item.sSlot))
        {
            this.InvenList[item.sSlot] = item;
        }
        else
        {
            this.InvenList.Add(item.sSlot, item);
        }
    }

    /// <summary>
    /// Dictionary.Remove does nothing for a missing key. Inventory removals also pass the slot to
    /// MenuMgr.DelNewItem.
    /// </summary>
    public void RemoveSlot(byte byType, short sSlot)
    {
        if (byType == 20)
        {
            this.EquipItemList.Remove(sSlot);
        }
        else if (byType == 1)
        {
            this.PetItemList.Remove(sSlot);
        }
        else
        {
            MenuMgr.DelNewItem(sSlot);
            this.InvenList.Remove(sSlot);
        }
    }

    /// <summary>
    /// Sets a slot's stack size to sConut by removing the item and, while the count stays above
    /// zero, adding it back under its own sSlot. Zero or less leaves the slot empty. The slot must
    /// hold an item, because GetSlotItem returns null otherwise.
    /// </summary>
    public void RemoveSlot(byte byType, short sSlot, short sConut)
    {
        if (byType == 20)
        {
            EquipItem slotItem = this.GetSlotItem(byType, sSlot);
            slotItem.sItemCount = sConut;
            this.EquipItemList.Remove(sSlot);
            if (sConut > 0)
            {
                this.AddSlot(byType, slotItem);
            }
        }
        else if (byType == 1)
        {
            EquipItem item2 = this.GetSlotItem(byType, sSlot);
            item2.sItemCount = sConut;
            this.PetItemList.Remove(sSlot);
            if (sConut > 0)
            {
                this.AddSlot(byType, item2);
            }
        }
        else
        {
            EquipItem item3 = this.GetSlotItem(byType, sSlot);
            item3.sItemCount = sConut;
            this.InvenList.Remove(sSlot);
            if (sConut > 0)
            {
                this.AddSlot(byType, item3);
            }
            else
            {
                MenuMgr.DelNewItem(item3.sSlot);
            }
        }
    }

    /// <summary>
    /// Filters the inventory to items whose table bTapType equals byTapType and skips null entries
    /// and IDs missing from the table; the result order follows dictionary enumeration.
    /// </summary>
    public EquipItem[] GetInvenTabType(byte byTapType)
    {
        List<EquipItem> list = new List<EquipItem>();
        foreach (EquipItem item in this.InvenList.Values)
        {
            if (item == null)
            {
                continue;
            }
            if (Managers.table.m_tbl_Item.ContainsKey(item.dwItemID))
            {
                GameTableStruct.ITEM_TABLE item_table = Managers.table.m_tbl_Item[item.dwItemID];
                if ((item_table != null) && (item_table.bTapType == byTapType))
                {
                    list.Add(item);
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Checks only equipped-list key 1.
    /// </summary>
    public bool IsWeaponeEquip()
    {
        return this.EquipItemList.ContainsKey(1);
    }

    /// <summary>
    /// Returns true for the listed pet-use IDs in any slot; otherwise it returns true only for
    /// equipped slot 10 or pet-list slots below 30. Passing the enchant stone ID also refreshes the
    /// pet enchant panel text when the pet panel exists.
    /// </summary>
    public bool IsPetSlot(byte byType, short slot, int itemID)
    {
        if (itemID == ENCHANT_STONE_INDEX)
        {
            if (UIManager.Inst.ngPetPanel != null)
            {
                UIManager.Inst.ngPetPanel.ngEnchantPanel.SetEnchantStoneText();
            }
        }
        if ((this.petUseItemList != null) && this.petUseItemList.Contains(itemID))
        {
            return true;
        }
        return (((byType == 20) && (slot == 10)) || ((byType == 1) && (slot < 30)));
    }
}
