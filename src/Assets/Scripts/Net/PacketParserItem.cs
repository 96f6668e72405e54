/*
 * Item replies are each unpacked with makeClass into a packet class, written into the shared
 * player inventory (EntityMgr.Instance.playerInventory) or into Managers.FamilyData, and then the
 * UI panels that exist are refreshed. Whole lists (the bag, the pet bag) are cleared and refilled,
 * while single-slot replies change one slot through GetSlotItem, RemoveSlot and AddSlot. Most
 * refreshes come after the data change so the panels read the new state; ParserItemBreak tells the
 * storage before removing the count. The storage and pet panels are null-checked, but the shop and
 * roulette panels are used without a check.
 */
using UnityEngine;

// Replies and notices of the item requests: the bag and the family storage, one slot, move (equip), break (sell, use),
// the slot count, ruby, the roulette.
public partial class PacketHandler : MonoBehaviour
{
	public void ParserItemInventory(revPacket packet)
	{
		revPck_Inventory pck = new revPck_Inventory();
		packet.makeClass(pck);

		Managers.FamilyData.gold = pck.dwGold;
		// Clearing first makes the reply replace the bag instead of merging with it, so a slot
		// missing from the packet ends up empty.
		EntityMgr.Instance.playerInventory.InvenList.Clear();
		foreach (EquipItem item in pck.EquipList)
			EntityMgr.Instance.playerInventory.AddSlot((byte)eSlotType.invenType, item);

		if (UIManager.Inst.ngStorage != null)
		{
			// The selection is cleared before the list is redrawn, so the panel is not left
			// holding an item from the replaced list.
			UIManager.Inst.ngStorage.SetSelectItem(null);
			UIManager.Inst.ngStorage.panelInven.UpdateItem();
			UIManager.Inst.ngStorage.UpdateInfo();
		}
	}

	public void ParserItemPetInventory(revPacket packet)
	{
		revPck_PetInventory pck = new revPck_PetInventory();
		packet.makeClass(pck);

		// Same replace-not-merge pattern as the bag, but into the pet storage type; only the
		// family panel of the storage is redrawn here.
		EntityMgr.Instance.playerInventory.PetItemList.Clear();
		foreach (EquipItem item in pck.EquipList)
			EntityMgr.Instance.playerInventory.AddSlot((byte)eSlotType.petInvenType, item);
		if (UIManager.Inst.ngPetPanel != null)
			UIManager.Inst.ngPetPanel.InitPetData();

		if (UIManager.Inst.ngStorage != null)
		{
			UIManager.Inst.ngStorage.SetSelectItem(null);
			UIManager.Inst.ngStorage.panelInvenFamily.UpdateItem();
		}
	}

	// revPck_ItemUpdate: the storage type, then the slot's EquipItem (no item or no count: the slot is emptied).
	public void ParserItemUpdate(revPacket packet)
	{
		// The type byte is read before makeClass fills the item, so the reads follow the packet
		// layout in order.
		byte byType = packet.ReadBYTE();
		EquipItem item = new EquipItem();
		packet.makeClass(item);

		PlayerItemContainer inven = EntityMgr.Instance.playerInventory;
		// The old item is taken before the slot changes so the storage can tell a new item from a
		// count change. The flag is true only for a nonzero ID that differs from the old one or
		// lands in an empty slot; a stack of the same ID going from 3 to 5 passes false.
		EquipItem old = inven.GetSlotItem(byType, item.sSlot);
		if (item.dwItemID == 0 || item.sItemCount <= 0)
			inven.RemoveSlot(byType, item.sSlot);
		else
			inven.AddSlot(byType, item);

		if (UIManager.Inst.ngStorage != null)
			UIManager.Inst.ngStorage.UpdateInventorySlot(byType, item.sSlot, item.dwItemID != 0 && (old == null || old.dwItemID != item.dwItemID));
		if (UIManager.Inst.ngPetPanel != null)
			UIManager.Inst.ngPetPanel.UpdatePetData(byType, item.sSlot);
	}

	// The item of the from slot goes to the to slot and the one there (if any) back: equip, unequip, swap.
	public void ParserItemMove(revPacket packet)
	{
		revPck_ItemMove pck = new revPck_ItemMove();
		packet.makeClass(pck);

		PlayerItemContainer inven = EntityMgr.Instance.playerInventory;
		EquipItem from = inven.GetSlotItem(pck.fromType, pck.fromSlot);
		EquipItem to = inven.GetSlotItem(pck.toType, pck.toSlot);
		// With no item in the from slot the reply is ignored and no panel is redrawn.
		if (from == null)
			return;

		// Both slots are emptied before either is refilled, so adding the moved item never meets
		// the old occupant of the to slot.
		inven.RemoveSlot(pck.fromType, pck.fromSlot);
		inven.RemoveSlot(pck.toType, pck.toSlot);
		// Each item's own sSlot is rewritten to its new slot before AddSlot takes it.
		from.sSlot = pck.toSlot;
		inven.AddSlot(pck.toType, from);
		if (to != null)
		{
			to.sSlot = pck.fromSlot;
			inven.AddSlot(pck.fromType, to);
		}

		// Into an equip slot, the moved item is equipped there; out of an equip slot into an empty
		// one, it is unequipped; out of an equip slot by swap, the item that came back is
		// equipped. An equip-to-equip move takes only the first branch.
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null && pck.toType == (byte)eSlotType.equipType)
			myself.EquipItem(pck.toType, pck.toSlot, from.dwItemID);
		else if (myself != null && pck.fromType == (byte)eSlotType.equipType && to == null)
			myself.UnEquipItem(pck.fromSlot);
		else if (myself != null && pck.fromType == (byte)eSlotType.equipType)
			myself.EquipItem(pck.fromType, pck.fromSlot, to.dwItemID);
		if (pck.toType == (byte)eSlotType.equipType && EnvHouseCommon.IsFurnitureInventory(pck.toSlot))
		{
			// A positive dwExp is passed in place of dwItemID.
			EnvHouseCommon.EquipSlotItem((UIIconType)pck.toSlot, from.dwExp > 0 ? from.dwExp : from.dwItemID, from.byValue, from.byLevel, from.dwPosEnchant, from.dwWallColor);	// 방의 가구 자리: 가구, 벽지, 바닥재를 방에 놓는다
			if (UIManager.Inst.ngChangingAppearance.ChangeWnd.activeSelf)
				UIManager.Inst.ngChangingAppearance.ChangeWnd.GetComponent<CAWindow>().RefreshRateIcon(from.dwItemID);
		}

