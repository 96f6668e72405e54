/*
 * Drives the storage screen, which shows equipped slots, the personal inventory, the family
 * inventory, a live character preview and a detail view of the selected item. Panel clicks reach
 * SetSelectItem, which stores the slot in selectItem, moves the highlight, fills the info labels
 * and enables buttons. The action handlers (equip, unequip, use, sell, option change, inherit,
 * sort) check requirements locally and then send packets through Managers.Packet without changing
 * inventory data themselves. Server replies come back through UpdateInventorySlot, ItemBreak and
 * UpdateMaxInven, which refresh the panels and clear a selection whose slot changed.
 * bSellCheckMode and bInheritCheckMode are shared flags that switch the panels into multi-select
 * mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameTableStruct;

public class NGStorage : MonoBehaviour
{
    /// <summary>
    /// Equipped-slot panel; SetSelectItem also uses it to find the item currently worn in the same
    /// slot as an inventory selection, for comparison.
    /// </summary>
    public PanelInven panelEquip;
    public PanelInven panelInven;
    /// <summary>
    /// Family inventory panel; only one of panelInven and panelInvenFamily is active at a time, and
    /// the bag label, sell-check mode and sort request follow whichever one is visible.
    /// </summary>
    public PanelInven panelInvenFamily;

    public UIEventListener listenerClose;

    /// <summary>
    /// Highlight frame that SetSelectItem reparents under the selected slot, and back under this
    /// object when nothing is selected.
    /// </summary>
    public GameObject selectItemObj;

    [HideInInspector]
    public InvenItem selectItem;

    public UILabel labelGold;
    public UILabel labelRuby;
    public UILabel labelTiarra;
    public UILabel labelBag;

    public GameObject itemInfoEquipObj;
    public GameObject itemInfoInvenObj;

    public UIScrollView panelInfoEquip;
    public UIScrollView panelInfoInven;

    public UILabel labelInfoEquip;
    public UILabel labelInfoInven;

    public UILabel labelInfoEquipAge;
    public UILabel labelInfoInvenAge;

    public UISprite sprInfoEquip;
    public UISprite sprInfoInven;

    /// <summary>
    /// Enabled only for inventory items whose table row has bOptionMinCounter above zero;
    /// OnClickOptionChange consumes an OptionChange item on the current selection.
    /// </summary>
    public UIButton btnOptionChange;

    public UIButton btnSell;
    public UIButton btnEquip;
    public UIButton btnUnEquip;

    public UIButton btnSellCheck;

    /// <summary>
    /// Caption of btnEquip, switched by SetSelectItem between the wear text and the use text
    /// depending on item type.
    /// </summary>
    public UILabel labelBtnEquip;

    public UIEventListener listenerGold;
    public UIEventListener listenerRuby;
    public UIEventListener listenerTiarra;
    public UIEventListener listenerBag;

    public UIEventListener listenerPreviewReset;
    public UIEventListener listenerPreviewRotation;

    public UIEventListener listenerPreviewArmorDress;

    public UISprite sprEquipGrade;
    public UISprite sprInvenGrade;

    public UISprite sprSellCheck;

    public UILabel labelSellCheck;

    public UILabel labelPreviewArmorDress;

    public GameObject objAlignItem;

    /// <summary>
    /// NGUI sprite names for the sell-check toggle button in its on and off states; SellCheckMode
    /// swaps between them.
    /// </summary>
    private const string SELL_CHECK_ON = "MiniButton03";
    private const string SELL_CHECK_OFF = "MiniButton02";

    /// <summary>
    /// Captions for the sell-check toggle, filled from StringDefine in Awake before any
    /// SellCheckMode call can read them.
    /// </summary>
    private string SELL_CHECK_ON_MSG = string.Empty;
    private string SELL_CHECK_OFF_MSG = string.Empty;

    [HideInInspector]
    public bool bSellCheckMode = false;

    [HideInInspector]
    public bool bInheritCheckMode = false;

    public UIToggle toggle_InvenDaughter;
    public UIToggle toggle_InvenFamily;

    //큰 담는 곳(talbe) 
    public static int MAX_INVEN_SLOT = 200;
	public static int ADD_INVEN_SLOT_RUBY = 5; //큰 공간을 추가 할 때 드는 비용

    /// <summary>
    /// "New" badge on the family tab, shown while panelInvenFamily reports new items; refreshed on
    /// enable, on slot updates and when switching to the personal tab.
    /// </summary>
    public UISprite spr_InverFamilyNew;

    public NumberBox numberBox;

    /// <summary>
    /// Preview rig that builds the character model into renderTexture; Show configures its camera
    /// limits and SetRenderTexture redirects its camera output.
    /// </summary>
    public CharacterCustomizingEx characterCustomizing;

    public UITexture renderTexture;

    /// <summary>
    /// Separate message box used for the inherit flow; EscClose will not close the storage while it
    /// is open.
    /// </summary>
    public NGMessageBox ngFixMessageBox;


    /// <summary>
    /// Table row of the EX item for the worn item being compared, set in SetSelectItem from
    /// equipItem.dwExp; ShowOption declares a local with the same name that hides this field.
    /// </summary>
    GameTableStruct.ITEM_TABLE tblEXitemCompare;

    /// <summary>
    /// Localized captions are loaded before InitStorage so the armor/dress preview label starts in
    /// its default (not armor) state, which matches bPreviewArmor being false.
    /// </summary>
    void Awake()
    {
        SELL_CHECK_ON_MSG = StringDefine.Get(72);
        SELL_CHECK_OFF_MSG = StringDefine.Get(40);

        labelPreviewArmorDress.text = StringDefine.Get(411);

        InitStorage();
    }

    /// <summary>
    /// Wires every click, drag and toggle callback, then clears the selection so the buttons and
    /// info labels start disabled and empty.
    /// </summary>
    void InitStorage()
    {
        listenerClose.onClick = OnClickClose;

        listenerGold.onClick = OnClickGold;
        listenerRuby.onClick = OnClickRuby;
        listenerTiarra.onClick = OnClickTiarra;
        listenerBag.onClick = OnClickBag;

        listenerPreviewReset.onClick = OnClickPreviewReset;
        // Dragging on the preview area rotates the model by the drag delta, through
        // OnPressPreviewRotation.
        listenerPreviewRotation.onDrag = OnPressPreviewRotation;

        listenerPreviewArmorDress.onClick = OnClickPreviewArmorDress;

        UIEventListener.Get(btnOptionChange.gameObject).onClick = OnClickOptionChange;
        
        UIEventListener.Get(btnSell.gameObject).onClick = OnClickSell;
        UIEventListener.Get(btnEquip.gameObject).onClick = OnClickEquip;
        UIEventListener.Get(btnUnEquip.gameObject).onClick = OnClickUnEquip;
        UIEventListener.Get(btnSellCheck.gameObject).onClick = OnClickSellCheck;

        UIEventListener.Get(objAlignItem).onClick = OnClickAlignItem;

        SetSelectItem(null);


        // EventDelegate.Set replaces any existing handlers, so each toggle calls only these
        // methods; both toggles fire on change, and the handlers act only for the one turned on.
        EventDelegate.Set(toggle_InvenDaughter.onChange, OnInvenDaughter);
        EventDelegate.Set(toggle_InvenFamily.onChange, OnInvenFamily);
    }

    /// <summary>
    /// Registered with UIManager as the Escape handler; Escape is ignored while the shop or the
    /// fixed message box is open so those close first.
    /// </summary>
    public void EscClose()
    {
        if (UIManager.Inst.ngShop.gameObject.activeSelf)
            return;

        if (ngFixMessageBox.gameObject.activeSelf)
            return;

        Show(false);
    }

    /// <summary>
    /// Returns early when already in the requested state, so UIManager registration and the preview
    /// rebuild happen once per open or close.
    /// </summary>
    public void Show(bool bShow)
    {
        if (gameObject.activeSelf == bShow)
            return;

        gameObject.SetActive(bShow);
        UIManager.Inst.ShowUI(UIManager.NGType.Storage, bShow);
        UIManager.Inst.SetEscClose(UIManager.NGType.Storage, bShow, EscClose);

        // 샾이 활성화 되어 있으면
        if (UIManager.Inst.ngShop.gameObject.activeSelf)
        {
            // An open shop is pushed to x 1300 while storage is shown and moved back to x 0 when
            // storage hides, so the two screens do not overlap.
            UIManager.Inst.ngShop.transform.localPosition = new Vector3(bShow ? 1300 : 0, 0, 0);
        }

        if (bShow)
        {
            // 캐릭터 보여지는 부분의 카메라 설정
            characterCustomizing.friendCamera.GetComponent<UIViewport>().sourceCamera = UIManager.Inst.uiCamera.cachedCamera;
            characterCustomizing.bRandomAnimation = false;
            characterCustomizing.bMaxHeight = false;
            // Camera zoom limits for the preview: between y 0.7, z -3 and y 0.91, z -3.8.
            characterCustomizing.vCameraMaxPos = new Vector3(0f, 0.91f, -3.8f);
            characterCustomizing.vCameraMinPos = new Vector3(0f, 0.7f, -3f);
            // The character is rebuilt on every open so the preview reflects the current
            // equipment.
            characterCustomizing.ClearCharacter();
            characterCustomizing.StartCreateCharacter();

            //캐릭터 보여지는 부분의 카메라 설정 적용
            Coroutine cor = StartCoroutine(SetRenderTexture(true));
        }
    }

    /// <summary>
    /// With false, the preview camera draws straight to the screen through UIViewport; with true,
    /// it renders into a 512x512 texture shown by renderTexture. The texture is created only once,
    /// while renderTexture.mainTexture is still null, and reused on later opens. The preview widget
    /// stays hidden until the camera has been redirected.
    /// </summary>
    public IEnumerator SetRenderTexture(bool bRenderTexture)
    {
        renderTexture.gameObject.SetActive(false);
        if (!bRenderTexture)
        {
            characterCustomizing.friendCamera.targetTexture = null;
            characterCustomizing.friendCamera.clearFlags = CameraClearFlags.Depth;
            characterCustomizing.friendCamera.gameObject.GetComponent<UIViewport>().enabled = true;
        }
        else
        {
            if (renderTexture.mainTexture == null)
            {
                // The camera is turned off while the new texture is created, and the 0.5 second
                // wait happens before the texture is assigned; the camera is turned back on only
                // after that.
                characterCustomizing.friendCamera.enabled = false;
                RenderTexture newRenderTexture = null;
                // iOS gets a full 32-bit ARGB32 target, and other platforms the 16-bit ARGB4444
                // format.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                    newRenderTexture = new RenderTexture(512, 512, 32, RenderTextureFormat.ARGB32);
                else
                    newRenderTexture = new RenderTexture(512, 512, 32, RenderTextureFormat.ARGB4444);

                yield return new WaitForSeconds(0.5f);
                renderTexture.mainTexture = newRenderTexture;
            }
            characterCustomizing.friendCamera.enabled = true;
            // Assigning the targetTexture sends camera output into the UI texture; UIViewport is
            // disabled so it no longer drives the camera onto the screen, and the rect covers the
            // whole texture.
            characterCustomizing.friendCamera.targetTexture = (RenderTexture)renderTexture.mainTexture;
            characterCustomizing.friendCamera.clearFlags = CameraClearFlags.Color;
            characterCustomizing.friendCamera.gameObject.GetComponent<UIViewport>().enabled = false;
            characterCustomizing.friendCamera.rect = new Rect(0f, 0f, 1f, 1f);
            renderTexture.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Runs on every activation; it skips the refresh while UIManager.Inst.ngStorage is still
    /// unset. UpdateMaxInven runs before the item updates so the slot grid has the right size
    /// before items are placed.
    /// </summary>
    void OnEnable()
    {
        if (UIManager.Inst.ngStorage == null)
            return;

        panelInven.UpdateMaxInven();
        panelEquip.UpdateItem();
        panelInven.UpdateItem();
        panelInvenFamily.UpdateItem();
        UpdateInfo();

        spr_InverFamilyNew.gameObject.SetActive(panelInvenFamily.IsNew());
    }

    /// <summary>
    /// Leaving the screen always drops any pending sell or inherit selection.
    /// </summary>
    void OnDisable()
    {
        ClearSellCheckMode();
    }


    /// <summary>
    /// Currency values use "N0" grouping, so 1234567 shows as "1,234,567". The bag count shows
    /// items over maxInvenSlot + 1; with 12 items and maxInvenSlot 49 it reads "12/50". The family
    /// tab always shows "MAX", and if neither panel is active the bag label keeps its old text.
    /// </summary>
    public void UpdateInfo()
    {
        labelGold.text = string.Format("{0:N0}", Managers.FamilyData.gold);
        labelRuby.text = string.Format("{0:N0}", Managers.FamilyData.ruby);
        labelTiarra.text = string.Format("{0:N0}", Managers.FamilyData.child.actingPower);

        if (panelInven.gameObject.activeSelf)
        {
			labelBag.text = string.Format ("{0}/{1}", EntityMgr.Instance.playerInventory.InvenList.Count,Managers.FamilyData.maxInvenSlot + 1);
        }
        else if (panelInvenFamily.gameObject.activeSelf)
            labelBag.text = "MAX";
    }

    /// <summary>
    /// Maps an EquipItem from another screen to its slot widget by looking in the personal or
    /// family panel by slot type, then falls back to the equip panel when no slot matched; a null
    /// item leaves the selection unchanged.
    /// </summary>
    public void SetSelectItem_EquipItem(eSlotType slotType, EquipItem item)
    {
        if (item == null)
            return;

        InvenItem invenItem = null;
        if (slotType == eSlotType.invenType)
            invenItem = panelInven.GetInvenItem(item);
        else if (slotType == eSlotType.petInvenType)
            invenItem = panelInvenFamily.GetInvenItem(item);

        if (invenItem == null)
            invenItem = panelEquip.GetInvenItem(item);

        SetSelectItem(invenItem);
    }

    /// <summary>
    /// All four action buttons are disabled first, so each path below only enables what applies. A
    /// null item hides the highlight and blanks both info columns.
    /// </summary>
    public void SetSelectItem(InvenItem item)
    {
        selectItem = item;

        UIManager.SetBtnEnable(btnEquip, false);
        UIManager.SetBtnEnable(btnUnEquip, false);
        UIManager.SetBtnEnable(btnOptionChange, false);
        UIManager.SetBtnEnable(btnSell, false);

        if (selectItem == null)
        {
            selectItemObj.transform.parent = gameObject.transform;
            selectItemObj.SetActive(false);

            sprInfoEquip.spriteName = null;
            sprEquipGrade.spriteName = null;
            labelInfoEquip.text = null;
            labelInfoEquipAge.text = null;

            sprInfoInven.spriteName = null;
            sprInvenGrade.spriteName = null;
            labelInfoInven.text = null;
            labelInfoInvenAge.text = null;

            return;
        }

        if (!selectItemObj.activeSelf)
            selectItemObj.SetActive(true);

        // The highlight is first moved under this object and then under the new slot, with
        // ParentHasChanged after each move, so the NGUI widget is reattached to the new parent's
        // panel before it is centered on the slot.
        selectItemObj.transform.parent = gameObject.transform;
        UISprite spr = selectItemObj.GetComponent<UISprite>();
        spr.ParentHasChanged();

        selectItemObj.transform.parent = selectItem.gameObject.transform;
        selectItemObj.transform.localPosition = Vector3.zero;
        spr.ParentHasChanged();

        EquipItem curItem = selectItem.GetEquipItem();

        GameTableStruct.ITEM_TABLE tblEXitem = null;
        bool bEXitem = false;
        // A nonzero dwExp is treated as an item ID; when the item table has that ID, its icon
        // replaces the base icon.
        if (curItem != null && curItem.dwExp > 0)
        {
            if(Managers.table.m_tbl_Item.TryGetValue(curItem.dwExp, out tblEXitem))
            {
                bEXitem = true;
            }
        }

        GameTableStruct.ITEM_TABLE itemBefore = selectItem.GetItemTable();

        // When the slot has no item data or the ID is missing from the table, the method stops
        // here, leaving the highlight on the slot and every button disabled.
        if (curItem == null || itemBefore == null)
            return;

        itemInfoInvenObj.gameObject.SetActive(true);

        // 인벤
        if (selectItem.type == eSlotType.equipType) // 장착된 아이템 선택...
        {
            btnEquip.gameObject.SetActive(false);
            btnUnEquip.gameObject.SetActive(true);
            UIManager.SetBtnEnable(btnUnEquip, true);

            itemInfoEquipObj.gameObject.SetActive(false);

            sprInfoInven.spriteName = (bEXitem ? tblEXitem.dwIconNumber.ToString() : selectItem.GetItemTable().dwIconNumber.ToString());
            sprInvenGrade.spriteName = selectItem.sprGrade.spriteName;

            string sColor = "[FFFFFF]";
            // The age requirement is red when the child is younger than bReqAge, e.g. age 10
            // against bReqAge 12, and white otherwise.
            if (Managers.FamilyData.child.age < itemBefore.bReqAge)
                sColor = "[FF0000]";

            // Item types 2, 7, 8 and 32 show both the age and the bReqBody requirement; a bReqBody
            // of 0 shows only the age.
            if (itemBefore.byItemType == 2 || itemBefore.byItemType == 7
                || itemBefore.byItemType == 8 || itemBefore.byItemType == 32)
            {
                string sBodyColor = "[FFFF00]";

                if (itemBefore.bReqBody == 0)
                    labelInfoInvenAge.text = string.Format(StringDefine.Get(99), sColor, itemBefore.bReqAge);
                else
                {
                    // The body requirement turns red when bReqBody is below the child's ability 77
                    // value, and stays yellow otherwise; CheckEquip refuses to equip under the
                    // same condition.
                    if (itemBefore.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility(77))
                        sBodyColor = "[FF0000]";

                    labelInfoInvenAge.text = string.Format(StringDefine.Get(100), sColor, itemBefore.bReqAge, sBodyColor, itemBefore.BodyName());
                    //(계약 나이 필요 : [color]{0}살[-]이상 / [color]{1} 용병 필요[-])
                }
                    
            }
            else if (itemBefore.byItemType > 10 && itemBefore.byItemType < 29)
            {
                GameTableStruct.PMO_FAMILY_TABLE tblFamilyInfo = null;
                if (Managers.table.m_tbl_Family.TryGetValue(itemBefore.bFamilyIndex, out tblFamilyInfo))
                {
                    string sFamilyColor = (tblFamilyInfo.bFamilyIndex > Managers.FamilyData.FamilyRank ? "[FF0000]" : "[FFFFFF]");
                    labelInfoInvenAge.text = string.Format(StringDefine.Get(101), sFamilyColor, tblFamilyInfo.szFamilyName);
                    // 스킬의 경우 계약 나이 필요 없음, 대신 패밀리 필요
                    //[FFFFFF]({0} 패밀리 필요)[-]
                }
            }
            else
                labelInfoInvenAge.text = string.Format(StringDefine.Get(102), sColor, itemBefore.bReqAge);

            ShowOption(labelInfoInven, curItem, eSlotType.equipType);

            panelInfoInven.ResetPosition();

            sprInfoEquip.spriteName = null;
            sprEquipGrade.spriteName = null;
            labelInfoEquip.text = null;
            labelInfoEquipAge.text = null;
        }
        else // 인벤에 보관중인 아이템 선택...
        {
            // Inventory item: equip is shown but only enabled according to bAuction and the
            // current zone, and never while multi-select sell mode is on.
            btnEquip.gameObject.SetActive(true);
            if (bSellCheckMode)
            {
                UIManager.SetBtnEnable(btnEquip, false);
                UIManager.SetBtnEnable(btnOptionChange, false);
            }
            else
            {
                // bAuction 0 disables equip, 1 enables it everywhere, 2 enables it only when
                // sCurZoneID is below 10000, and 3 only when it is 10000 or more; any other value
                // leaves equip disabled.
                switch(itemBefore.bAuction)
                {
                    case 0:
                        UIManager.SetBtnEnable(btnEquip, false);
                        break;
                    case 1:
                        UIManager.SetBtnEnable(btnEquip, true);
                        break;
                    case 2: // 가정지에서만 사용 가능
                        if(Managers.Procedure.sCurZoneID < 10000)
                            UIManager.SetBtnEnable(btnEquip, true);
                        break;
                    case 3: // 탐색지에서만 사용 가능
                        if (Managers.Procedure.sCurZoneID >= 10000)
                            UIManager.SetBtnEnable(btnEquip, true);
                        break;
                }
            }
            
            btnUnEquip.gameObject.SetActive(false);
            // Selling is allowed for any inventory selection, including items in the family
            // inventory.
            UIManager.SetBtnEnable(btnSell, true);

            sprInfoInven.spriteName = (bEXitem ? tblEXitem.dwIconNumber.ToString() : selectItem.GetItemTable().dwIconNumber.ToString());
            sprInvenGrade.spriteName = selectItem.sprGrade.spriteName;
            
            string sColor = "[FFFFFF]";
            if (Managers.FamilyData.child.age < itemBefore.bReqAge)
                sColor = "[FF0000]";

            if (itemBefore.byItemType == 2 || itemBefore.byItemType == 7
                || itemBefore.byItemType == 8 || itemBefore.byItemType == 32)
            {
                string sBodyColor = "[FFFF00]";

                if (itemBefore.bReqBody == 0)
                    labelInfoInvenAge.text = string.Format(StringDefine.Get(99), sColor, itemBefore.bReqAge);
                else
                {
                    if (itemBefore.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility(77))
                        sBodyColor = "[FF0000]";

                    labelInfoInvenAge.text = string.Format(StringDefine.Get(100), sColor, itemBefore.bReqAge, sBodyColor, itemBefore.BodyName());
                    //(계약 나이 필요 : [color]{0}살[-]이상 / [color]{1} 용병 필요[-])
                }
            }
            else if (itemBefore.byItemType > 10 && itemBefore.byItemType < 29)
            {
                GameTableStruct.PMO_FAMILY_TABLE tblFamilyInfo = null;
                if (Managers.table.m_tbl_Family.TryGetValue(itemBefore.bFamilyIndex, out tblFamilyInfo))
                {
                    string sFamilyColor = (tblFamilyInfo.bFamilyIndex > Managers.FamilyData.FamilyRank ? "[FF0000]" : "[FFFFFF]");
                    labelInfoInvenAge.text = string.Format(StringDefine.Get(101), sFamilyColor, tblFamilyInfo.szFamilyName);
                    // 스킬의 경우 계약 나이 필요 없음, 대신 패밀리 필요
                    //[FFFFFF]({0} 패밀리 필요)[-]
                }
            }
            else
                labelInfoInvenAge.text = string.Format(StringDefine.Get(102), sColor, itemBefore.bReqAge);

            // Passing invenType makes ShowOption add the sell-price line for stored items.
            ShowOption(labelInfoInven, curItem, eSlotType.invenType);

            panelInfoInven.ResetPosition();

            // The item type is cast to UIIconType to find the equipped slot of the same kind, e.g.
            // type 5 looks up equip slot 5, so the worn item can be shown beside the selection.
            InvenItem invenEquipItem = panelEquip.GetEquipISlot((UIIconType)selectItem.GetItemTable().byItemType);

            EquipItem equipItem = null;

            if (invenEquipItem != null)
                equipItem = invenEquipItem.GetEquipItem();

            if (equipItem != null)
            {
                itemInfoEquipObj.gameObject.SetActive(true);

                ITEM_TABLE equipItemTbl = invenEquipItem.GetItemTable();

                if (equipItemTbl != null)
                {
                    // 장착되어 있는 아이템에 대한 정보 부분
                    if (Managers.FamilyData.child.age < equipItemTbl.bReqAge)
                        sColor = "[FF0000]";
                    else
                        sColor = "[FFFFFF]";

                    if (equipItemTbl.byItemType == 2 || equipItemTbl.byItemType == 7
                        || equipItemTbl.byItemType == 8 || equipItemTbl.byItemType == 32)
                    {
                        string sBodyColor = "[FFFF00]";

                        if (equipItemTbl.bReqBody == 0)
                            labelInfoEquipAge.text = string.Format(StringDefine.Get(99), sColor, equipItemTbl.bReqAge);
                        else
                        {
                            if (equipItemTbl.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility(77))
                                sBodyColor = "[FF0000]";

                            labelInfoEquipAge.text = string.Format(StringDefine.Get(100), sColor, equipItemTbl.bReqAge, sBodyColor, equipItemTbl.BodyName());
                        }
                    }
                    else if (equipItemTbl.byItemType > 10 && equipItemTbl.byItemType < 29)
                    {
                        // 스킬에 대한 패밀리 필요 처리
                        GameTableStruct.PMO_FAMILY_TABLE tblFamilyInfo = null;
                        if (Managers.table.m_tbl_Family.TryGetValue(equipItemTbl.bFamilyIndex, out tblFamilyInfo))
                        {
                            labelInfoEquipAge.text = string.Format(StringDefine.Get(103), tblFamilyInfo.szFamilyName);
                        }
                    }
                    else if (equipItemTbl.bReqAge > 0)
                        labelInfoEquipAge.text = string.Format(StringDefine.Get(102), sColor, equipItemTbl.bReqAge);
                }

                ShowOption(labelInfoEquip, equipItem, eSlotType.equipType);

                panelInfoEquip.ResetPosition();

                // 장착 되어 있는 아이템의 [기록] 영역 출력
                bool bEXitemtmp = false;
                // Same EX item lookup as above, but the result is kept in the tblEXitemCompare
                // field.
                if (equipItem.dwExp > 0)
                {
                    if (Managers.table.m_tbl_Item.TryGetValue(equipItem.dwExp, out tblEXitemCompare))
                    {
                        bEXitemtmp = true;
                    }
                }
                sprInfoEquip.spriteName = (bEXitemtmp ? tblEXitemCompare.dwIconNumber.ToString() : invenEquipItem.GetItemTable().dwIconNumber.ToString());
                sprEquipGrade.spriteName = invenEquipItem.sprGrade.spriteName;
            }
            else
            {
                labelInfoEquip.text = null;
                labelInfoEquipAge.text = null;
                sprInfoEquip.spriteName = null;
                sprEquipGrade.spriteName = null;

                itemInfoEquipObj.gameObject.SetActive(false);
            }
            
            // Types below 31, and type 32, get the wear caption, matching the branch in
            // OnClickEquip that equips instead of using; other types get the use caption, and
            // OptionChange items cannot be used directly from here.
            if (itemBefore.byItemType < 31 || itemBefore.byItemType == 32)
            {
                labelBtnEquip.text = StringDefine.Get(160);
            }
            else
            {
                labelBtnEquip.text = StringDefine.Get(162);

                if ((UIIconType)itemBefore.byItemType == UIIconType.OptionChange)
                    UIManager.SetBtnEnable(btnEquip, false);
            }
            
			// This check runs after the sell-mode branch, so a row with bOptionMinCounter above
			// zero enables option change even while sell-check mode is on.
			if (itemBefore.bOptionMinCounter > 0)
            	UIManager.SetBtnEnable(btnOptionChange, true);
        }

        // 장착 가능한 아이템
        if (itemBefore.byItemType <= 8 || itemBefore.byItemType == 32) // 장착 가능한 아이템
        {                        
            // 프리뷰 모드가 '착용 상태'라면
            bool bPreview = true;
            if (bPreviewArmor)
            {
                if (itemBefore.byItemType == 8 || itemBefore.byItemType == 32)
                    bPreview = false;
            }
            else
            {
                if (itemBefore.byItemType == 1 || itemBefore.byItemType == 2)
                    bPreview = false;
            }

            if (bPreview)
                characterCustomizing.EquipItem(itemBefore.byItemType, selectItem.GetEquipItem());
        }
    }

    /// <summary>
    /// Builds the detail text as the item name, then a line of base options, then a line of rolled
    /// abilities, then the description and, for inventory slots, the sell price. It returns without
    /// touching the label when the label or item is null or the item ID is not in the table. When
    /// an EX item row is found, its name and description replace the base item's.
    /// </summary>
    private void ShowOption(UILabel label, EquipItem item, eSlotType type)
    {
        if (label == null || item == null)
            return;

        ITEM_TABLE itemBefore;
        if (!Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out itemBefore))
            return;


        ITEM_TABLE tblEXitemCompare = null;
        bool bEXitem = false;
        if (item.dwExp > 0)
        {
            if(Managers.table.m_tbl_Item.TryGetValue(item.dwExp, out tblEXitemCompare))
            {
                bEXitem = true;
            }
        }

        string sMark = string.Empty;
        string sData = string.Empty;
        string sAblity = string.Empty;

        // The label is cleared before its text is rebuilt, so the name line is always first.
        label.text = null;
        label.text = (bEXitem ? tblEXitemCompare.szName : itemBefore.szName);

        // 결재 코인 개수인 아이템이 아닌 경우인 경우만 옵션 표시
        if (itemBefore.byItemType != 66 && itemBefore.byItemType != 69 && itemBefore.byItemType != 74
            && itemBefore.byItemType != 32 && itemBefore.byItemType != 83 && itemBefore.byItemType != 87
            && itemBefore.byItemType != 78)
        {
            // A base option is listed only when OptionName returns text for its type; non-negative
            // values get a "+", so type 73 with value 15000 becomes "+150cm ".
            if (itemBefore.OptionName(itemBefore.bBasicOptionType01) != string.Empty)
            {
                sMark = ((itemBefore.IBasicOptionValue01 >= 0) ? "+" : string.Empty);
                sData += string.Format("[FFFFFF]{0} {1}{2} ", itemBefore.OptionName(itemBefore.bBasicOptionType01), sMark, GetBaseOptionString(itemBefore.bBasicOptionType01, itemBefore.IBasicOptionValue01));
            }

            if (itemBefore.OptionName(itemBefore.bBasicOptionType02) != string.Empty)
            {
                sMark = ((itemBefore.IBasicOptionValue02 >= 0) ? "+" : string.Empty);
                sData += string.Format("[FFFFFF]{0} {1}{2} ", itemBefore.OptionName(itemBefore.bBasicOptionType02), sMark, GetBaseOptionString(itemBefore.bBasicOptionType02, itemBefore.IBasicOptionValue02));
            }
            
            if (itemBefore.OptionName(itemBefore.bBasicOptionType03) != string.Empty)
            {
                sMark = ((itemBefore.IBasicOptionValue03 >= 0) ? "+" : string.Empty);
                sData += string.Format("[FFFFFF]{0} {1}{2} ", itemBefore.OptionName(itemBefore.bBasicOptionType03), sMark, GetBaseOptionString(itemBefore.bBasicOptionType03, itemBefore.IBasicOptionValue03));
            }

            if (itemBefore.OptionName(itemBefore.bBasicOptionType04) != string.Empty)
            {
                sMark = ((itemBefore.IBasicOptionValue04 >= 0) ? "+" : string.Empty);
                sData += string.Format("[FFFFFF]{0} {1}{2} ", itemBefore.OptionName(itemBefore.bBasicOptionType04), sMark, GetBaseOptionString(itemBefore.bBasicOptionType04, itemBefore.IBasicOptionValue04));
            }

            // An ability index of 0 means the slot is empty; the third entry starts with a
            // newline, so rolled abilities wrap two per line.
            if (item.byAbilIndex1 != 0)
            {
                sMark = ((item.sAblity1 >= 0) ? "+" : string.Empty);
                sAblity += string.Format("[10FFDB]{0}{1}{2} ", itemBefore.OptionName(item.byAbilIndex1), sMark, item.sAblity1);
            }

            if (item.byAbilIndex2 != 0)
            {
                sMark = ((item.sAblity2 >= 0) ? "+" : string.Empty);
                sAblity += string.Format("[10FFDB]{0}{1}{2} ", itemBefore.OptionName(item.byAbilIndex2), sMark, item.sAblity2);
            }

            if (item.byAbilIndex3 != 0)
            {
                sMark = ((item.sAblity3 >= 0) ? "+" : string.Empty);
                sAblity += string.Format("\n[10FFDB]{0}{1}{2} ", itemBefore.OptionName(item.byAbilIndex3), sMark, item.sAblity3);
            }

            if (item.byAbilIndex4 != 0)
            {
                sMark = ((item.sAblity4 >= 0) ? "+" : string.Empty);
                sAblity += string.Format("[10FFDB]{0}{1}{2} ", itemBefore.OptionName(item.byAbilIndex4), sMark, item.sAblity4);
            }

            if (sData.Length > 0)
                label.text += ("\n" + sData);

            if (sAblity.Length > 0)
                label.text += ("\n" + sAblity);
        }

        // 아이템 설명
        if (!string.IsNullOrEmpty(itemBefore.szInterpretation))
            label.text += ("\n[FFFFFF]" + (bEXitem ? tblEXitemCompare.szInterpretation : itemBefore.szInterpretation));

        // The price is the table's dwSellPrice for one unit followed by the currency word;
        // equipped items pass equipType and show no price.
        if (type == eSlotType.invenType)
            label.text += string.Format("\n[FFFFFF]{0}: {1}{2}", StringDefine.Get(1052), itemBefore.dwSellPrice, StringDefine.Get(1054));
    }

    /// <summary>
    /// Option types 74 and 73 are scaled for display: 52000 under type 74 gives "52kg " and 15000
    /// under type 73 gives "150cm ", each with a trailing space. Other types print the raw integer
    /// with no space.
    /// </summary>
    private string GetBaseOptionString(int abType, int optionValue)
    {
        string strValue = string.Empty;
        switch (abType)
        {
            case 74:
                strValue = string.Format("{0}kg ", optionValue * 0.001f);
                break;
            case 73:
                strValue = string.Format("{0}cm ", optionValue * 0.01f);
                break;

            default:
                strValue = optionValue.ToString();
                break;
        }

        return strValue;
    }

	// 닫기
    void OnClickClose(GameObject o)// 닫기
    {
        Managers.Audio.PushButtonSnd();
        Show(false);
    }

    /// <summary>
    /// Gold, ruby and tiarra shortcuts only work while the procedure state is named "GameRoom";
    /// they close storage first so Show(false) restores the shop position before the shop opens on
    /// its tab.
    /// </summary>
    void OnClickGold(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        if (Managers.Procedure.CurrentState.name != "GameRoom")
            return;

        Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
    }

    void OnClickRuby(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        if (Managers.Procedure.CurrentState.name != "GameRoom")
            return;

        Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
    }

    void OnClickTiarra(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        if (Managers.Procedure.CurrentState.name != "GameRoom")
            return;
        
        Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Tiara);
    }

    /// <summary>
    /// Ignored while the shop is mid-purchase or the family tab is visible; otherwise it opens the
    /// shop popup through LoadShopPopup.
    /// </summary>
    void OnClickBag(GameObject go)
    {
        if (UIManager.Inst.ngShop.CheckShopBuying())
            return;

		// 패밀리 인벤토리(창고)가 보이는 상황이라면
		if (panelInvenFamily.gameObject.activeSelf)
			return;

        Managers.Audio.PushButtonSnd();

        UIManager.Inst.LoadShopPopup(true);
    }

    /// <summary>
    /// Rebuilds the preview model from scratch, undoing any previewed equipment and rotation.
    /// </summary>
    void OnClickPreviewReset(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        characterCustomizing.ClearCharacter();
        characterCustomizing.StartCreateCharacter();
    }

    void OnPressPreviewRotation(GameObject go, Vector2 delta)
    {
        characterCustomizing.TouchRotate(delta);
    }

    /// <summary>
    /// Preview mode flag read by SetSelectItem: true shows the last armor set, false the last dress
    /// set.
    /// </summary>
    bool bPreviewArmor = false;
    void OnClickPreviewArmorDress(GameObject go)
    {
        bPreviewArmor = !bPreviewArmor;

        // 보여지는 상태 모드
        if (bPreviewArmor)
        {
            labelPreviewArmorDress.text = StringDefine.Get(236);
            characterCustomizing.SetEquipLastArmor();
        }
        else // 착용 상태를 표시 하는 모드
        {
            labelPreviewArmorDress.text = StringDefine.Get(411);
            characterCustomizing.SetEquipLastDress();
        }
    }

    #region OneClick

    /// <summary>
    /// The count of OptionChange consumables covers both inventories. With none, a confirmation
    /// offers the consumption shop; otherwise the first one found, personal inventory first, is
    /// used on the current selection after confirmation.
    /// </summary>
    void OnClickOptionChange(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        int nOptionChangeCnt = panelInven.GetConsumptionCount(UIIconType.OptionChange);
        nOptionChangeCnt += panelInvenFamily.GetConsumptionCount(UIIconType.OptionChange);
        if (nOptionChangeCnt <= 0)
        {
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1105), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
            {
                if (param == NGMessageBox.eMessageBoxType.okey)
                {
                    Show(false);
                    UIManager.Inst.ngShop.Show(NGShop.eShopTab.Consumption);
                }
            });

            return;
        }

        // The byte argument 4 is passed through to the panel lookup unchanged.
        InvenItem invenItem = panelInven.GetInvenItem((byte)4, UIIconType.OptionChange);
        if (invenItem == null)
            invenItem = panelInvenFamily.GetInvenItem((byte)4, UIIconType.OptionChange);

        if (invenItem != null)
        {
            NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(1104), nOptionChangeCnt), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
            {
                if (param == NGMessageBox.eMessageBoxType.okey)// 사용
                {
                    if (invenItem != null)
                    {
                        EquipItem item = invenItem.GetEquipItem();
                        // selectItem is read when OK is pressed, so the target is whatever is
                        // selected at that moment.
                        EquipItem equipItem = selectItem.GetEquipItem();

                        if (item != null && equipItem != null)
                        {
                            // 패밀리 인벤토리는 별도로 한다.
                            byte bType = (invenItem.type == eSlotType.petInvenType) ? (byte)1 : (byte)0;
                            Managers.Packet.sendItemChangeOption(item.sSlot, item.dwItemID, 0, equipItem.sSlot, equipItem.dwItemID, bType);
                        }
                    }
                    invenItem.SetNew(false);
                }
            });
        }
    }

    /// <summary>
    /// In sell-check mode every checked item in the visible panel is sold in one request. Otherwise
    /// the number box asks for a quantity, a confirmation shows the total, and a single-entry sell
    /// list is sent. Without a number box assigned, a single sell does nothing.
    /// </summary>
    private void OnClickSell(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        if (bSellCheckMode)
        {
            if (panelInven.gameObject.activeSelf)
                panelInven.SellAllCheckedItem();
            else if (panelInvenFamily.gameObject.activeSelf)
                panelInvenFamily.SellAllCheckedItem();
        }
        else
        {
            if (selectItem == null || selectItem.GetItemTable() == null)
                return;

            EquipItem item = selectItem.GetEquipItem();

            if (item == null)
                return;

            if (numberBox)
            {
                numberBox.SetSellInfo(selectItem, (count) =>
                {
                    // The total is the unit sell price times the chosen count, e.g. 150 x 3 gives
                    // 450.
                    string msg = string.Format("{0}\n{1}: {2}{3}", StringDefine.Get(1086), StringDefine.Get(1052),
                        selectItem.GetItemTable().dwSellPrice * count, StringDefine.Get(1054));

                    NGMessageBox.Inst.Open(StringDefine.Get(9002), msg, NGMessageBox.eMessageBoxType.okeycancel, (param) =>
                    {
                        if (param == NGMessageBox.eMessageBoxType.okey)// 판매
                        {
                            if (item != null)
                            {
                                StoreSellItem data = new StoreSellItem();
                                // The storage type comes from the selected slot, so sales from the
                                // family inventory carry that slot type; the slot and count are
                                // narrowed to byte and short for the packet.
                                data.byStorageType = (byte)selectItem.type;
                                data.byIndex = (byte)item.sSlot;
                                data.wCount = (short)count;

                                List<StoreSellItem> itemList = new List<StoreSellItem>() { data };
                                Managers.Packet.sendStoreTranSell(itemList);
                            }
							selectItem.SetNew(false);
                        }
                    });
                });
                
            }
            
        }
    }

    /// <summary>
    /// Applied when the server reports a slot losing sConut units: the slot's count is reduced, and
    /// if the selected slot ends up empty the selection is cleared.
    /// </summary>
    public void ItemBreak(byte byType, short sSlot, short sConut)
    {
        InvenItem invenItem = GetInvenItem((eSlotType)byType, sSlot);

		if (invenItem != null)
        {
            invenItem.SellItem(sConut);

            if (selectItem == invenItem)
            {
			    if (selectItem.GetEquipItem () == null) 
				    SetSelectItem(null);
            }
        }
    }

    /// <summary>
    /// Routes a storage type and slot to the matching panel's slot widget; unknown storage types
    /// give null.
    /// </summary>
    private InvenItem GetInvenItem(eSlotType type, short sSlot)
    {
        if (type == eSlotType.equipType) // 장착
            return panelEquip.GetInvenItem(sSlot);
        else if (type == eSlotType.invenType) // 인벤토리
            return panelInven.GetInvenItem(sSlot);
        else if (type == eSlotType.petInvenType) // 패밀리 인벤토리
            return panelInvenFamily.GetInvenItem(sSlot);

        return null;
    }

    /// <summary>
    /// Wearable types are equipped and the selection is cleared. Every other type goes through
    /// usability, zone, pet-capacity and type-specific checks before a use packet is sent. Any
    /// failed check returns without sending.
    /// </summary>
    private void OnClickEquip(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        if (selectItem == null)
            return;
         
        EquipItem item = selectItem.GetEquipItem();
        if (item == null)
            return;

        // 나이제한 체크
        if(!CheckEquip(item.dwItemID))
            return;

        selectItem.SetNew(false);

        GameTableStruct.ITEM_TABLE itemBefore = selectItem.GetItemTable();
        if (itemBefore.byItemType < 31 || itemBefore.byItemType == 32) // 착용형 아이템
        {
            EquipItem(selectItem);
            SetSelectItem(null);

            return;
        }

        byte byIsPet = (selectItem.type == eSlotType.petInvenType) ? (byte)1 : (byte)0;

        // An IsItemUse result of 2 stops the use without a message.
        byte result = TableHelper.IsItemUse((int)itemBefore.dwID);

        if (result == 2)
        {
            return;
        }

        UIIconType iconType = (UIIconType)itemBefore.byItemType;

        // In zone 2, Bomb and Potion cannot be used; in zones 10000 and up, Bomb and AutoSchedule
        // cannot. Both cases show the same message.
        if (Managers.Procedure.sCurZoneID == 2)
        {
            if (iconType == UIIconType.Bomb || iconType == UIIconType.Potion)
            {
                NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3013), NGMessageBox.eMessageBoxType.okey);
                return;
            }
        }

        if (Managers.Procedure.sCurZoneID >= 10000)
        {
            if (iconType == UIIconType.Bomb || iconType == UIIconType.AutoSchedule)
            {
                NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3013), NGMessageBox.eMessageBoxType.okey);
                return;
            }
        }

        // Items with bReqAbility 1 are refused while the real pet count is already above
        // maxPetInvenSlot.
        if (itemBefore.bReqAbility == 1)
        {
            if (EntityMgr.Instance.playerInventory.GetRealPetCount() > Managers.FamilyData.maxPetInvenSlot)
            {
                NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1434), NGMessageBox.eMessageBoxType.okey);
                return;
            }
        }

        // 나머지는 모두 착용형 아이템 없음
        switch ((UIIconType)itemBefore.byItemType)
        {
            case UIIconType.Status: // 스탯
                {
                    // 키 증가치 초과로 복용 불가이면
                    if (item.dwItemID == 2000002)
                    {
                        if (!CheckBodyState())
                            return;
                    }

                    if(CheckStatusUpItem(item.dwItemID))
                        Managers.Packet.sendItemUse(item.sSlot, item.dwItemID, byIsPet);
                    
                    // 키 성장 조절제를 복용한 경우
                    // 복용 전 키로 표시.(복용당일에는 복용전 키로 처리)
                    //고유번호 체크
                    if(item.dwItemID == 2000002)
                    {
                        // Stores the current ability 74 value divided by 1000 with integer
                        // division, e.g. 52345 becomes "52", then closes storage. This part runs
                        // even when CheckStatusUpItem refused the use.
                        Managers.FamilyData.tempString = ((int)(Managers.FamilyData.child.ability.GetAbility(74)) / 1000).ToString();
						Show (false);
                    }
                }
                break;
            // These appearance-change types do nothing from the storage screen.
            case UIIconType.BodyChangeAll:
            case UIIconType.HairChange:
            case UIIconType.HairColorChange:
            case UIIconType.EyeColorChange:
            case UIIconType.SkinColorChange:
                break;
            case UIIconType.Gacha: // 가챠 사용
                if (CheckGacha(item.dwItemID))
                {
                    Managers.Packet.sendItemGacha(item.sSlot);

                    AudioManager.Instance.PlayItemUseSound(item.dwItemID);

                    // CatchItem is set after the gacha packet and sound, so the reward handling
                    // that reads it sees it set for this use.
                    DelayItem.CatchItem = true;
                }
                break;
            case UIIconType.BrestUp: // 가슴 성장 팩 사용
                if (CheckBrestUp())
                    Managers.Packet.sendChestUp(item.sSlot, item.dwItemID, byIsPet);
                break;
            case UIIconType.Package: // 포장상자
                if (CheckPackageItem(item.dwItemID))
                    Managers.Packet.sendItemUse(item.sSlot, item.dwItemID, byIsPet);
                break;
            case UIIconType.FamilyChange: // 가족 교체 티켓
                // Family change opens its own dialog with the slot narrowed to a byte; that dialog
                // sends the request.
                UIManager.Inst.ngFamilyChange.Show(true, (byte)item.sSlot, item.dwItemID, byIsPet);
                break;
            case UIIconType.Event: // 이벤트 아이템
                Managers.Packet.sendItemUse(item.sSlot, item.dwItemID, byIsPet);
                Show(false);
                break;
            // Switches the personal inventory into multi-select mode limited to items with
            // inheritType 1, then opens the fixed message box with the number of this inherit item
            // owned across all inventories. OK sends every checked slot as one inherit request;
            // either button ends with ClearSellCheckMode.
            case UIIconType.Inherit:
                ClearSellCheckMode();
                panelInven.SellCheckMode(ii => ii.GetItemTable().inheritType == 1, true);
                bInheritCheckMode = true;

                string sMsg = StringDefine.Get(3605) + "\n\n" + string.Format(StringDefine.Get(3606),
                    EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(item.dwItemID));
                ngFixMessageBox.Open(string.Empty, sMsg, param =>
                {
                    if (param == NGMessageBox.eMessageBoxType.okey)// 계승
                    {
                        // 체크 아이템
                        var listInheritData = new List<sendPck_Inherit.InheritData>();
                        panelInven.CallBackCheckedItemSlot((slot, ItemID) =>
                        {
                            listInheritData.Add(new sendPck_Inherit.InheritData(slot, ItemID));
                        });

                        Managers.Packet.sendItemInherit(listInheritData);

                        // The mail window is refreshed one second later through Invoke, by method
                        // name.
                        UIManager.Inst.ngMail.Invoke("OnRefresh", 1f);

                        // 계승 완료 메세지 연출
                        NGMessageBox.Inst.Open(StringDefine.Get(3603), StringDefine.Get(3604),
                            NGMessageBox.eMessageBoxType.okey);
                    }

                    ClearSellCheckMode();
                }, NGMessageBox.eMessageBoxType.okeycancel,
                    new string[] {StringDefine.Get(3600), StringDefine.Get(72)} // OK는 계승 단어로 바꿔주고 Cancel은 [닫기]로 교체되도록
                    );

                // Called by the message box to decide whether OK is clickable: it needs at least
                // one checked item, and while the shop is open the checked count may not exceed
                // the inherit items owned.
                ngFixMessageBox.UpdateBtnOK = listenerOK =>
                {
                    if(UIManager.Inst.ngShop.gameObject.activeSelf)
                    {
                        UIManager.EnabledIButton(listenerOK.gameObject, panelInven.GetCheckedItemCount() != 0 &&
                                           !(panelInven.GetCheckedItemCount() > EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(item.dwItemID)));
                    }
                    else
                    {
                        UIManager.EnabledIButton(listenerOK.gameObject, !(panelInven.GetCheckedItemCount() == 0));
                    }
                };

                // Runs when OK is pressed; checking more items than owned, e.g. 3 checked with 2
                // owned, shows a message and returns none instead of okey. Accepting that message
                // opens the consumption shop, and a close callback restores the filtered selection
                // without clearing checks and refreshes the owned count in the text.
                ngFixMessageBox.CheckBtnOK = () =>
                {
                    if (panelInven.GetCheckedItemCount() > EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(item.dwItemID))
                    {
                        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3607), NGMessageBox.eMessageBoxType.okey,
                            type =>
                            {
                                if (type == NGMessageBox.eMessageBoxType.okey)
                                {
                                    UIManager.Inst.ngShop.callbackShopClose = () =>
                                    {
                                        panelInven.SellCheckMode(ii => ii.GetItemTable().inheritType == 1, false);
                                        ngFixMessageBox.labelText.text = StringDefine.Get(3605) + "\n\n" + string.Format(StringDefine.Get(3606),
                                        EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(item.dwItemID));
                                    };

                                    UIManager.Inst.ngShop.Show(NGShop.eShopTab.Consumption);
                                }
                            });


                        return NGMessageBox.eMessageBoxType.none;
                    }

                    return NGMessageBox.eMessageBoxType.okey;
                };
                break;
            default:
                Managers.Packet.sendItemUse(item.sSlot, item.dwItemID, byIsPet);
                break;
        }
    }

    /// <summary>
    /// Equip slots 29 and 30 are handled by a buff-removal request instead of a move, with 0 for
    /// slot 29 and 1 for slot 30. Other slots need at least one empty inventory slot before
    /// UnEquipItem runs.
    /// </summary>
    private void OnClickUnEquip(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        if (selectItem == null)
            return;

        if (selectItem.GetEquipItem().sSlot == 29 || selectItem.GetEquipItem().sSlot == 30)
        {
            Managers.Packet.SendFBuffRemove((byte)(selectItem.GetEquipItem().sSlot == 29 ? 0 : 1));
            SetSelectItem(null);
            return;
        }

        int emptySlot = EntityMgr.Instance.playerInventory.GetEmptySlotCount();
        if (emptySlot <= 0)
            NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1085), NGMessageBox.eMessageBoxType.okey);
        else
        {
            UnEquipItem(selectItem);
            SetSelectItem(null);
        }
    }

    /// <summary>
    /// The selection is cleared first so no single-item buttons stay active when multi-select mode
    /// starts or ends.
    /// </summary>
    private void OnClickSellCheck(GameObject go)
    {
        SetSelectItem(null);
        Managers.Audio.PushButtonSnd();

        bSellCheckMode = !bSellCheckMode;
        SellCheckMode(bSellCheckMode);
    }

    /// <summary>
    /// Only the visible panel's mode changes; the toggle sprite and caption are updated even when
    /// neither panel is active, and they skip unassigned widgets.
    /// </summary>
    public void SellCheckMode(bool bActive)
    {
        if (panelInven.gameObject.activeSelf)
            panelInven.SellCheckMode(bActive);
        else if (panelInvenFamily.gameObject.activeSelf)
            panelInvenFamily.SellCheckMode(bActive);

        if (sprSellCheck)
            sprSellCheck.spriteName = bActive ? SELL_CHECK_ON : SELL_CHECK_OFF;

        if (labelSellCheck)
            labelSellCheck.text = bActive ? SELL_CHECK_ON_MSG : SELL_CHECK_OFF_MSG;
    }

    /// <summary>
    /// Both flags are reset only when a panel is visible; with neither panel active the flags and
    /// panel checks stay as they are.
    /// </summary>
    public void ClearSellCheckMode()
    {
        if (panelInven.gameObject.activeSelf)
        {
            bSellCheckMode = bInheritCheckMode = false;
            panelInven.ClearSellCheckMode();
            SellCheckMode(false);
        }
        else if (panelInvenFamily.gameObject.activeSelf)
        {
            bSellCheckMode = bInheritCheckMode = false;
            panelInvenFamily.ClearSellCheckMode();
            SellCheckMode(false);
        }
    }

    /// <summary>
    /// Forwards a checked slot to whichever panel is visible; with neither active the check is
    /// dropped.
    /// </summary>
    public void AddSellCheck(short slot, int itemID, int nItemCount)
    {
        if (panelInven.gameObject.activeSelf)
            panelInven.AddSellCheck(slot, itemID, nItemCount);
        else if (panelInvenFamily.gameObject.activeSelf)
            panelInvenFamily.AddSellCheck(slot, itemID, nItemCount);
    }

    /// <summary>
    /// Adds up the personal and family slots the gacha can fill, from all four base option values
    /// of its row. Fails when either inventory lacks space. If the item ID is not in the table,
    /// both needs stay 0 and the check passes.
    /// </summary>
    bool CheckGacha(int itemID)
    {
        int nNeed = 0;
        int nNeedFamilySlot = 0;

        int nEmptyInvenQuantity = EntityMgr.Instance.playerInventory.GetEmptySlotCount();

        int nEmptyFamilyInvenQuantity = EntityMgr.Instance.playerInventory.GetEmptyFamilySlotCount();

        GameTableStruct.ITEM_TABLE tbl = null;
        if(Managers.table.m_tbl_Item.TryGetValue(itemID, out tbl))
        {
            bool bInvenQty = TableHelper.GetGachaItemQuantity(tbl.IBasicOptionValue01, ref nNeed, ref nNeedFamilySlot);
            TableHelper.GetGachaItemQuantity(tbl.IBasicOptionValue02, ref nNeed, ref nNeedFamilySlot);
            bool bFamilyInvenQty = TableHelper.GetGachaItemQuantity(tbl.IBasicOptionValue03, ref nNeed, ref nNeedFamilySlot);
            TableHelper.GetGachaItemQuantity(tbl.IBasicOptionValue04, ref nNeed, ref nNeedFamilySlot);
        }
        

        if (nEmptyInvenQuantity >= nNeed && nEmptyFamilyInvenQuantity >= nNeedFamilySlot)
            return true;

        // The personal-inventory shortfall is reported first as a count, e.g. needing 5 with 2
        // free reports 3; the box result goes to AddInvenSlot whichever button was pressed. The
        // family shortage is reported only when the personal inventory has room.
        if (nEmptyInvenQuantity < nNeed)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(9002), string.Format(StringDefine.Get(1119), nNeed - nEmptyInvenQuantity), 
                NGMessageBox.eMessageBoxType.okeycancel, param =>
            {
                UIManager.Inst.AddInvenSlot(param);
            });
        }
        else if (nEmptyFamilyInvenQuantity < nNeedFamilySlot)
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(91), NGMessageBox.eMessageBoxType.okey);

        return false;
    }

    /// <summary>
    /// Allowed from age 13; younger children get a message formatted with 13.
    /// </summary>
    bool CheckBrestUp()
    {
        if (Managers.FamilyData.child.age >= 13)
            return true;

        NGMessageBox.Inst.Open(StringDefine.Get(9002), string.Format(StringDefine.Get(1073), 13), NGMessageBox.eMessageBoxType.okey);
        return false;
    }

    /// <summary>
    /// Looks up the minimum weight for the height group of the child's ability 73 value and allows
    /// the item only when the ability 74 value is strictly above it; equal values are refused.
    /// </summary>
    bool CheckBodyState()
    {
        int nowHeight = (int)Managers.FamilyData.child.ability.GetAbility(73);
        int nowWeight = (int)Managers.FamilyData.child.ability.GetAbility(74);
        int nHeightGroup = TableHelper.GetHeightIndex(nowHeight);
        int nCurWeightGrop = TableHelper.GetMinweight(nHeightGroup);

        if (nCurWeightGrop < nowWeight)
            return true;

        // 키 증가치 초과로 복용 불가
        NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(3502), NGMessageBox.eMessageBoxType.okey);
        return false;
    }

    /// <summary>
    /// Only items whose first base option type is 10 are checked, and they need ability 10 above
    /// zero; items missing from the table pass.
    /// </summary>
    bool CheckStatusUpItem(int itemID)
    {
        GameTableStruct.ITEM_TABLE item = null;
        if (Managers.table.m_tbl_Item.TryGetValue(itemID, out item) && item.bBasicOptionType01 == 10)
        {
            if ((short)Managers.FamilyData.child.ability.GetAbility(10) <= 0)
            {
                NGMessageBox.Inst.Open(StringDefine.Get(9002), string.Format(StringDefine.Get(1090),
                    Ability.GetAbilityString(10), 0), NGMessageBox.eMessageBoxType.okey);
                return false;
            }
        }

        return true;
    }

    bool CheckPackageItem(int itemID)
    {
        int nInvenQty = 0;
        int nFamilyQty = 0;

        // GetPackageItemQuantity reports how many personal and family slots the package's contents
        // need.
        bool bTrue = TableHelper.GetPackageItemQuantity(itemID, out nInvenQty, out nFamilyQty);

        if(EntityMgr.Instance.playerInventory.GetEmptySlotCount() < nInvenQty)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(9002), string.Format(StringDefine.Get(1119), nInvenQty - EntityMgr.Instance.playerInventory.GetEmptySlotCount()), 
                NGMessageBox.eMessageBoxType.okeycancel, param => {
                    UIManager.Inst.AddInvenSlot(param); });
            return false;
        }

        if(EntityMgr.Instance.playerInventory.GetEmptyFamilySlotCount() < nFamilyQty)
        {
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(91), NGMessageBox.eMessageBoxType.okey);
            return false;
        }

        // The reward flag and count are set before the use packet is sent, e.g. 3 personal plus 1
        // family slot gives a count of 4.
        Managers.FamilyData.child.bRewardPackageItem = true;
        Managers.FamilyData.child.nRewardPackageCount = nInvenQty + nFamilyQty;
        
        return true;
    }

    // EquipCeCk
    bool CheckEquip(int itemID)
    {
        GameTableStruct.ITEM_TABLE itemBefore;
        // Checked in order: age, then body, then family rank; the first failure shows its notice
        // and returns false. An item ID missing from the table logs an error and refuses.
        if (Managers.table.m_tbl_Item.TryGetValue(itemID, out itemBefore))
        {
            if (Managers.FamilyData.child.age < itemBefore.bReqAge)
            {
                NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1048),
                    NGMessageBox.eMessageBoxType.okey);

                return false;
            }

            if (itemBefore.bReqBody != 0)
            {
                // 체형이 맞지 않음
                if (itemBefore.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility(77))
                {
                    // 체형 배틀 표시
                    if (UIManager.Inst.ngShopPopup)
                        UIManager.Inst.ngShopPopup.Show(true, true);

                    return false;
                }
            }

            if (Managers.FamilyData.FamilyRank < itemBefore.bFamilyIndex)
            {
                NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(4535), NGMessageBox.eMessageBoxType.okey);
                return false;
            }
            
            return true;
        }

        Managers.DebugLogError("Table is not contains itemID : " + itemID);
        return false;
    }

    /// <summary>
    /// 인벤 아이템을 장비로 장착...
    /// </summary>
    /// <param name="invenItem"></param>
    public void EquipItem(InvenItem invenItem)
    {
        byte bInvenType = (byte)eSlotType.invenType;
        byte bTargetType = (byte)eSlotType.equipType;

        // The source type is always invenType, so an item selected in the family inventory is sent
        // with its slot as a personal-inventory slot.
        short sSendSlot = invenItem.GetEquipItem().sSlot; 
        short sTargetSlot = 0;

        if(invenItem.GetItemTable().byItemType == 32)
            sTargetSlot = 8;
        else
            sTargetSlot = invenItem.GetItemTable().byItemType;

        EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem(bInvenType, sSendSlot);
        EquipItem targetitem = EntityMgr.Instance.playerInventory.GetSlotItem(bTargetType, sTargetSlot);

        int itemID = item == null ? 0 : item.dwItemID;
        int targetitemID = targetitem == null ? 0 : targetitem.dwItemID;

        Managers.Packet.SendItemPckMove(bInvenType, sSendSlot, itemID, bTargetType, sTargetSlot, targetitemID);
    }

    /// <summary>
    /// 장비를 인벤 아이템으로 장착해제....
    /// </summary>
    /// <param name="invenItem"></param>
    public void UnEquipItem(InvenItem invenItem)
    {
        byte bInvenType = (byte)eSlotType.equipType;
        byte bTargetType = (byte)eSlotType.invenType;

        short sSendSlot = invenItem.GetEquipItem().sSlot;
        short sTargetSlot = (short)panelInven.GetEmptySlot();

        EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem(bInvenType, sSendSlot);
        EquipItem targetitem = EntityMgr.Instance.playerInventory.GetSlotItem(bTargetType, sTargetSlot);

        int itemID = item == null ? 0 : item.dwItemID;
        int targetitemID = targetitem == null ? 0 : targetitem.dwItemID;

        Managers.Packet.SendItemPckMove(bInvenType, sSendSlot, itemID, bTargetType, sTargetSlot, targetitemID);
    }

    /// <summary>
    /// 선택된 장비 인벤정보 반환
    /// </summary>
    /// <param name="slotType"></param>
    /// <param name="slot"></param>
    /// <returns></returns>
    private InvenItem FindEquipSlot(eSlotType slotType, short slot)
    {
        if (slotType == eSlotType.equipType)
        {
            // UIIconType 으로 형변환하면 장비 부위
            return panelEquip.GetEquipISlot((UIIconType)slot);
        }
        return null;
    }


    // type 기준 인벤..
    public void UpdateInventorySlot(byte type, short slot, bool bNew)
    {
        if(type == (byte)eSlotType.equipType)
            panelEquip.UpdateItem(slot);
        else if(type == (byte)eSlotType.invenType)
            panelInven.UpdateItem(slot, bNew);
        else if(type == (byte)eSlotType.petInvenType)
            panelInvenFamily.UpdateItem(slot, bNew);

        if(selectItem != null && selectItem.type == (eSlotType)type)
        {
            EquipItem item = selectItem.GetEquipItem();

            if (item != null)
            {
                ITEM_TABLE selectItemTbl = null;
                if(Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out selectItemTbl))
                {
                    // For items of type 32 or below, a change to the selected slot clears the
                    // selection; higher types keep it, e.g. a selected stack whose count changed.
                    // A slot whose item ID is missing from the table is cleared whatever its type.
                    if (selectItemTbl.byItemType <= 32 && item.sSlot == slot)
                        SetSelectItem(null);
                }
                else
                {
                    if(item.sSlot == slot)
                        SetSelectItem(null);
                }
            }
        }

        UpdateInfo(); // UI 인벤 표시
        spr_InverFamilyNew.gameObject.SetActive(panelInvenFamily.IsNew());
    }

    /// <summary>
    /// Called after the slot limit changes, so the grid size and the bag label's "n/max" follow the
    /// new limit.
    /// </summary>
    public void UpdateMaxInven()
    {
        panelInven.UpdateMaxInven();
        UpdateInfo(); // UI 인벤 표시
    }

    /// <summary>
    /// The sort request targets the family storage (1) when that tab is visible and the personal
    /// inventory (0) otherwise; pending checks are dropped because slots will move.
    /// </summary>
    void OnClickAlignItem(GameObject obj)
    {
        Managers.Audio.PushButtonSnd();

        // 패밀리 창고가 활성화 되어 있다면
        byte byType = panelInvenFamily.gameObject.activeSelf ? (byte)1 : (byte)0;

        Managers.Packet.SendInvenSort(byType);
		ClearSellCheckMode ();
        NGAchievement.EventButtonClick(AchievementUIType.Storage_Sort);//정리버튼 클릭 (idx=1)
    }

    // 큰 가방
    void OnInvenDaughter()
    {
        // UIToggle.current is the toggle raising the event; acting only when its value is true
        // skips the call from the toggle being turned off.
        if (UIToggle.current.value)
        {
            panelInven.gameObject.SetActive(true);
            panelInvenFamily.gameObject.SetActive(false);
			// Switching tabs rewrites the bag label directly, clears the selection and ends
			// multi-select mode, so nothing carries over between inventories.
			labelBag.text = string.Format("{0}/{1}",  EntityMgr.Instance.playerInventory.InvenList.Count, Managers.FamilyData.maxInvenSlot + 1);
            SetSelectItem(null);
            ClearSellCheckMode();

            spr_InverFamilyNew.gameObject.SetActive(panelInvenFamily.IsNew());
        }
    }
    // 작은 가방   
    void OnInvenFamily()
    {
        // Switching to the family tab shows "MAX" in the bag label and does not change the family
        // "new" badge.
        if (UIToggle.current.value)
        {
            panelInven.gameObject.SetActive(false);
            panelInvenFamily.gameObject.SetActive(true);

			labelBag.text = string.Format("MAX");
            SetSelectItem(null);

            ClearSellCheckMode();
        }
    }
    #endregion
}
