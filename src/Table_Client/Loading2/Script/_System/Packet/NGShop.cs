/*
 * Runs the shop window: opening and closing it, routing the Escape key, tracking whether a
 * purchase is waiting for the server, and handling purchase results. A caller marks a purchase
 * with ShopBuyStart, and ParserStoreTranBuy or ParserStoreTranBuyRandomBox clears the mark when
 * the result arrives. On success the result handlers may offer to equip the bought item.
 * EquipImmediately checks the item's requirements through CheckEquip, then sends a move packet
 * built from the shared buyItemID and buyItemSlot. A static list of event items is kept separately
 * and searched by item ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NGShop : MonoBehaviour
{
    public enum eShopTab
    {
		Dress,
		Furniture,
		Consumption,
		Gold,
		Tiara,
		Ruby,
		Cook,
		NormalQuest,
        Event,
		Gift,
        GiftTiara,
        GiftRuby,
		Custom,
        LimitedEvent
    };

    public enum eGroupType
    {
        Normal,
        Event,
        Gift,    
    }

    public static byte[] limitEventItem = new byte[10];
    public static List<EventItem> listEventItem = new List<EventItem>();

    /// <summary>
    /// Scans listEventItem in order and wraps the first entry whose dwItemID matches in a new
    /// EventItemData. Returns null when nothing matches or the list is empty.
    /// </summary>
    public static EventItemData GetEventItemData(int dwItemID)
    {
        EventItem pEventItem;

        foreach (EventItem iter in listEventItem)
        {
            pEventItem = iter;
            if (pEventItem.dwItemID == dwItemID)
            {
                EventItemData data = new EventItemData();
                data.SetEvent(pEventItem);
                return data;
            }
        }

        return null;
    }

    public PanelShop panelShop;
    public PanelShopItem panelDress;
    public PanelShopItem panelFurniture;
    public PanelShopItem panelConsumption;
    public PanelShopItem panelGold;
    public PanelShopItem panelTiara;
    public PanelShopItem panelRuby;
    
    public PanelShopItem panelLimitedEvent;

    public PanelItemInfo panelItemInfo;
    public PanelItemInfo panelItemInfoCompare;

    /// <summary>
    /// buyItemSlot -1 together with buyItemID 0 means no purchase is waiting to be equipped.
    /// EquipImmediately restores both values after the user confirms.
    /// </summary>
    public short buyItemSlot = -1;
    public uint buyItemID = 0;
    
    /// <summary>
    /// Invoked by Show(false) and then set to null, so each assignment fires at most once.
    /// </summary>
    public Action callbackShopClose;
    public Action<int> callbackStoreItemBuyUse;

    /// <summary>
    /// Set by ShopBuyStart. Cleared by ShopBuyEnd, which both result parsers call before doing
    /// anything else.
    /// </summary>
    bool bShopBuying = false;

    // Use this for initialization
    public void Start()
    {

    }

    /// <summary>
    /// Returns the busy flag so the caller can abort a second purchase. When busy it also opens a
    /// message box, whose OK handler does nothing.
    /// </summary>
    public bool CheckShopBuying()
    {
        if (bShopBuying)
        {
            UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), StringDefine.Get(34005), NGMessageBox.eMessageBoxType.okey, (param) =>
            {
                if (param == NGMessageBox.eMessageBoxType.okey)
                {
                }
            });
        }

        return bShopBuying;
    }
    public void ShopBuyStart()
    {
        bShopBuying = true;
    }
    public void ShopBuyEnd()
    {
        bShopBuying = false;
    }

    /// <summary>
    /// Each press closes only the innermost visible layer, in this order: special purchase, item
    /// info, number box, shop popup, and finally the shop itself. The nested branches repeat the
    /// same fallback chain for each combination of missing components, because a Unity object
    /// reference tests false when it is missing.
    /// </summary>
    public void EscClose()
    {
        if (UIManager.Inst.ngSpecialPurchase)
        {
            if (UIManager.Inst.ngSpecialPurchase.gameObject.activeSelf)
            {
                UIManager.Inst.ngSpecialPurchase.Show(false);                
            }
            else  if (panelItemInfo )
            {
                if (panelItemInfo.gameObject.activeSelf)
                {
                    // Closing item info goes through its own close button handler instead of
                    // deactivating the object, so that panel runs its own close logic.
                    panelItemInfo.listenerClose.onClick(null);
                }
                else if (panelItemInfo.numberBox)
                {
                    if (panelItemInfo.numberBox.gameObject.activeSelf)
                    {
                        panelItemInfo.numberBox.OnClickCancel(null);
                    }
                    else if (UIManager.Inst.ngShopPopup)
                    {
                        if (UIManager.Inst.ngShopPopup.gameObject.activeSelf)
                        {
                            UIManager.Inst.ngShopPopup.gameObject.SetActive(false);
                        }
                        else
                        {
                            Show(false);
                        }
                    }
                    else
                    {
                        Show(false);
                    }
                }
                else if (UIManager.Inst.ngShopPopup)
                {
                    if (UIManager.Inst.ngShopPopup.gameObject.activeSelf)
                    {
                        UIManager.Inst.ngShopPopup.gameObject.SetActive(false);
                    }
                    else
                    {
                        Show(false);
                    }
                }
                else
                {
                    Show(false);
                }
            }
            else if (panelItemInfo.numberBox)
            {
                if (panelItemInfo.numberBox.gameObject.activeSelf)
                {
                    panelItemInfo.numberBox.OnClickCancel(null);                  
                }
                else if (UIManager.Inst.ngShopPopup)
                {
                    if (UIManager.Inst.ngShopPopup.gameObject.activeSelf)
                    {
                        UIManager.Inst.ngShopPopup.gameObject.SetActive(false);
                    }
                    else
                    {
                        Show(false);
                    }
                }
                else
                {
                    Show(false);
                }
            }
            else if (UIManager.Inst.ngShopPopup)
            {
                if (UIManager.Inst.ngShopPopup.gameObject.activeSelf)
                {
                    UIManager.Inst.ngShopPopup.gameObject.SetActive(false);
                }
                else
                {
                    Show(false);
                }
            }
            else
            {
                Show(false);
            }
        }
        else if (panelItemInfo)
        {
            if (panelItemInfo.gameObject.activeSelf)
            {
                panelItemInfo.listenerClose.onClick(null);
            }
            else if (panelItemInfo.numberBox)
            {
                if (panelItemInfo.numberBox.gameObject.activeSelf)
                {
                    panelItemInfo.numberBox.OnClickCancel(null);
                }
                else if (UIManager.Inst.ngShopPopup)
                {
                    if (UIManager.Inst.ngShopPopup.gameObject.activeSelf)
                    {
                        UIManager.Inst.ngShopPopup.gameObject.SetActive(false);
                    }
                    else
                    {
                        Show(false);
                    }
                }
                else
                {
                    Show(false);
                }
            }
            else if (UIManager.Inst.ngShopPopup)
            {
                if (UIManager.Inst.ngShopPopup.gameObject.activeSelf)
                {
                    UIManager.Inst.ngShopPopup.gameObject.SetActive(false);
                }
                else
                {
                    Show(false);
                }
            }
            else
            {
                Show(false);
            }
        }
        else if (panelItemInfo.numberBox)
        {
            if (panelItemInfo.numberBox.gameObject.activeSelf)
            {
                panelItemInfo.numberBox.OnClickCancel(null);
            }
            else if (UIManager.Inst.ngShopPopup)
            {
                if (UIManager.Inst.ngShopPopup.gameObject.activeSelf)
                {
                    UIManager.Inst.ngShopPopup.gameObject.SetActive(false);
                }
                else
                {
                    Show(false);
                }
            }
            else
            {
                Show(false);
            }
        }
        else if (UIManager.Inst.ngShopPopup)
        {
            if (UIManager.Inst.ngShopPopup.gameObject.activeSelf)
            {
                UIManager.Inst.ngShopPopup.gameObject.SetActive(false);
            }
            else
            {
                Show(false);
            }
        }
        else
        {
            Show(false);
        }
    }

    /// <summary>
    /// Activates the object before UpdateInfo so the refresh runs on an active panel. Registers or
    /// unregisters this window's Escape handler together with its visibility.
    /// </summary>
    public void Show(bool bActive)
    {
        gameObject.SetActive(bActive);
        if (bActive)
            UpdateInfo();

        UIManager.Inst.ShowUI(UIManager.NGType.Shop, bActive);
        UIManager.Inst.SetEscClose(UIManager.NGType.Shop, bActive, EscClose);


        if (bActive)
        {
            Managers.Packet.SendFirstPayIndex();
        }
        else
        {
            // The event-tab flag is reset on close only when the event tab is the tab currently
            // showing.
            if (panelShop.IsOpenEventTab)
            {
                if (panelShop.GetCurOpenTab() == eShopTab.Event)
                    panelShop.IsOpenEventTab = false;
            }

            if (callbackShopClose != null)
            {
                callbackShopClose();
                callbackShopClose = null;
            }
        }

    }

    /// <summary>
    /// Sets the tab before UpdateInfo so the refresh draws the requested tab. Unlike Show(true),
    /// this also calls OpenPurchase on the special purchase window, and it does so without a null
    /// check.
    /// </summary>
    public void Show(NGShop.eShopTab tab)
    {
        gameObject.SetActive(true);

        panelShop.SetTab(tab);
        UpdateInfo();

        UIManager.Inst.ngSpecialPurchase.OpenPurchase();

        UIManager.Inst.ShowUI(UIManager.NGType.Shop, true);
        UIManager.Inst.SetEscClose(UIManager.NGType.Shop, true, EscClose);

        Managers.Packet.SendFirstPayIndex();
    }

    /// <summary>
    /// Only GiftRuby and GiftTiara count; the plain Gift tab returns false. An inactive shop always
    /// returns false.
    /// </summary>
    public bool IsOpenGiftTab()
    {
        if (!gameObject.activeSelf)
            return false;

        if (panelShop.GetCurOpenTab() == eShopTab.GiftRuby || panelShop.GetCurOpenTab() == eShopTab.GiftTiara)
            return true;
        else
            return false;
    }

    public void UpdateInfo()
    {
        panelShop.UpdateInfo();
    }

    /// <summary>
    /// Clears the busy flag first, so even the early return for tutorial or event mode leaves the
    /// shop able to buy again. A result of 0 shows the failure message. A result other than 0 uses
    /// buyItemID, which must already be set.
    /// </summary>
    public void ParserStoreTranBuy(byte byResult)
    {
        ShopBuyEnd();
        if (QuestManager.Instans.IsTutorial || Managers.eventMgr.IsEventMode())
            return;

        if (byResult == 0)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1075), NGMessageBox.eMessageBoxType.okey, null);
        }
        else
        {
            KakaoManager.Instance.ADBrixGameItemBuying((int)buyItemID);

            GameTableStruct.ITEM_TABLE pItem = null;
            Managers.table.m_tbl_Item.TryGetValue((int)buyItemID, out pItem);
            // The equip prompt appears only outside a friend's room, for a known item whose
            // byItemType is below 31. Any other case gets a plain confirmation with no callback.
            if (!Managers.FriendRoomData.bIsFrienRoom && buyItemID != 0 && pItem != null && pItem.byItemType < 31)
            {
                NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1076), NGMessageBox.eMessageBoxType.okeycancel, EquipImmediately);
            }
            else
            {
                NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1077), NGMessageBox.eMessageBoxType.okey, null);
            }
        }
    }
    /// <summary>
    /// On success this only stores the item ID and slot; no prompt is shown here. RandomBoxBuy
    /// later opens the equip prompt that reads these values.
    /// </summary>
    public void ParserStoreTranBuyRandomBox(byte byResult, int nItemID, int nSlot)
    {
        ShopBuyEnd();
        if (byResult == 0)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1075), NGMessageBox.eMessageBoxType.okey, null);
        }
        else
        {
            buyItemID = (uint)nItemID;
            buyItemSlot = (short)nSlot;
        }
    }

    public void RandomBoxBuy()
    {
        NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1076), NGMessageBox.eMessageBoxType.okeycancel, EquipImmediately);
    }

    /// <summary>
    /// Acts only on OK. On cancel, buyItemID and buyItemSlot keep their values. On OK, both are
    /// reset even when CheckEquip rejects the item.
    /// </summary>
    void EquipImmediately(NGMessageBox.eMessageBoxType type)
    {
        if (type == NGMessageBox.eMessageBoxType.okey)
        {
            if (buyItemID > 0)
            {
                if (CheckEquip((int)buyItemID))
                {
                    short nEquip = TableHelper.GetItemType((int)buyItemID);
                    // Example: an item type of 12 gives 20, and an item type of 40 gives 106. The
                    // threshold of 31 matches the one in ParserStoreTranBuy.
                    byte byType = (byte)(nEquip < 31 ? 20 : 106);
                    if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(nEquip))     //벗을아이템이 있을경우에
                    {
                        // When the equip slot for this item type is occupied, the current item's
                        // dwItemID is sent as the last argument; otherwise 0 is sent.
                        int nOldSlotID = EntityMgr.Instance.playerInventory.EquipItemList[nEquip].dwItemID;

                        Managers.Packet.SendItemPckMove(0, buyItemSlot, (int)buyItemID, byType, nEquip, nOldSlotID);
                    }
                    else                                                    //벗을 아이템이 없을경우에
                    {
                        Managers.Packet.SendItemPckMove(0, buyItemSlot, (int)buyItemID, byType, nEquip, 0);
                    }
                    if (UIManager.Inst.ngChangingAppearance.ChangeWnd.activeSelf)
                        UIManager.Inst.ngChangingAppearance.ChangeWnd.GetComponent<CAWindow>().RefreshRateIcon((int)buyItemID);
                }
            }
            buyItemID = 0;
            buyItemSlot = -1;
        }
    }

    /// <summary>
    /// 0 means no message is pending. CheckEquip sets this value, and CheckMessage shows the
    /// message and then resets it to 0.
    /// </summary>
    int nStringIndex = 0;
    void CheckMessage()
    {
        NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(nStringIndex), NGMessageBox.eMessageBoxType.okey, null);
        nStringIndex = 0;
    }

    /// <summary>
    /// Checks age, then body, then family rank, and stops at the first failure. Example: child age
    /// 5 with bReqAge 7 sets nStringIndex 1048, schedules CheckMessage after 0.2 s, and returns
    /// false. A body failure (bReqBody 30 against an ability value of 40) opens the shop popup at
    /// once and returns false without a message. An item ID missing from the table logs an error
    /// and returns false.
    /// </summary>
    bool CheckEquip(int itemID)
    {
        GameTableStruct.ITEM_TABLE pItem = null;
        if (Managers.table.m_tbl_Item.TryGetValue(itemID, out pItem))
        {
			if (Managers.FamilyData.child.age < pItem.bReqAge)
			{
				nStringIndex = 1048;
			}
			else
			{
				if (pItem.bReqBody != 0 && pItem.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility(77))
				{
                    if (UIManager.Inst.ngShopPopup)
                        UIManager.Inst.ngShopPopup.Show(true, true);

                    return false;
				}
				else if (Managers.FamilyData.FamilyRank < pItem.bFamilyIndex)
				{
					nStringIndex = 4535;
				}
			}
            // The message is shown through Invoke, with a 0.2 s delay, rather than directly.
            if(nStringIndex > 0)
            {
                Invoke("CheckMessage", 0.2f);
                return false;
            }
            return true;
        }
        Managers.DebugLogError("Table is not contains itemID : " + itemID);
        return false;
    }
}