		if (UIManager.Inst.ngStorage != null)
		{
			// Both slots are redrawn with the flag false, since a move brings no new item.
			UIManager.Inst.ngStorage.UpdateInventorySlot(pck.fromType, pck.fromSlot, false);
			UIManager.Inst.ngStorage.UpdateInventorySlot(pck.toType, pck.toSlot, false);
		}
	}

	// revPck_ItemBreak: the count left in the slot after a sale or a use.
	public void ParserItemBreak(revPacket packet)
	{
		revPck_ItemBreak pck = new revPck_ItemBreak();
		packet.makeClass(pck);

		// A slot the client does not hold drops the reply with nothing changed.
		if (!EntityMgr.Instance.playerInventory.IsContains(pck.byType, pck.sSlot))
			return;

		// The storage is told before RemoveSlot, so it can still read the slot as it was.
		if (UIManager.Inst.ngStorage != null)
			UIManager.Inst.ngStorage.ItemBreak(pck.byType, pck.sSlot, pck.sItemCount);
		EntityMgr.Instance.playerInventory.RemoveSlot(pck.byType, pck.sSlot, pck.sItemCount);
		if (UIManager.Inst.ngStorage != null)
			UIManager.Inst.ngStorage.UpdateInfo();
		if (UIManager.Inst.ngPetPanel != null)
			UIManager.Inst.ngPetPanel.UpdatePetData(pck.byType, pck.sSlot);
	}

	public void ParserItemMaxInven(revPacket packet)
	{
		revPck_ItemMaxInven pck = new revPck_ItemMaxInven();
		packet.makeClass(pck);

		Managers.FamilyData.maxInvenSlot = pck.nMaxInvenCount;
		if (UIManager.Inst.ngStorage != null)
			UIManager.Inst.ngStorage.UpdateMaxInven();
	}

	public void ParserItemAddMaxInvenSlot(revPacket packet)
	{
		revPck_ItemAddMaxInvenSlot pck = new revPck_ItemAddMaxInvenSlot();
		packet.makeClass(pck);

		// The shop purchase is ended first; the message text depends on whether byResult is 1.
		UIManager.Inst.ngShop.ShopBuyEnd();
		NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(pck.byResult == 1 ? 1077 : 1075), NGMessageBox.eMessageBoxType.okey);
	}

	public void ParserItemRuby(revPacket packet)
	{
		revPck_ItemRuby pck = new revPck_ItemRuby();
		packet.makeClass(pck);

		Managers.FamilyData.ruby = pck.nRubyCount;
		UpdateMoneyInfo();
	}

	// The money shown by the open storage and shop.
	void UpdateMoneyInfo()
	{
		// Only panels that are active are refreshed, which is stricter than the null checks
		// elsewhere.
		if (UIManager.Inst.ngStorage != null && UIManager.Inst.ngStorage.gameObject.activeSelf)
			UIManager.Inst.ngStorage.UpdateInfo();
		if (UIManager.Inst.ngShop != null && UIManager.Inst.ngShop.gameObject.activeSelf)
			UIManager.Inst.ngShop.UpdateInfo();
	}

	public void ParserItemRulletCoin(revPacket packet)
	{
		revPck_ItemRulletCoin pck = new revPck_ItemRulletCoin();
		packet.makeClass(pck);

		// The coin count is stored with no panel refreshed.
		Managers.FamilyData.rulletCoin = pck.nCoin;
	}

	public void ParserItemRullet(revPacket packet)
	{
		revPck_ItemRullet pck = new revPck_ItemRullet();
		packet.makeClass(pck);

		UIManager.Inst.ngRoulette.SetResult(pck.byResult);
	}

	public void ParserItemBuyRulletCoin(revPacket packet)
	{
		revPck_ItemBuyRulletCoin pck = new revPck_ItemBuyRulletCoin();
		packet.makeClass(pck);

		UIManager.Inst.ngShop.ShopBuyEnd();
		// Only a failure shows a message; success ends the purchase silently.
		if (pck.bySuccess == 0)
			NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1075), NGMessageBox.eMessageBoxType.okey);
	}
}
