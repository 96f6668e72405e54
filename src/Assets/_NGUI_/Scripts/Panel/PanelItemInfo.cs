/*
 * Shows one item-table row in a shop detail panel and runs the purchase that its Buy button
 * starts. SetItemInfo first calls ClearInfo. It then fills the name, requirement, price and event
 * labels, and calls ShowOption to stack the option and description labels downward. It also stores
 * the row in _tblItem, which every later handler reads. OnClickBuy branches on the open shop tab,
 * the row's byItemType and its bCostType to confirm, check currency and inventory space, and send
 * store packets through Managers.Packet, often from the numberBox quantity callback. Real-money
 * rows go through BuyItemPay, which maps the row to a pay-table key and then either starts a store
 * plugin purchase or sends purchase data directly through TestPurchaseSucceededEvent.
 */
using System;
using System.Collections.Generic;
using GameTableStruct;
using UnityEngine;

public class PanelItemInfo : MonoBehaviour
{
    #region admin
    /// <summary>
    /// ItemInfo is the full purchase view. Compare shows the sell price instead, and skips the
    /// Awake texts, the recentering in ClearInfo and the random box controls in ShowOption.
    /// </summary>
    public enum eItemInfoType
    {
        ItemInfo,
        Compare
    }

    /// <summary>
    /// Read by Awake, ClearInfo, SetItemInfo and ShowOption to choose between the two views.
    /// </summary>
    public eItemInfoType infoType;

    #endregion Init/Load/Save

    #region Integrated.

    /// <summary>
    /// The row currently shown, set only through SetItemInfo(ITEM_TABLE). The numberBox and message
    /// box lambdas read this field when they run, not when they were created, so a later
    /// SetItemInfo changes what a pending callback buys.
    /// </summary>
    private GameTableStruct.ITEM_TABLE _tblItem = null;
    /// <summary>
    /// Set only by SetItemInfo(EquipItem) and not cleared elsewhere, so SetItemInfo(ITEM_TABLE)
    /// keeps showing the additional options of the last EquipItem passed in.
    /// </summary>
    private EquipItem equipItem = null;

    /// <summary>
    /// Yields 0 while no row is set, so it can be read before SetItemInfo.
    /// </summary>
    public int ItemType
    {
        get
        {
            return _tblItem != null ? _tblItem.byItemType : 0;
        }
    }
    #endregion

    #region EXPOSED_PUBLIC_MEMBERS

    public UILabel labelNeme;
    public UILabel labelAge;
    public UILabel labelDiscount;	// discount price.
    public UILabel labelPrice;
    public UILabel labelBaseOption1;
    public UILabel labelBaseOption2;
    public UILabel labelBaseOption3;
    public UILabel labelBaseOption4;
    public UILabel labelAddOption1;
    public UILabel labelAddOption2;
    public UILabel labelAddOption3;
    public UILabel labelAddOption4;
    public UILabel labelInfo;
    public UISprite sprGrade;
    public UISprite sprBuyType;
    public UISprite sprImage;
    /// <summary>
    /// Both listeners are dereferenced in Awake without a null check, so each must be assigned
    /// before the component wakes.
    /// </summary>
    public UIEventListener listenerClose = null;
    public UIEventListener listenerBuy = null;

    public GameObject goRandomBoxType;
    /// <summary>
    /// Replayed from its start when a random box purchase is attempted with no toggle checked.
    /// </summary>
    public TweenColor tcRandomBox;
    public UILabel labelRandomBox;
    public UILabel labelEventInfo;
    public UILabel labelBuyText;

    /// <summary>
    /// When unassigned, the gold and ruby purchase paths send no buy packet but still close the
    /// panel.
    /// </summary>
    public NumberBox numberBox;
    /// <summary>
    /// A checked toggle at index i becomes selection byte i + 1 in the random box packet and picks
    /// string 20070 + i in OnChangeRandomBox. Every entry is read without a null check.
    /// </summary>
    public UIToggle[] toggleRandomBoxType = new UIToggle[6];

    /// <summary>
    /// goEvent is shown or hidden by SetItemInfo and read back by OnClickBuy to decide whether
    /// event limits apply. goSale is only toggled. The event block in SetItemInfo runs only when
    /// both are assigned.
    /// </summary>
    public GameObject goEvent;
    public GameObject goSale;

    #endregion	// EXPOSED_PUBLIC_MEMBERS

    #region EXPOSED_PROTECTED_MEMBERS
    #endregion	// EXPOSED_PROTECTED_MEMBERS

    #region METHODS

    /// <summary>
    /// Assigns both button handlers, replacing any onClick delegate already set. In ItemInfo mode
    /// it also fills the fixed random box and buy-button texts, skipping any label that is
    /// unassigned.
    /// </summary>
    void Awake()
    {
        listenerClose.onClick = OnClickClose;
        listenerBuy.onClick = OnClickBuy;

        if (infoType == eItemInfoType.ItemInfo)
        {
            if (labelRandomBox) labelRandomBox.text = StringDefine.Get(20069); // 세트상자에서 랜덤으로 아이템 1개가 나오며 사용할 재화에 따라 선택한 옵션에 해당하는 아이템이 나옵니다.
            if (labelBuyText) labelBuyText.text = StringDefine.Get(284); // 구입
        }
    }

    /// <summary>
    /// Hides this panel and the shop's compare panel together; the buy paths repeat the same pair
    /// of calls when they finish.
    /// </summary>
    public void OnClickClose(GameObject go)
    {
        this.gameObject.SetActive(false);
        UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gift tabs send the row to the user held in FamilyData's present fields. Every other tab runs
    /// the normal purchase, which applies event limits first, then byItemType rules, then the
    /// bCostType switch.
    /// </summary>
    void OnClickBuy(GameObject go)
    {
        #region Shop Buy limit
        // Returns at once while CheckShopBuying reports true; the present path calls ShopBuyStart
        // just before sending its packet.
        if (UIManager.Inst.ngShop.CheckShopBuying() == true)
            return;
        #endregion Shop Buy limit

        if (UIManager.Inst.ngShop.panelShop.GetCurOpenTab() == NGShop.eShopTab.GiftRuby ||
            UIManager.Inst.ngShop.panelShop.GetCurOpenTab() == NGShop.eShopTab.GiftTiara)
        {
            #region Send Present
            // A byItemType 52 gift is paid through BuyItemPay with bPresentPay true, reached only
            // after the user confirms through PayPresent.
            if (this._tblItem.byItemType == 52)
            {
                UIManager.Inst.ngMessageBox.Open(StringDefine.Get(15008), string.Format(StringDefine.Get(15019), Managers.FamilyData.szPresentUserName), NGMessageBox.eMessageBoxType.okeycancel, PayPresent);
            }
            else
            {
                // Other gifts need strictly more ruby than dwBuyPrice; when ruby equals the price,
                // the not-enough message is shown instead.
                if (Managers.FamilyData.ruby > _tblItem.dwBuyPrice)
                {
                    UIManager.Inst.ngMessageBox.Open(StringDefine.Get(15008), string.Format(StringDefine.Get(15039), Managers.FamilyData.szPresentUserName), NGMessageBox.eMessageBoxType.okeycancel, (NGMessageBox.eMessageBoxType param) =>
                    {
                        if (param == NGMessageBox.eMessageBoxType.okey)
                        {
                            // ShopBuyStart runs before the packet. The panels close only on OK;
                            // cancel leaves them open.
                            UIManager.Inst.ngShop.ShopBuyStart();
                            Managers.Packet.sendStoreTranPresent(Managers.FamilyData.szPresentAccount, _tblItem.bTapType, (int)_tblItem.dwID);
                            this.gameObject.SetActive(false);
                            UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive(false);
                        }
                    });
                }
                else
                {
                    UIManager.Inst.ngMessageBox.Open(StringDefine.Get(15008), StringDefine.Get(15020), NGMessageBox.eMessageBoxType.okey, null);
                }
            }
            #endregion Send Present
        }
        else
        {
            #region Buy Item
            #region [event product check]
            // Uses goEvent's active state as the last SetItemInfo left it. When goEvent is hidden
            // or unassigned, the date and stock checks are skipped entirely.
            if (goEvent != null)
            {
                if (goEvent.activeSelf == true)
                {
                    EventItemData iEventItemData = NGShop.GetEventItemData((int)this._tblItem.dwID);

                    if (iEventItemData != null && iEventItemData.eventType != StoreEventType.None)
                    {
                        // Either an expired event period or no remaining stock stops the purchase
                        // with a message, before any byItemType rule runs.
                        if (iEventItemData.IsEventDate() == false || iEventItemData.IsRemains() == false)
                        {
                            UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), StringDefine.Get(21008), NGMessageBox.eMessageBoxType.okey, null);
                            return;
                        }
                    }
                }
            }
            #endregion [event product check]

            #region [event check]
            // A byItemType 52 row bought for oneself goes straight to BuyItemPay(false) with no
            // confirmation. Both panels close whether or not a purchase was actually started.
            if (this._tblItem.byItemType == 52)
            {
                BuyItemPay(false);
                this.gameObject.SetActive(false);
                UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive(false);
                return;
            }
            else if (this._tblItem.byItemType == 53)
            {
                // Stops when ActingPower is already at or above MaxActingPower. The ruby case
                // below applies a second, fixed cap of 999.
                if (NGStatus.ActingPower >= NGStatus.MaxActingPower)
                {
                    UIManager.Inst.ngMessageBox.Open(StringDefine.Get(15008), string.Format(StringDefine.Get(415), NGStatus.MaxActingPower), NGMessageBox.eMessageBoxType.okey, null);
                    return;
                }
            }
            else if (this._tblItem.byItemType == 83 || this._tblItem.byItemType == 87)
            {
                // Rows of type 83 and 87 need one free slot. With 0 free slots the message is
                // formatted with 1 - 0 = 1, the number of slots still missing. Choosing OK opens
                // the shop popup.
                if (EntityMgr.Instance.playerInventory.GetEmptySlotCount() < 1)
                {
                    string str = string.Format(StringDefine.Get(1119), 1 - EntityMgr.Instance.playerInventory.GetEmptySlotCount());
                    UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), str, NGMessageBox.eMessageBoxType.okey, (NGMessageBox.eMessageBoxType param) =>
                        {
                            if (param == NGMessageBox.eMessageBoxType.okey)
                            {
                                UIManager.Inst.LoadShopPopup(true);
                            }
                        });
                    return;
                }

                // Only the first checked toggle counts, and the loop returns after handling it. No
                // random box branch closes the panel, except OK on the not-enough-ruby prompt.
                for (byte i = 0; i < toggleRandomBoxType.Length; i++)
                {
                    UIToggle toggle = toggleRandomBoxType[i];
                    if (toggle.value == true)
                    {
                        // bCostType 1 sends selection 0 whichever toggle is checked. Other cost
                        // types send i + 1, so the third toggle (i = 2) sends 3.
                        if (_tblItem.bCostType == 1)
                        {
                            #region 골드 - 무료 선택시에는 선택값을 0으로 넣는다.
                            Managers.Packet.sendStoreTranBuyRandomBox((int)_tblItem.dwID, _tblItem.bCostType, 0);
                            #endregion 골드 - 무료
                        }
                        else if (_tblItem.bCostType == 2)
                        {
                            // Ruby is checked only for bCostType 2. When ruby is short nothing is
                            // sent, and OK hides this panel and opens the Ruby tab.
                            if (Managers.FamilyData.ruby < _tblItem.dwBuyPrice)
                            {
                                NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(3027), NGMessageBox.eMessageBoxType.okey, (NGMessageBox.eMessageBoxType param) =>
                                {
                                    if (param == NGMessageBox.eMessageBoxType.okey)
                                    {
                                        this.gameObject.SetActive(false);
                                        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
                                    }
                                });
                            }
                            else
                            {
                                Managers.Packet.sendStoreTranBuyRandomBox((int)_tblItem.dwID, _tblItem.bCostType, (byte)(i + 1));
                            }
                        }
                        else
                        {
                            Managers.Packet.sendStoreTranBuyRandomBox((int)_tblItem.dwID, _tblItem.bCostType, (byte)(i + 1));
                        }
                        return;
                    }
                }

                // No toggle is checked: restart the color tween and send nothing.
                if (tcRandomBox)
                {
                    tcRandomBox.ResetToBeginning();
                    tcRandomBox.PlayForward();
                }
                return;
            }
            #endregion [event check]

            // Case 1 compares gold with the discounted price, and case 2 compares ruby with the
            // full dwBuyPrice. Case 3 and default do nothing and leave the panel open.
            switch (this._tblItem.bCostType)
            {
                case 1:
                    float fDiscountPercent;
                    uint discountPrice = GetDiscountPrice(this._tblItem, out fDiscountPercent);
                    // Uses the same GetDiscountPrice result that SetItemInfo displays, so the
                    // check matches the shown price.
                    if (Managers.FamilyData.gold >= discountPrice)
                    //gold가 충분하면...
                    {
                        // A result of 0 or less means no room. Rows with bFamItem 1 only get an OK
                        // message; others are offered UIManager.Inst.AddInvenSlot on OK.
                        int nIDX = EntityMgr.Instance.playerInventory.GetEmptySlotCount(_tblItem);
                        if (nIDX <= 0)
                        {
                            if (this._tblItem.bFamItem == 1)
                            {
                                NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(91), NGMessageBox.eMessageBoxType.okey, null);
                            }
                            else
                            {
                                NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1067), NGMessageBox.eMessageBoxType.okeycancel, UIManager.Inst.AddInvenSlot);
                            }
                        }
                        else
                        {
                            // Send Action
                            if (numberBox)
                            {
                                // The quantity is picked in numberBox, and this callback runs
                                // later. It casts num to short for SendStoreBuy, records buyItemID
                                // and the free slot number on the shop, then calls
                                // callbackStoreItemBuyUse when it is set.
                                numberBox.SetBuyInfo(this._tblItem, (int num) =>
                                {
                                    Managers.Packet.SendStoreBuy(_tblItem.bTapType, (int)this._tblItem.dwID, (short)num);
                                    UIManager.Inst.ngShop.buyItemID = this._tblItem.dwID;
                                    UIManager.Inst.ngShop.buyItemSlot = EntityMgr.Instance.playerInventory.GetEmptySlotNum();

                                    if (UIManager.Inst.ngShop.callbackStoreItemBuyUse != null)
                                    {
                                        UIManager.Inst.ngShop.callbackStoreItemBuyUse((int)this._tblItem.dwID);
                                    }
                                });
                            }
                        }
                    }
                    else
                    {
                        // Short on gold: a row listed under store tab 11 is bought at once as tab
                        // 11 with quantity 1. Otherwise, OK on the prompt opens the Gold tab
                        // through GotoShopGold.
                        if (TableHelper.IsStoreTabType((int)_tblItem.dwID, 11))
                        {
                            Managers.Packet.SendStoreBuy(11, (int)this._tblItem.dwID, 1);
                        }
                        else
                        {
                            NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1071), NGMessageBox.eMessageBoxType.okeycancel, GotoShopGold);
                        }
                    }
                    // Reached by every gold branch, so the panel closes even while the numberBox
                    // or a prompt is still open.
                    this.gameObject.SetActive(false);
                    UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive(false);
                    break;

                case 2:
                    if (Managers.FamilyData.ruby >= this._tblItem.dwBuyPrice)
                    {
                        // For byItemType 53 the supply count is looked up again by dwID. For
                        // example, acting power 995 plus a supply of 10 gives 1005, which is above
                        // 999, so the purchase stops with the panel open. If the lookup fails, no
                        // cap is applied.
                        if (this._tblItem.byItemType == 53)
                        {
                            ITEM_TABLE tblItem = null;
                            if (Managers.table.m_tbl_Item.TryGetValue((int)this._tblItem.dwID, out tblItem))
                            {
                                if (Managers.FamilyData.child.actingPower + tblItem.dwSupplyCount > 999)
                                {
                                    NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1070), NGMessageBox.eMessageBoxType.okey, null);
                                    return;
                                }
                            }
                        }
                        else if (this._tblItem.byItemType != 51)
                        {
                            // byItemType 51 skips this slot check. Every type other than 51 and 53
                            // needs a free slot, and returns with the panel open when there is
                            // none.
                            int nIDX2 = EntityMgr.Instance.playerInventory.GetEmptySlotCount(_tblItem);
                            if (nIDX2 <= 0)
                            {
                                if (this._tblItem.bFamItem == 1)
                                {
                                    NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(91), NGMessageBox.eMessageBoxType.okey, null);
                                }
                                else
                                {
                                    NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1067), NGMessageBox.eMessageBoxType.okeycancel, UIManager.Inst.AddInvenSlot);
                                }
                                return;
                            }
                        }

                        // Send Action
                        if (numberBox)
                        {
                            numberBox.SetBuyInfo(this._tblItem, (int num) =>
                            {
                                Managers.Packet.SendStoreBuy(_tblItem.bTapType, (int)this._tblItem.dwID, (short)num);
                                UIManager.Inst.ngShop.buyItemID = this._tblItem.dwID;
                                UIManager.Inst.ngShop.buyItemSlot = EntityMgr.Instance.playerInventory.GetEmptySlotNum();

                                // Rows on store tabs 7, 8 and 9 return before
                                // callbackStoreItemBuyUse. For them only the packet and the
                                // recorded ID and slot remain.
                                if (_tblItem.bTapType == 8 || _tblItem.bTapType == 9 || _tblItem.bTapType == 7)
                                {
                                    return;
                                }

                                if (UIManager.Inst.ngShop.callbackStoreItemBuyUse != null)
                                {
                                    UIManager.Inst.ngShop.callbackStoreItemBuyUse((int)this._tblItem.dwID);
                                }
                            });
                        }
                    }
                    else
                    {
                        // Short on ruby: nothing is sent, and OK opens the Ruby tab.
                        NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(3027), NGMessageBox.eMessageBoxType.okey, (NGMessageBox.eMessageBoxType param) =>
                        {
                            if (param == NGMessageBox.eMessageBoxType.okey)
                            {
                                UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
                            }
                        });
                    }
                    // Closes both panels after every case 2 branch that did not return early.
                    this.gameObject.SetActive(false);
                    UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive(false);
                    break;
                case 3:
                    break;
                default:
                    break;
            }
            #endregion
        }
    }

    /// <summary>
    /// The row's position in the store tab 9 list, plus one, is the key used for both pay tables;
    /// for example, the third row in that list gives key 3. bPresentPay records whether the
    /// purchase is a gift. The outcome is not seen here.
    /// </summary>
    void BuyItemPay(bool bPresentPay)
    {
        // On Android, a set bIsDisableIAB flag shows a message and ends the method before any
        // state is written.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (KakaoManager.Instance.bIsDisableIAB)
            {
                UIManager.Inst.ngMessageBox.Open(string.Empty, StringDefine.Get(186), NGMessageBox.eMessageBoxType.okey, null);
                return;
            }
        }

        // Any other platform returns without doing anything.
        if (Application.platform == RuntimePlatform.Android ||
           Application.platform == RuntimePlatform.IPhonePlayer ||
           Application.platform == RuntimePlatform.WindowsEditor)
        {
            // for for index
            int nIndex = -1;
            // IndexOf on this list gives the position of the first row whose dwItemIndex equals
            // the item ID.
            List<STORE_TABLE> listBuyItem = new List<STORE_TABLE>();
            listBuyItem.AddRange(TableHelper.GetStoreTabType(9));
            foreach (STORE_TABLE item in listBuyItem)
            {
                if (item.dwItemIndex == this._tblItem.dwID)
                {
                    nIndex = listBuyItem.IndexOf(item);
                    break;
                }
            }

            // When the row is not in tab 9, FamilyData keeps its previous nBuyItemPay and
            // bPresentPay.
            if (nIndex < 0)
            {
                // There is not product.
                return;
            }

            // up.
            Managers.FamilyData.nBuyItemPay = nIndex + 1;
            // Both fields are written before any store call is made.
            Managers.FamilyData.bPresentPay = bPresentPay;

            // Only the two eStoreID values below are handled. Any other value leaves both fields
            // set and starts no purchase.
            if (SectManager.eStoreID == STORE_ID.eSI_AOS_Google)
            {
                PAY_AOS_TABLE iPayTable;
                if (Managers.table.m_tbl_Pay.TryGetValue((int)Managers.FamilyData.nBuyItemPay, out iPayTable))
                {
                    // In the Windows editor, or for a non-default eNationID, the store plugin is
                    // bypassed and TestPurchaseSucceededEvent sends purchase data through
                    // Managers.Packet using the table's product ID.
                    if (Application.platform == RuntimePlatform.WindowsEditor
                        || SectManager.eNationID != NATION_ID.eNI_Default)
                    {
                        TestPurchaseSucceededEvent(iPayTable.sProductID);
                    }
                    else
                    {
                        GoogleIAB.purchaseProduct(iPayTable.sProductID);
                    }
                }
            }
            else if (SectManager.eStoreID == STORE_ID.eSI_AOS_Naver)
            {
                PAY_NAVER_TABLE iPayNaverTable;
                // A missing pay row for the key ends the method silently, as in the other branch.
                if (Managers.table.m_tbl_PayNaver.TryGetValue((int)Managers.FamilyData.nBuyItemPay, out iPayNaverTable))
                {
                    if (Application.platform == RuntimePlatform.WindowsEditor
                        || SectManager.eNationID != NATION_ID.eNI_Default)
                    {
                        TestPurchaseSucceededEvent(iPayNaverTable.sProductID);
                    }
                    else
                    {
                        // The price is passed as an int, so any fractional part of dPayPriceKRW is
                        // dropped.
                        NIAPUnityPlugin.instance.requestPayment(iPayNaverTable.sProductID, (int)iPayNaverTable.dPayPriceKRW, "naverpayment");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the first pay row, in enumeration order, whose sProductID equals productId in the
    /// table for the active eStoreID, then sends a purchase-data packet carrying its wPayID. If
    /// nothing matches, or the store ID is neither handled value, nothing is sent.
    /// </summary>
    public static void TestPurchaseSucceededEvent(string productId)
    {
        bool isFind = false;
        int payId = 0;

        if (SectManager.eStoreID == STORE_ID.eSI_AOS_Google)
        {
            PAY_AOS_TABLE buyProduct = null;
            foreach (var iProduct in Managers.table.m_tbl_Pay.Values)
            {
                if (iProduct.sProductID == productId)
                {
                    buyProduct = iProduct;
                    payId = buyProduct.wPayID;
                    isFind = true;
                    break;
                }
            }
        }
        else if (SectManager.eStoreID == STORE_ID.eSI_AOS_Naver)
        {
            PAY_NAVER_TABLE buyProduct = null;
            foreach (var iProduct in Managers.table.m_tbl_PayNaver.Values)
            {
                if (iProduct.sProductID == productId)
                {
                    buyProduct = iProduct;
                    payId = buyProduct.wPayID;
                    isFind = true;
                    break;
                }
            }
        }

        if (isFind)
        {
            var pkt = new sendPck_PurchaseData();
            pkt.dwIndex = payId;
            // Lengths come from Managers.StrLength. This one is cast to byte, so a length above
            // 255 keeps only its low 8 bits.
            pkt.byProductIDLength = (byte)Managers.StrLength(productId);
            pkt.szProductID = productId;
            pkt.byActionType = 1;
            pkt.byDeviceType = 1;
            // The order ID is TOOL followed by the current tick count, so two calls get different
            // IDs unless they fall on the same tick.
            pkt.szOrderID = "TOOL" + System.DateTime.Now.Ticks.ToString();
            pkt.wOrderIDLength = (short)Managers.StrLength(pkt.szOrderID);
            // The time, key, JSON, signature, receipt and account fields are sent empty or zero.
            // Only the index, product ID, order ID and the two type bytes carry data.
            pkt.dwPurchaseTime = 0;
            pkt.wPublickeyLength = 0;
            pkt.szPublickey = string.Empty;
            pkt.wOriginalJsonLength = 0;
            pkt.szOriginalJson = string.Empty;
            pkt.wSignatureLength = 0;
            pkt.szSignature = string.Empty;
            pkt.wBase64EncodedReceiptLength = 0;
            pkt.szBase64EncodedReceipt = string.Empty;
            pkt.byAccountLength = 0;
            pkt.szAccount = string.Empty;
            Managers.Packet.SendPurchaseData(pkt, false);

            KakaoManager.Instance.ADBrixBuying(productId);
        }
    }

    /// <summary>
    /// Blanks the texts and moves base options 1 to 4, additional options 1 and 2, and labelInfo
    /// back to y 0, so ShowOption can lay them out from a known start. Additional options 3 and 4
    /// are null-checked and keep their position; ShowOption sets it from the label above whenever
    /// it fills them.
    /// </summary>
    void ClearInfo()
    {
        Vector3 iV3;
        this.labelNeme.text = null;
        this.labelAge.text = null;
        this.labelBaseOption1.text = null;
        this.labelBaseOption2.text = null;
        this.labelBaseOption3.text = null;
        this.labelBaseOption4.text = null;
        iV3 = this.labelBaseOption1.transform.localPosition;
        this.labelBaseOption1.transform.localPosition = new Vector3(iV3.x, 0f, iV3.z);
        iV3 = this.labelBaseOption2.transform.localPosition;
        this.labelBaseOption2.transform.localPosition = new Vector3(iV3.x, 0f, iV3.z);
        iV3 = this.labelBaseOption3.transform.localPosition;
        this.labelBaseOption3.transform.localPosition = new Vector3(iV3.x, 0f, iV3.z);
        iV3 = this.labelBaseOption4.transform.localPosition;
        this.labelBaseOption4.transform.localPosition = new Vector3(iV3.x, 0f, iV3.z);
        this.labelAddOption1.text = null;
        this.labelAddOption2.text = null;
        if (this.labelAddOption3 != null) this.labelAddOption3.text = null;
        if (this.labelAddOption4 != null) this.labelAddOption4.text = null;
        iV3 = this.labelAddOption1.transform.localPosition;
        this.labelAddOption1.transform.localPosition = new Vector3(iV3.x, 0f, iV3.z);
        iV3 = this.labelAddOption2.transform.localPosition;
        this.labelAddOption2.transform.localPosition = new Vector3(iV3.x, 0f, iV3.z);
        this.labelInfo.text = null;
        this.labelInfo.transform.localPosition = Vector3.zero;
        this.labelDiscount.text = null;
        this.labelPrice.text = null;
        this.sprGrade.spriteName = null;

        // In ItemInfo mode the whole panel returns to its parent's origin; a Compare panel keeps
        // its position.
        if (this.infoType == eItemInfoType.ItemInfo)
        {
            this.gameObject.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Stores the equipment instance for its additional options, then shows its table row. When
    /// dwItemID has no row, the panel is left unchanged, but equipItem has already been replaced.
    /// </summary>
    public void SetItemInfo(EquipItem item)
    {
        this.equipItem = item;

        ITEM_TABLE itemTable;
        if (Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out itemTable))
        {
            SetItemInfo(itemTable);
        }
    }

    /// <summary>
    /// A null row clears _tblItem and returns before ClearInfo, so the panel keeps its previous
    /// content and visibility. ClearInfo must run before ShowOption, because ShowOption moves some
    /// labels relative to their current position.
    /// </summary>
    public void SetItemInfo(ITEM_TABLE item)
    {
        this._tblItem = item;
        if (this._tblItem == null) return;

        ClearInfo();
        this.gameObject.SetActive(true);

        this.sprImage.spriteName = this._tblItem.dwIconNumber.ToString();

        // bItemRate 1 to 4 maps to grade sprites 00 to 03; any other rate leaves no grade sprite.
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
            default:
                this.sprGrade.spriteName = null;
                break;
        }

        this.labelNeme.text = this._tblItem.szName;

        string color = string.Empty;

        bool bIsFamTab = false;
        STORE_TABLE iStoreTable = null;
        // Takes the first store row for this item. Tab type 5 switches the requirement line from
        // age to family rank. The row is kept for the event-date check below.
        foreach (var storeItem in Managers.table.m_tbl_Store.Values)
        {
            if (storeItem.dwItemIndex == _tblItem.dwID)
            {
                iStoreTable = storeItem;
                if (storeItem.bItemTapType == 5)
                {
                    bIsFamTab = true;
                }
                break;
            }
        }

        if (bIsFamTab)
        {
            PMO_FAMILY_TABLE pmoFamilyTable = null;
            // The family text comes from string 4114 + bFamilyIndex (for example, index 2 gives
            // 4116), and only when that index exists in m_tbl_Family; otherwise labelAge stays
            // empty.
            if (Managers.table.m_tbl_Family.TryGetValue(this._tblItem.bFamilyIndex, out pmoFamilyTable))
            {
                color = (this._tblItem.bFamilyIndex > Managers.FamilyData.FamilyRank) ? "[FF5E5E]" : "[FFFFFF]";


                this.labelAge.text = StringDefine.Get(4114 + this._tblItem.bFamilyIndex);
            }
        }
        else
        {
            // Red (FF5E5E) marks an unmet requirement, here a bReqAge above the child's age; white
            // marks a met one.
            color = (this._tblItem.bReqAge > Managers.FamilyData.child.age) ? "[FF5E5E]" : "[FFFFFF]";

            this.labelAge.text = string.Format("[FFFFFF]{0}: {1}{2}{3}", StringDefine.Get(18), color, this._tblItem.bReqAge.ToString(), StringDefine.Get(1044));
        }

        // A nonzero bReqBody appends a second line with BodyName, red when bReqBody is below
        // ability 77 read as a byte.
        if (this._tblItem.bReqBody != 0)
        {
            if (this._tblItem.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility(77))
            {
                color = "[FF5E5E]";
            }
            else
            {
                color = "[FFFFFF]";
            }

            this.labelAge.text += string.Format("\n[FFFFFF]{0}: {1}{2}", StringDefine.Get(209), color, this._tblItem.BodyName());
        }

        ShowOption();

        // ItemInfo mode shows the buy price according to bCostType; Compare mode shows dwSellPrice
        // instead.
        if (infoType == eItemInfoType.ItemInfo)
        {
            switch (this._tblItem.bCostType)
            {
                case 1:
                    float fDiscountPercent;
                    // The gold price shown is the discounted one. For example, a percent of 10
                    // puts 10 in labelDiscount and shows 900 for a 1000 price.
                    uint discountPrice = GetDiscountPrice(this._tblItem, out fDiscountPercent);
                    this.labelDiscount.text = string.Format(StringDefine.Get(1053), fDiscountPercent.ToString());
                    this.labelPrice.text = StringDefine.Get(1055) + ": " + discountPrice.ToString() + StringDefine.Get(1054);

                    if (sprBuyType != null)
                    {
                        this.sprBuyType.spriteName = "MUI_shopicon01";
                        // Places the currency icon left of the price label: label x minus label
                        // width minus half the icon width, with z set to 0.
                        this.sprBuyType.transform.position = new Vector3(this.labelPrice.transform.position.x - this.labelPrice.width - this.sprBuyType.width * 0.5f, this.sprBuyType.transform.position.y, 0);
                    }
                    break;
                case 2:
                    this.labelPrice.text = StringDefine.Get(1055) + ": " + this._tblItem.dwBuyPrice.ToString() + StringDefine.Get(1066);

                    if (sprBuyType != null)
                    {
                        this.sprBuyType.spriteName = "MUI_shopicon02";
                        this.sprBuyType.transform.position = new Vector3(this.labelPrice.transform.position.x - this.labelPrice.width - this.sprBuyType.width * 0.5f, this.sprBuyType.transform.position.y, 0);
                    }
                    break;
                case 3:
                    // Cash rows take their whole text from TableHelper.GetCashPrice, with no
                    // prefix or unit.
                    this.labelPrice.text = this.labelPrice.text = TableHelper.GetCashPrice(this._tblItem.dwBuyPrice);
                    if (sprBuyType != null)
                    {
                        this.sprBuyType.spriteName = "MUI_shopicon03";
                        this.sprBuyType.transform.position = new Vector3(this.labelPrice.transform.position.x - this.labelPrice.width - this.sprBuyType.width * 0.5f, this.sprBuyType.transform.position.y, 0);
                    }
                    break;
                default:
                    this.labelPrice.text = null;
                    break;
            }
        }
        else
        {
            this.labelPrice.text = StringDefine.Get(1055) + ": " + this._tblItem.dwSellPrice.ToString() + StringDefine.Get(1054);
            if (sprBuyType != null)
            {
                this.sprBuyType.transform.position = new Vector3(this.labelPrice.transform.position.x - this.labelPrice.width - this.sprBuyType.width * 0.5f, this.sprBuyType.transform.position.y, 0);
            }
        }

        #region [event product check]
        // Both markers start hidden, and each later step can override the one before it.
        if (goEvent != null)
        {
            if (goSale != null)
            {
                goEvent.SetActive(false);
                goSale.SetActive(false);

                // An item on the sale list shows both markers.
                if (SpecialPurchase.listSale.IndexOf((int)item.dwID) != -1)
                {
                    goEvent.SetActive(true);
                    goSale.SetActive(true);
                }

                if (iStoreTable != null)
                {
                    // A store row with a nonzero year shows goEvent until the midnight that ends
                    // its date, and hides it afterward, even for a sale-list item. goSale is not
                    // touched here.
                    if (iStoreTable.wYear != 0)
                    {
                        DateTime dt = new DateTime(iStoreTable.wYear, iStoreTable.byMonth, iStoreTable.byDay);
                        if (dt.AddDays(1) > DateTime.Now)
                        {
                            goEvent.SetActive(true);
                        }
                        else
                        {
                            goEvent.SetActive(false);
                        }
                    }
                }

                EventItemData iEventItemData = NGShop.GetEventItemData((int)this._tblItem.dwID);

                // Active event data shows goEvent last, and this is the state OnClickBuy reads.
                // The event text lists server and personal stock for Quantify and the end time for
                // Period; a row can have both.
                if (iEventItemData != null && iEventItemData.eventType != StoreEventType.None)
                {
                    goEvent.SetActive(true);

                    if (labelEventInfo)
                    {
                        labelEventInfo.text = "[FF0000]";

                        if (iEventItemData.IsEventType(StoreEventType.Quantify))
                        {
                            labelEventInfo.text += string.Format(StringDefine.Get(21009), iEventItemData.remainsSever) + "\n"; // 서버 					

                            labelEventInfo.text += string.Format(StringDefine.Get(21006), iEventItemData.remainsPrivate) + "\n"; // 개인							
                        }

                        if (iEventItemData.IsEventType(StoreEventType.Period))
                        {
                            labelEventInfo.text += string.Format(StringDefine.Get(21007), iEventItemData.dtEventEnd.ToString("yyyy.MM.dd HH:mm")) + "\n"; // 기간																																								
                        }
                    }

                    // The event text goes one label height below the random box text when that is
                    // visible, otherwise one label height below labelInfo.
                    if (this.labelRandomBox.gameObject.activeSelf == true)
                    {
                        this.labelEventInfo.transform.localPosition = this.labelRandomBox.transform.localPosition - new Vector3(0f, (float)this.labelRandomBox.height, 0f);
                    }
                    else if (labelInfo.gameObject.activeSelf == true)
                    {
                        this.labelEventInfo.transform.localPosition = this.labelInfo.transform.localPosition - new Vector3(0f, (float)this.labelInfo.height, 0f);
                    }
                }
                else
                {
                    if (labelEventInfo)
                    {
                        labelEventInfo.text = string.Empty;
                    }
                }
            }
        }
        #endregion [event product check]	
    }

    /// <summary>
    /// Two sums track how far the labels drop below labelBaseOption1's y: fItemInfoHeightAccumlator
    /// adds label heights, and fOptionHeightAccumlator adds a fixed 20 per counted row.
    /// </summary>
    void ShowOption()
    {
        string strSign = string.Empty;
        float fOptionHeightAccumlator = 0f;
        float fItemInfoHeightAccumlator = 0f;

        // These byItemType values show no option lines at all, so labelInfo sits at base option
        // 1's y.
        if (this._tblItem.byItemType == 66 ||
            this._tblItem.byItemType == 69 ||
            this._tblItem.byItemType == 74 ||
            this._tblItem.byItemType == 32 ||
            this._tblItem.byItemType == 83 ||
            this._tblItem.byItemType == 87 ||
            this._tblItem.byItemType == 78)
        {
        }
        else
        {
            // An option shows only when OptionName gives a non-empty name, and non-negative values
            // get a plus sign. Options 1 and 2 share the row at y 0, and 3 and 4 sit one option-1
            // height lower, so only options 1 and 3 add to the sums.
            if (this._tblItem.OptionName(this._tblItem.bBasicOptionType01) != string.Empty)
            {
                strSign = (this._tblItem.IBasicOptionValue01 < 0) ? string.Empty : "+";

                this.labelBaseOption1.text = string.Format("[FFFFFF]{0}{1}{2}", this._tblItem.OptionName(this._tblItem.bBasicOptionType01), strSign, GetBaseOptionString(this._tblItem.bBasicOptionType01, this._tblItem.IBasicOptionValue01));
                fItemInfoHeightAccumlator += this.labelBaseOption1.height;
                fOptionHeightAccumlator += 20f;
            }

            if (this._tblItem.OptionName(this._tblItem.bBasicOptionType02) != string.Empty)
            {
                strSign = (this._tblItem.IBasicOptionValue02 < 0) ? string.Empty : "+";

                this.labelBaseOption2.text = string.Format("[FFFFFF]{0}{1}{2}", this._tblItem.OptionName(this._tblItem.bBasicOptionType02), strSign, GetBaseOptionString(this._tblItem.bBasicOptionType02, this._tblItem.IBasicOptionValue02));
            }

            if (this._tblItem.OptionName(this._tblItem.bBasicOptionType03) != string.Empty)
            {
                strSign = (this._tblItem.IBasicOptionValue03 < 0) ? string.Empty : "+";
                this.labelBaseOption3.text = string.Format("[FFFFFF]{0}{1}{2}", this._tblItem.OptionName(this._tblItem.bBasicOptionType03), strSign, GetBaseOptionString(this._tblItem.bBasicOptionType03, this._tblItem.IBasicOptionValue03));
                fItemInfoHeightAccumlator += this.labelBaseOption3.height;

                Vector3 vInfoPos = this.labelBaseOption3.transform.localPosition;
                this.labelBaseOption3.transform.localPosition = new Vector3(vInfoPos.x, this.labelBaseOption1.transform.localPosition.y - this.labelBaseOption1.height, vInfoPos.z);
            }

            if (this._tblItem.OptionName(this._tblItem.bBasicOptionType04) != string.Empty)
            {
                strSign = (this._tblItem.IBasicOptionValue04 < 0) ? string.Empty : "+";
                this.labelBaseOption4.text = string.Format("[FFFFFF]{0}{1}{2}", this._tblItem.OptionName(this._tblItem.bBasicOptionType04), strSign, GetBaseOptionString(this._tblItem.bBasicOptionType04, this._tblItem.IBasicOptionValue04));

                Vector3 vInfoPos = this.labelBaseOption4.transform.localPosition;
                this.labelBaseOption4.transform.localPosition = new Vector3(vInfoPos.x, this.labelBaseOption2.transform.localPosition.y - this.labelBaseOption1.height, vInfoPos.z);
            }

            // Each additional option label is placed one height below the label before it, whether
            // or not that label was filled.
            if (this.equipItem != null)
            {
                if (this.equipItem.byAbilIndex1 != 0)
                {
                    strSign = (this.equipItem.sAblity1 < 0) ? string.Empty : "+";

                    this.labelAddOption1.text = string.Format("[10FFDB]{0}{1}{2}", this._tblItem.OptionName(this.equipItem.byAbilIndex1), strSign, this.equipItem.sAblity1);

                    Vector3 vInfoPos = this.labelAddOption1.transform.localPosition;
                    // Additional option 1 drops below all counted base rows. For example, with
                    // options 1 and 3 shown at height 20, the sums are 40 and 20, so it moves from
                    // y 0 to -60. The offset is taken from its own current y, which relies on
                    // ClearInfo having reset it.
                    this.labelAddOption1.transform.localPosition = new Vector3(vInfoPos.x, vInfoPos.y - fItemInfoHeightAccumlator - fOptionHeightAccumlator, vInfoPos.z);

                    fItemInfoHeightAccumlator += this.labelAddOption1.height;
                    fOptionHeightAccumlator += 20f;
                }

                if (this.equipItem.byAbilIndex2 != 0)
                {
                    strSign = (this.equipItem.sAblity2 < 0) ? string.Empty : "+";

                    this.labelAddOption2.text = string.Format("[10FFDB]{0}{1}{2}", this._tblItem.OptionName(this.equipItem.byAbilIndex2), strSign, this.equipItem.sAblity2);

                    Vector3 vInfoPos = this.labelAddOption1.transform.localPosition;
                    this.labelAddOption2.transform.localPosition = new Vector3(vInfoPos.x, vInfoPos.y - this.labelAddOption1.height, vInfoPos.z);

                    fItemInfoHeightAccumlator += this.labelAddOption2.height;
                }

                if (this.equipItem.byAbilIndex3 != 0)
                {
                    strSign = (this.equipItem.sAblity3 < 0) ? string.Empty : "+";

                    this.labelAddOption3.text = string.Format("[10FFDB]{0}{1}{2}", this._tblItem.OptionName(this.equipItem.byAbilIndex3), strSign, this.equipItem.sAblity3);

                    Vector3 vInfoPos = this.labelAddOption2.transform.localPosition;
                    this.labelAddOption3.transform.localPosition = new Vector3(vInfoPos.x, vInfoPos.y - this.labelAddOption2.height, vInfoPos.z);

                    fItemInfoHeightAccumlator += this.labelAddOption3.height;
                }

                if (this.equipItem.byAbilIndex4 != 0)
                {
                    strSign = (this.equipItem.sAblity4 < 0) ? string.Empty : "+";

                    this.labelAddOption4.text = string.Format("[10FFDB]{0}{1}{2}", this._tblItem.OptionName(this.equipItem.byAbilIndex4), strSign, this.equipItem.sAblity4);

                    Vector3 vInfoPos = this.labelAddOption3.transform.localPosition;
                    this.labelAddOption4.transform.localPosition = new Vector3(vInfoPos.x, vInfoPos.y - this.labelAddOption3.height, vInfoPos.z);

                    fItemInfoHeightAccumlator += this.labelAddOption4.height;
                }
            }
        }

        // labelInfo goes below everything counted so far. Its own height is then added so the
        // random box text can follow it.
        this.labelInfo.text = "[FFFFFF]" + this._tblItem.szInterpretation;
        Vector3 vInfoPos2 = this.labelInfo.transform.localPosition;
        this.labelInfo.transform.localPosition = new Vector3(vInfoPos2.x, this.labelBaseOption1.transform.localPosition.y - fItemInfoHeightAccumlator - fOptionHeightAccumlator, vInfoPos2.z);
        fItemInfoHeightAccumlator += this.labelInfo.height;

        if (infoType == eItemInfoType.ItemInfo)
        {
            if (this._tblItem.byItemType == 83 ||
                this._tblItem.byItemType == 87)
            {
                // The random box controls show only for rows of type 83 or 87 not paid with
                // bCostType 1, and are hidden for every other row.
                if (_tblItem.bCostType != 1)
                {
                    this.labelRandomBox.gameObject.SetActive(true);
                    this.goRandomBoxType.SetActive(true);

                    this.labelRandomBox.transform.localPosition = new Vector3(this.labelRandomBox.transform.localPosition.x,
                    this.labelBaseOption1.transform.localPosition.y - fItemInfoHeightAccumlator - fOptionHeightAccumlator, this.labelRandomBox.transform.localPosition.z);
                }
                else
                {
                    if (this.labelRandomBox != null)
                    {
                        this.labelRandomBox.gameObject.SetActive(false);
                    }

                    if (this.goRandomBoxType != null)
                    {
                        this.goRandomBoxType.SetActive(false);
                    }
                }
            }
            else
            {
                if (this.labelRandomBox != null)
                {
                    this.labelRandomBox.gameObject.SetActive(false);
                }

                if (this.goRandomBoxType != null)
                {
                    this.goRandomBoxType.SetActive(false);
                }
            }
        }

        // Refreshes the owning panel after the moves, when the label has one.
        if (this.labelInfo.panel != null)
        {
            this.labelInfo.panel.Refresh();
        }
    }

    /// <summary>
    /// Type 73 scales by 0.01 with cm (250 gives 2.5cm), and type 74 scales by 0.001 with kg (1500
    /// gives 1.5kg). Any other type prints the raw integer. The two unit forms end with a space.
    /// </summary>
    private string GetBaseOptionString(int abType, int optionValue)
    {
        string retString = string.Empty;
        switch (abType)
        {
            case 73:
                retString = string.Format("{0}cm ", optionValue * 0.01f);
                break;
            case 74:
                retString = string.Format("{0}kg ", optionValue * 0.001f);
                break;
            default:
                retString = optionValue.ToString();
                break;
        }

        return retString;
    }

    /// <summary>
    /// Uses string 20070 + i for a checked toggle at index i, so the second toggle shows 20071.
    /// With UIToggle.current set, the text changes only when the current toggle is checked, so an
    /// unchecking event leaves it alone. Without a current toggle, the first checked toggle is
    /// used.
    /// </summary>
    public void OnChangeRandomBox()
    {
        if (UIToggle.current != null)
        {
            for (int i = 0; i < toggleRandomBoxType.Length; i++)
            {
                if (toggleRandomBoxType[i].value == true)
                {
                    if (toggleRandomBoxType[i] == UIToggle.current)
                    {
                        this.labelRandomBox.text = StringDefine.Get((int)(20070 + i));
                        break;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < toggleRandomBoxType.Length; i++)
            {
                if (toggleRandomBoxType[i].value == true)
                {
                    this.labelRandomBox.text = StringDefine.Get((int)(20070 + i));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the same price and drops the percent.
    /// </summary>
    public static uint GetDiscountPrice(GameTableStruct.ITEM_TABLE _tblItem)
    {
        float fDiscountPercent;
        return GetDiscountPrice(_tblItem, out fDiscountPercent);
    }

    /// <summary>
    /// Ability 75 is read as a short, cut down to whole hundreds, then scaled by 0.05 into a
    /// percent. For example, 1234 becomes 1200, then 60, so the price is multiplied by 0.4 and 1000
    /// becomes 400. Values from 0 to 99 give no discount.
    /// </summary>
    public static uint GetDiscountPrice(GameTableStruct.ITEM_TABLE _tblItem, out float fDiscountPercent)
    {
        uint iPrice = _tblItem.dwBuyPrice;
        fDiscountPercent = 0f;

        // 할인률 계산. 찰5단.
        fDiscountPercent = (short)Managers.FamilyData.child.ability.GetAbility(75);

        fDiscountPercent = (int)fDiscountPercent / 100 * 100;
        fDiscountPercent = fDiscountPercent * 0.05f;        // 천단위 까지만 취급.

        // 데이터 퍼센트 값이 83 == 83%라는 것을...
        float fDiscount = (1f - (0.01f * fDiscountPercent));

        iPrice = (uint)Mathf.RoundToInt((int)iPrice * fDiscount);
        return iPrice;
    }

    /// <summary>
    /// Confirmation handler for presenting a byItemType 52 row; cancel does nothing and leaves the
    /// panels open.
    /// </summary>
    void PayPresent(NGMessageBox.eMessageBoxType param)
    {
        if (param == NGMessageBox.eMessageBoxType.okey)
        {
            BuyItemPay(true);
            this.gameObject.SetActive(false);
            UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the Gold tab only on OK; it reads no instance state.
    /// </summary>
    static void GotoShopGold(NGMessageBox.eMessageBoxType param)
    {
        if (param == NGMessageBox.eMessageBoxType.okey)
        {
            UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
        }
    }
    #endregion
}
