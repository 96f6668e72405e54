/*
 * Drives the pet management screen. It mirrors pet items from the player inventory, plus a single
 * egg, into dicPetData, then builds one list object per entry into dicNGPet. ChangeState switches
 * between sub-panels according to the ePetMenu state. Most actions read the shared ngPetSelect and
 * state, then either send a request through Managers.Packet or open an NGMessageBox. Public
 * methods such as UpdatePetData, AddEggData, EnchantResult, ComposeResult and UpdateSummonPetInfo
 * take in new results and refresh the data and the list. InitPet and ShowHatching fill
 * ngPetResult, rebuild the list and pick the starting menu; the hatching menu then counts down in
 * Update and ends in funcHatching.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGPetPanel : MonoBehaviour{
    /// <summary>
    /// Caps used by the enchant and compose checks: a pet qualifies as compose material only at
    /// level MAX_PET_LEVEL with enchant MAX_PET_ENCHANT, and grade MAX_PET_GRADE blocks further
    /// merging.
    /// </summary>
    public const int MAX_PET_LEVEL = 20;
    public const int MAX_PET_ENCHANT = 5;
    public const int MAX_PET_GRADE = 4;
    public const byte MAX_EGG_LEVEL = 5;
    /// <summary>
    /// Used by the tutorial helpers as a dictionary slot key, not compared with any pet index.
    /// </summary>
    private const int DEFAULT_PET_ID = 0;
    /// <summary>
    /// Slot value meaning no equipped pet: UnEquipPet summons with it, and ComposeResult resets
    /// byEquipPetSlot to it.
    /// </summary>
    private const byte DEFAULT_PET_SLOT = 100;
    /// <summary>
    /// Seconds the hatching menu waits in Update before funcHatching closes the panel.
    /// </summary>
    private const float HATCHING_TIME = 8f;
    /// <summary>
    /// Inventory slots at or above this value are skipped when mirroring and counting pets. It is
    /// also the ceiling for buying slots, where maxPetInvenSlot + 1 must stay below it.
    /// </summary>
    private const byte MAX_PET_SLOT_COUNT = 30;
    /// <summary>
    /// Ruby balance checked locally before a slot purchase; the price shown in the prompt comes
    /// from TableHelper instead.
    /// </summary>
    private const byte ADD_PET_SLOT_RUBY = 5;
    public static string YELLOW_FONT_COLOR = "[fec771]";
    public static string BULE_FONT_COLOR = "[54f8e4]";
    /// <summary>
    /// Key for the single egg entry in both dictionaries. It lies far above the pet slot range
    /// below MAX_PET_SLOT_COUNT, so it cannot collide with a real slot.
    /// </summary>
    public static short EGG_SLOT = 9999;
    public NGPetSelectPanel ngSelectPanel;
    public NGPetEnchantPanel ngEnchantPanel;
    public NGPetResultPanel ngResultPanel;
    public GameObject listPanelObject;
    public NGPet basePet;
    public UILabel uiLabelGold;
    public UILabel uiLabelRuby;
    public UILabel uiLabelTiarra;
    public UILabel uiLabelPetCount;
    public UILabel uiLabelPosition;
    public UIButton uiButtonOptionChange;
    public UIButton uiButtonSell;
    public UIButton uiButtonPosition;
    /// <summary>
    /// Current menu. SetPetData, UpdateButtonState, UpdatePetList and SetPetEat all branch on it.
    /// </summary>
    ePetMenu state;
    public NGPetPanelEat petPanelEat;
    /// <summary>
    /// Highlighted pet that most actions act on; it may point at a list object or at ngPetResult.
    /// </summary>
    [HideInInspector]public NGPet ngPetSelect;
    public NGPet ngPetResult;
    /// <summary>
    /// Egg kept across rebuilds: AddEggData creates it once, and InitPetData re-adds it under
    /// EGG_SLOT after clearing the dictionary.
    /// </summary>
    PetData eggData;
    public NGPetTooltip ngPetTooltip;
    public NGPetHatching ngPetHatching;
    /// <summary>
    /// Slot key to data. InitPetData rebuilds it from the inventory, and UpdatePetData, AddEggData
    /// and SetEquipedPet patch it.
    /// </summary>
    public Dictionary<short,PetData> dicPetData = new Dictionary<short,PetData>();
    /// <summary>
    /// Slot key to list object, filled by CreatePetObject. An entry whose data has dwIndex 0 is
    /// stored under EGG_SLOT whatever key its data came from.
    /// </summary>
    public Dictionary<short,NGPet> dicNGPet = new Dictionary<short,NGPet>();
    int nPetCnt;
    int nHatchingPetID;
    /// <summary>
    /// True while ngEnchantPanel is active; SetEquipedPet then leaves that panel's pet data alone.
    /// </summary>
    public bool bEnchantMode;
    /// <summary>
    /// While true, Update counts fDelta down; SetPetData sets it in the hatching menu.
    /// </summary>
    public bool bHatchingMode;
    float fDelta;
    /// <summary>
    /// When false, SetEquipedPet keeps the current selection instead of loading the equipped pet.
    /// funcClose clears it before returning to the list, and OnDisable sets it back.
    /// </summary>
    bool bEquipedPet = true;
    void OnEnable()
    {
        UIManager.Inst.ShowUI(UIManager.NGType.PetPanel,true);
    }
    void OnDisable()
    {
        // Reset so the next InitPet after reopening shows the equipped pet again.
        bEquipedPet = true;
        UIManager.Inst.ShowUI(UIManager.NGType.PetPanel,false);
        UIManager.Inst.SetEscClose(UIManager.NGType.PetPanel,false,null);
    }
    void Start()
    {
        UpdateMyStats();
    }
    void Update()
    {
        // Counts down from HATCHING_TIME. At 60 frames per second, about 480 frames pass before
        // funcHatching runs once.
        if(bHatchingMode){
            fDelta -= Time.deltaTime;
            if(fDelta <= 0){
                funcHatching();
                bHatchingMode = false;
            }
        }
    }
    public void EscClose()
    {
        funcClose();
    }
    public void InitPet()
    {
        // Cleared first because in the common tutorial SetEquipedPet returns early and leaves it
        // null.
        ngPetSelect = null;
        gameObject.SetActive(true);
        UIManager.Inst.SetEscClose(UIManager.NGType.PetPanel,true,EscClose);
        if(ngPetTooltip){
            ngPetTooltip.gameObject.SetActive(false);
        }
        if(ngPetHatching){
            ngPetHatching.gameObject.SetActive(false);
        }
        // SetEquipedPet runs before UpdatePetObject so the equipped pet's entry, which InitPetData
        // skips, is already in dicPetData when list objects are built. ChangeState comes last so
        // the Select layout applies to the finished list.
        SetEquipedPet();
        UpdatePetObject();
        ChangeState(ePetMenu.Select);
    }
    void UpdatePetObject()
    {
        // nPetCnt ends as the number of entries; actual placement is left to the grid reposition
        // below.
        nPetCnt = 0;
        foreach(KeyValuePair<short,PetData> item in dicPetData){
            CreatePetObject(nPetCnt,item.Key,item.Value);
            nPetCnt++;
        }
        if(listPanelObject){
            // Makes the grid lay out newly added or reused children on its next update.
            UIGrid grid = listPanelObject.GetComponentInChildren<UIGrid>();
            if(grid){
                grid.repositionNow = true;
            }
        }
    }
    /// <summary>
    /// Reuses the child named Pet&lt;key&gt; under the list's first child when present; for key 3
    /// that is Pet3. Otherwise it clones basePet and points the clone's UIButtonMessage components,
    /// inactive ones included, at this object. Either way it refreshes the NGPet info and registers
    /// the object in dicNGPet.
    /// </summary>
    void CreatePetObject(int index,short key,PetData data)
    {
        if(listPanelObject == null)return;
        bool bExist = false;
        Transform parent = listPanelObject.transform.GetChild(0);
        Transform t = parent.FindChild("Pet" + key.ToString());
        GameObject go;
        if(t != null){
            go = t.gameObject;
            bExist = true;
        }else{
            go = Instantiate(basePet.gameObject) as GameObject;
        }
        if(go){
            if(!bExist){
                go.name = "Pet" + key.ToString();
                if(parent){
                    go.transform.parent = parent;
                }
                UIButtonMessage[] comps = go.GetComponentsInChildren<UIButtonMessage>(true);
                foreach(UIButtonMessage comp in comps){
                    if(comp != null){
                        comp.target = this.gameObject;
                    }
                }
            }
            NGPet[] ngComps = go.GetComponentsInChildren<NGPet>(true);
            foreach(NGPet comp in ngComps){
                if(comp != null && data != null){
                    // dwIndex 0 marks the egg: its icon name is taken from its level, and it is
                    // registered under EGG_SLOT.
                    if(data.dwIndex == 0){
                        data.szIconName = data.GetEggIcon(data.byLevel);
                        comp.SetPetInfo(data);
                        AddNGPetList(EGG_SLOT,comp);
                    }else{
                        comp.SetPetInfo(data);
                        AddNGPetList(key,comp);
                    }
                }
            }
            go.SetActive(true);
        }
    }
    public void InitPetData()
    {
        // Starts from empty and puts the egg back under EGG_SLOT. It then adds each inventory pet
        // below MAX_PET_SLOT_COUNT except the equipped one, which SetEquipedPet loads.
        ClearListPetData();
        AddPetData(EGG_SLOT,eggData);
        foreach(KeyValuePair<short,EquipItem> pair in EntityMgr.Instance.playerInventory.PetItemList){
            if(pair.Value == null)continue;
            // Filters on the item's own sSlot, but stores the entry under the dictionary key.
            if(pair.Value.sSlot >= MAX_PET_SLOT_COUNT){
                continue;
            }
            if(pair.Key == Managers.FamilyData.byEquipPetSlot){
            }else{
                PetData tdata = CreatePetData(pair.Value,1);
                if(tdata != null){
                    AddPetData(pair.Key,tdata);
                }
            }
        }
    }
    PetData CreatePetData(EquipItem item,byte byStorageType)
    {
        // dwPosEnchant packs values in decimal digits, split by integer division. For 12345678:
        // enchant = 12345600, pos = 12300000, and propValue = 78, the last two digits. percent1 =
        // 1.23 comes from the digits above the fifth. percent2 = (12345600 - 12300000) / 10000 =
        // 4.56 comes from the middle three digits, with possible float rounding. Every caller
        // passes storage type 1.
        int enchant = item.dwPosEnchant / 100 * 100;
        int pos = enchant / 100000 * 100000;
        int propValue = item.dwPosEnchant - enchant;
        float percent1 = pos / 10000000.0f;
        float percent2 = (enchant - percent1 * 10000000.0f) / 10000f;
        PetData data = new PetData(item,propValue,percent1,percent2,byStorageType);
        return data;
    }
    public void AddEggData(byte level,int exp)
    {
        // The first call creates and stores the egg. Later calls update it in place, play the
        // level-up effect when the level differs, store it again and rebuild the list so the egg
        // object shows the new values.
        if(eggData == null){
            eggData = new PetData(level,exp);
            AddPetData(EGG_SLOT, eggData);
        }else{
            if(eggData.byLevel != level){
                LevelUpEffect();
                eggData.szIconName = eggData.GetEggIcon(eggData.byLevel);
            }
            eggData.byLevel = level;
            eggData.dwExp = exp;
            AddPetData(EGG_SLOT, eggData);
            UpdatePetObject();
        }
        // Refreshes the visible sub-panel for the current selection, which may be the egg.
        if(ngPetSelect != null){
            SetPetData(ngPetSelect);
        }
    }
    void LevelUpEffect()
    {
        if(ngSelectPanel){
            ngSelectPanel.StartLevelUpEffect();
        }
    }
    public void AddPetData(short slot,PetData data)
    {
        // Inserts or overwrites; a null value is stored as given.
        if(!dicPetData.ContainsKey(slot)){
            dicPetData.Add(slot,data);
        }else{
            dicPetData[slot] = data;
        }
    }
    public void RemovePetData(short slot)
    {
        // Drops the data entry and destroys the slot's list object; slots that are not present are
        // ignored.
        if(dicPetData != null){
            bool bRemove = dicPetData.Remove(slot);
        }
        RemoveNGPetList(slot);
    }
    PetData GetPetData(short slot)
    {
        if(dicPetData.ContainsKey(slot)){
            return dicPetData[slot];
        }
        return null;
    }
    void AddNGPetList(short slot,NGPet ngPet)
    {
        if(dicNGPet != null && ngPet != null){
            if(!dicNGPet.ContainsKey(slot)){
                dicNGPet.Add(slot,ngPet);
            }else{
                dicNGPet[slot] = ngPet;
            }
        }
    }
    void RemoveNGPetList(short slot)
    {
        if(dicNGPet != null){
            if(dicNGPet.ContainsKey(slot)){
                if(dicNGPet[slot] != null){
                    // DestroyImmediate removes the object at once, so a later FindChild for the
                    // same Pet<key> name in this frame cannot return it.
                    DestroyImmediate(dicNGPet[slot].gameObject);
                }
                bool bRemove = dicNGPet.Remove(slot);
            }
        }
    }
    public NGPet GetNGPet(short slot)
    {
        if(dicNGPet != null){
            if(dicNGPet.ContainsKey(slot)){
                return dicNGPet[slot];
            }
        }
        return null;
    }
    public void UpdatePetData(byte byType,short slot)
    {
        // Only type 1 below MAX_PET_SLOT_COUNT touches data; 1 is the storage type passed to
        // CreatePetData and sent when selling. A count at or below 0, or a slot gone from the
        // inventory, removes the entry. The equipped slot is rebuilt through SetEquipedPet, which
        // also loads it into ngPetResult.
        if(byType == 1 && slot < MAX_PET_SLOT_COUNT){
            if(EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(slot)){
                EquipItem eItem = EntityMgr.Instance.playerInventory.PetItemList[slot];
                if(eItem.sItemCount <= 0){
                    RemovePetData(slot);
                    SetEquipedPet();
                }else{
                    if(slot == Managers.FamilyData.byEquipPetSlot){
                        SetEquipedPet();
                    }else{
                        PetData td = CreatePetData(EntityMgr.Instance.playerInventory.PetItemList[slot],1);
                        if(td != null){
                            AddPetData(slot,td);
                        }
                    }
                }
            }else{
                RemovePetData(slot);
                SetEquipedPet();
            }
            UpdatePetObject();
        }
        // Whatever the type, the visible sub-panel is refreshed. Select updates potions and, for a
        // pet slot, its info. Result reloads ngPetResult from the new data.
        switch(state){
        case ePetMenu.Select:
            ngSelectPanel.UpdatePotion();
            NGPet ngPet = byType == 1 ? GetNGPet(slot) : null;
            if(ngPet != null){
                ngSelectPanel.SetInfo(ngPet);
            }
            break;
        case ePetMenu.Result:
            if(byType == 1 && slot < MAX_PET_SLOT_COUNT){
                PetData data = GetPetData(slot);
                if(data != null && ngPetResult != null){
                    ngPetResult.SetPetInfo(data);
                    ngResultPanel.SetResultData(ngPetResult);
                }
            }
            break;
        default:break;
        }
    }
    public void SetEquipedPet()
    {
        if(Managers.FamilyData.bCommonTutorial)return;
        // The selection becomes ngPetResult. With bEquipedPet set, the equipped pet is loaded into
        // it: a zero count removes that slot, a found item is rebuilt, and a missing slot shows
        // the egg and clears the equipped entry. With bEquipedPet false, the Compose menu
        // reselects the enchant panel's source pet instead.
        ngPetSelect = ngPetResult;
        if(bEquipedPet){
            if(EntityMgr.Instance.playerInventory.PetItemList.ContainsKey((short)Managers.FamilyData.byEquipPetSlot)){
                EquipItem eItem = EntityMgr.Instance.playerInventory.PetItemList[(short)Managers.FamilyData.byEquipPetSlot];
                if(eItem != null){
                    // Only a count of exactly 0 is removed here, while UpdatePetData removes any
                    // count at or below 0.
                    if(eItem.sItemCount == 0){
                        RemovePetData(Managers.FamilyData.byEquipPetSlot);
                    }else{
                        PetData td = CreatePetData(eItem,1);
                        if(ngPetSelect != null && td != null){
                            ngPetSelect.SetPetInfo(td);
                            // Stored under the data's own wSlot rather than under byEquipPetSlot.
                            AddPetData(td.wSlot,td);
                        }
                    }
                }
            }else{
                PetData edata = GetPetData(EGG_SLOT);
                if(edata != null){
                    if(ngPetSelect != null){
                        ngPetSelect.SetPetInfo(edata);
                        AddPetData(EGG_SLOT,edata);
                    }
                }
                // Removing a key that is not present does nothing in either dictionary, including
                // when byEquipPetSlot is DEFAULT_PET_SLOT.
                RemovePetData(Managers.FamilyData.byEquipPetSlot);
            }
        }else{
            if(state == ePetMenu.Compose){
                ngPetSelect = ngEnchantPanel.ngPetSrc;
            }
        }
        UpdatePetEquip();
        UpdateButtonState(ngPetSelect);
        // Skipped in enchant menus so the enchant panel keeps the pet it is working on.
        if(!bEnchantMode){
            SetPetData(ngPetSelect);
        }
        SetPetEat();
    }
    public void funcClose()
    {
        // Tutorial 11 bypasses the menu logic and hands off to the end sequence.
        if (Managers.FamilyData.IsTutorial(11))
        {
            gameObject.SetActive(false);
            ClearPetObjects();
            UIManager.Inst.ngEndDirect.funcEnd();
            return;
        }
        // Select closes the panel and releases loaded textures. Hatching finishes the hatch early.
        // Any other menu copies the selection into ngPetResult, then returns to Select with
        // bEquipedPet cleared so the current pet stays shown.
        switch (state)
        {
            case ePetMenu.Select: SetPetData(null);
                gameObject.SetActive(false);
                ClearPetObjects();
                // Every UITexture under the panel, inactive ones included, loses its texture
                // reference before TextureLoader.Clear runs.
                UITexture[] components = gameObject.GetComponentsInChildren<UITexture>(true);
                foreach (UITexture comp in components)
                    comp.mainTexture = null;
                TextureLoader.Clear();
                break;
            case ePetMenu.Hatching: funcHatching(); break;
            default:
                if (ngPetResult != null)
                {
                    if (ngPetSelect != null)
                    {
                        ngPetResult.SetPetInfo(ngPetSelect.petData);
                    }
                }
                bEquipedPet = false;
                InitPet(); break;
        }
    }
    void ClearPetObjects()
    {
        // Destroy is deferred to the end of the frame. The dictionary can therefore be cleared at
        // once, and the child loop below sees a stable childCount. Only active children of the
        // list container are destroyed; inactive ones stay.
        if(dicNGPet != null){
            foreach(NGPet ngPet in dicNGPet.Values){
                if(ngPet != null){
                    Destroy(ngPet.gameObject);
                }
            }
            dicNGPet.Clear();
        }
        if(listPanelObject){
            Transform t = listPanelObject.transform.GetChild(0);
            for(int i = 0; i<t.transform.childCount; i++){
                Transform tEach = t.transform.GetChild(i);
                if(tEach != null){
                    if(tEach.gameObject.activeSelf){
                        Destroy(tEach.gameObject);
                    }
                }
            }
        }
    }
    void ClearListPetData()
    {
        if(dicPetData != null){
            dicPetData.Clear();
        }
    }
    void UpdateMyStats()
    {
        UpdateGold();
        UpdateRuby();
        UpdateTiarra();
        UpdatePetCount();
        // Re-schedules itself, so after Start the labels are polled every 0.5 seconds. A label
        // changes and pulses only when its formatted text differs.
        Invoke("UpdateMyStats",0.5f);
    }
    void UpdateGold()
    {
        if (uiLabelGold != null)
        {
            // Group separators with at least one digit: 1234567 shows as 1,234,567, and 0 shows as
            // 0.
            string temp = string.Format("{0:###,###,##0}",Managers.FamilyData.gold);
            if (uiLabelGold.text != temp)
            {
                uiLabelGold.text = temp;
                PlayScale(uiLabelGold.gameObject);
            }
        }
    }
    void UpdateRuby()
    {
        if (uiLabelRuby != null)
        {
            string temp = string.Format("{0:###,###,##0}",Managers.FamilyData.ruby);
            if (uiLabelRuby.text != temp)
            {
                uiLabelRuby.text = temp;
                PlayScale(uiLabelRuby.gameObject);
            }
        }
    }
    void UpdateTiarra()
    {
        if (uiLabelTiarra != null)
        {
            string temp = string.Format("{0:###,###,##0}",NGStatus.ActingPower);
            if (uiLabelTiarra.text != temp)
            {
                uiLabelTiarra.text = temp;
                PlayScale(uiLabelTiarra.gameObject);
            }
        }
    }
    public void UpdatePetCount()
    {
        if (uiLabelPetCount != null)
        {
            int cnt = 0;
            int maxcnt = 0;
            foreach(EquipItem eItem in EntityMgr.Instance.playerInventory.PetItemList.Values){
                if(eItem != null){
                    if(eItem.sSlot >= MAX_PET_SLOT_COUNT)continue;
                    cnt++;
                }
            }
            // Capacity shown is maxPetInvenSlot + 1; a value of 9 gives a label such as 4/10.
            // Items at or above MAX_PET_SLOT_COUNT are not counted.
            maxcnt = (int)Managers.FamilyData.maxPetInvenSlot + 1;
            string temp = string.Format("{0}/{1}",cnt,maxcnt);
            if (uiLabelPetCount.text != temp)
            {
                uiLabelPetCount.text = temp;
                PlayScale(uiLabelPetCount.gameObject);
            }
        }
    }
    void PlayScale(GameObject go)
    {
        // Restarts the scale tween from its beginning so repeated changes pulse again; an object
        // without a TweenScale is left as is.
        TweenScale tw = go.GetComponent<TweenScale>();
        if (tw != null)
        {
            tw.ResetToBeginning();
            tw.PlayForward();
        }
    }
    public void TiarraButton()
    {
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Tiara);
    }
    public void RubyButton()
    {
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
    }
    public void GoldButton()
    {
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
    }
    public void PetCountButton()
    {
        // Refuses when ngShop.CheckShopBuying returns true, or when capacity already reaches
        // MAX_PET_SLOT_COUNT; maxPetInvenSlot 29 gives 30 and is refused. Otherwise it asks for
        // confirmation with the TableHelper price and continues in funcAddPetSlot.
        if(UIManager.Inst.ngShop.CheckShopBuying())return;
        if(Managers.FamilyData.maxPetInvenSlot+1 >= MAX_PET_SLOT_COUNT){
            NGMessageBox.Inst.Open(string.Empty,StringDefine.Get(1116),NGMessageBox.eMessageBoxType.okey,null);
            return;
        }
        int ruby = TableHelper.GetUseRuby(7);
        NGMessageBox.Inst.Open(
            string.Empty,
            string.Format(StringDefine.Get(1220),ruby),
            NGMessageBox.eMessageBoxType.okeycancel,
            funcAddPetSlot);
    }
    void funcAddPetSlot(NGMessageBox.eMessageBoxType type)
    {
        // Only the okey result acts. Below ADD_PET_SLOT_RUBY rubies, a notice opens and closing it
        // opens the ruby shop; otherwise the request is sent if Managers.Packet exists.
        if(type == NGMessageBox.eMessageBoxType.okey){
            if(Managers.FamilyData.ruby < ADD_PET_SLOT_RUBY){
                NGMessageBox.Inst.Open(
                    string.Empty,
                    StringDefine.Get(3027),
                    NGMessageBox.eMessageBoxType.okey,
                    delegate(NGMessageBox.eMessageBoxType param){
                        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
                    }
                );
                return;
            }
            if(Managers.Packet){
                Managers.Packet.sendItemAddPetSlot();
            }
        }
    }
    public void funcTooltip()
    {
        // Only works in Select. It finds the PET_TABLE row for the selected pet's index and level
        // to fill tooltip slots 0 and 1 and hide every sub-panel. It then finds the
        // PETUPGRADE_TABLE row for its index and enchant to fill slot 2, or passes -1 when none
        // matches. If no PET_TABLE row matches, the sub-panels stay visible.
        if(state != ePetMenu.Select)return;
        if(ngPetTooltip){
            if(ngPetSelect != null){
                foreach(GameTableStruct.PET_TABLE table in Managers.table.m_tbl_Pet.Values){
                    if(table.dwPetID == ngPetSelect.dwIndex && (int)table.bPetLv == (int)ngPetSelect.byLevel){
                        ngPetTooltip.SetTooltip(table.wBasicOptionType1,0);
                        ngPetTooltip.SetTooltip(table.wBasicOptionType2,1);
                        if(ngSelectPanel){
                            ngSelectPanel.gameObject.SetActive(false);
                        }
                        if(ngEnchantPanel){
                            ngEnchantPanel.gameObject.SetActive(false);
                        }
                        if(ngResultPanel){
                            ngResultPanel.gameObject.SetActive(false);
                        }
                        if(petPanelEat != null){
                            petPanelEat.gameObject.SetActive(false);
                        }
                        break;
                    }
                }
                bool bFind = false;
                foreach(GameTableStruct.PETUPGRADE_TABLE table in Managers.table.m_tbl_PetUpgrade.Values){
                    if(table.dwPetID == ngPetSelect.dwIndex && (int)table.bUpgradeValue == (int)ngPetSelect.nEnchant){
                        ngPetTooltip.SetTooltip(table.wUpOptionType,2);
                        bFind = true;
                        break;
                    }
                }
                if(!bFind){
                    ngPetTooltip.SetTooltip(-1,2);
                }
            }
        }
    }
    public void funcOptionChange(GameObject go)
    {
        // Enters OptionChange only when ngEnchantPanel.IsOptionChange agrees; with nothing
        // selected, a notice opens instead.
        if(ngPetSelect != null){
            if(ngEnchantPanel != null){
                if(ngEnchantPanel.IsOptionChange()){
                    ChangeState(ePetMenu.OptionChange);
                }
            }
        }else{
            NGMessageBox.Inst.Open(string.Empty,StringDefine.Get(1222),NGMessageBox.eMessageBoxType.okey,null);
        }
    }
    public void funcSell()
    {
        if(ngPetSelect != null){
            // A pet that IsEatingPet reports busy cannot be sold. Otherwise a confirmation shows
            // its name and table price, and funcSellPet sends the sale.
            if(IsEatingPet(ngPetSelect.wSlot)){
                NGMessageBox.Inst.Open(StringDefine.Get(3500),StringDefine.Get(1426),NGMessageBox.eMessageBoxType.okey,null);
                return;
            }
            if(ngPetSelect != null){
                NGMessageBox.Inst.Open(string.Empty,string.Format(StringDefine.Get(1221),ngPetSelect.szName,GetSellPrice(ngPetSelect)),NGMessageBox.eMessageBoxType.okeycancel,funcSellPet);
            }
        }else{
            NGMessageBox.Inst.Open(string.Empty,StringDefine.Get(1222),NGMessageBox.eMessageBoxType.okey,null);
        }
    }
    int GetSellPrice(NGPet ngPet)
    {
        // Takes the item table's dwSellPrice for the pet's index; the result is 0 when ngPet is
        // null or the index is not in the table.
        int nPrice = 0;
        if(ngPet != null){
            GameTableStruct.ITEM_TABLE iTable = null;
            if(Managers.table.m_tbl_Item.TryGetValue(ngPet.dwIndex,out iTable)){
                nPrice = (int)iTable.dwSellPrice;
            }
        }
        return nPrice;
    }
    void funcSellPet(NGMessageBox.eMessageBoxType type)
    {
        if(type == NGMessageBox.eMessageBoxType.okey){
            if(ngPetSelect != null){
                StoreSellItem ssi = new StoreSellItem();
                // Storage type 1 matches the value CreatePetData uses for pet items; a single unit
                // of the selected slot is sold.
                ssi.byStorageType = 1;
                ssi.byIndex = (byte)ngPetSelect.wSlot;
                ssi.wCount = 1;
                List<StoreSellItem> list = new List<StoreSellItem>();
                list.Add(ssi);
                Managers.Packet.sendStoreTranSell(list);
            }
        }
    }
    public void funcRelease(GameObject go)
    {
        if(ngPetSelect != null){
            if(IsEatingPet(ngPetSelect.wSlot)){
                NGMessageBox.Inst.Open(StringDefine.Get(3500),StringDefine.Get(1426),NGMessageBox.eMessageBoxType.okey,null);
                return;
            }
            // Sends a zero position for the slot and removes the pet from petContainer. The
            // position button then switches back to set-position mode, matching what
            // UpdateButtonState shows for a pet not in the container.
            Managers.Packet.sendItemPetPosition((byte)ngPetSelect.wSlot,0,0);
            if(EntityMgr.Instance.petContainer != null){
                EntityMgr.Instance.petContainer.ForceRemovePet(ngPetSelect.wSlot);
            }
            // A pet with a nonzero petType also gets its eat panel reset.
            if(ngPetSelect.petType != 0){
                if(petPanelEat != null){
                    petPanelEat.Init(true);
                }
            }
            if(uiLabelPosition != null){
                uiLabelPosition.text = StringDefine.Get(290);
                if(uiButtonPosition != null){
                    UIEventListener.Get(uiButtonPosition.gameObject).onClick = funcSetPosition;
                }
            }
        }
    }
    public void funcSetPosition(GameObject go)
    {
        if(ngPetSelect != null){
            // Hides this panel, passes the pet to ngPetPosition, then removes it from
            // petContainer.
            gameObject.SetActive(false);
            if(UIManager.Inst.ngPetPosition != null){
                UIManager.Inst.ngPetPosition.SetPetData(ngPetSelect);
            }
            EntityMgr.Instance.petContainer.RemovePet(ngPetSelect.wSlot);
        }else{
            NGMessageBox.Inst.Open(string.Empty,StringDefine.Get(1222),NGMessageBox.eMessageBoxType.okey,null);
        }
    }
    public void funcSelectPet(GameObject go)
    {
        // Clicks count only in Select and Compose. In Compose the clicked pet must be at both
        // caps: level 20 with enchant 5 passes, while level 20 with enchant 4 shows a notice and
        // returns.
        if(state == ePetMenu.Select || state == ePetMenu.Compose){
            if(go){
                ngPetSelect = go.GetComponent<NGPet>();
                if(ngPetSelect){
                    if(state == ePetMenu.Compose){
                        if (ngPetSelect.byLevel < MAX_PET_LEVEL || ngPetSelect.nEnchant < MAX_PET_ENCHANT)
                        {
                            NGMessageBox.Inst.Open(string.Empty,StringDefine.Get(1226),NGMessageBox.eMessageBoxType.okey,null);
                            return;
                        }
                    }
                    // Only one list object keeps bSelect, and UpdatePetSelect redraws the
                    // backgrounds from it.
                    DisableAllSelect();
                    ngPetSelect.bSelect = true;
                    UpdatePetSelect();
                    UpdateButtonState(ngPetSelect);
                }
                SetPetData(ngPetSelect);
                SetPetEat();
                // With the tooltip open, an egg (dwIndex 0) reinitializes the panel, while any
                // other pet refreshes the tooltip.
                if(ngPetTooltip.gameObject.activeSelf){
                    if(ngPetSelect != null && ngPetSelect.dwIndex == 0){
                        InitPet();
                    }else{
                        funcTooltip();
                    }
                }
            }
        }
    }
    public void SetPetEat()
    {
        if(petPanelEat == null || ngPetSelect == null || state != ePetMenu.Select){
            return;
        }
        // When petContainer has an SNG object for the slot, the eat panel mirrors its state.
        // Otherwise the panel is reset with Init(true) for a nonzero petType and Init(false) for
        // anything else.
        NGPetSNG sng = EntityMgr.Instance.petContainer.GetPetSNG(ngPetSelect.wSlot);
        if(sng != null){
            petPanelEat.SetState(sng.GetState(),ngPetSelect,sng);
        }else{
            if(ngPetSelect != null && ngPetSelect.petType != 0){
                petPanelEat.Init(true);
            }else{
                petPanelEat.Init(false);
            }
        }
    }
    void UpdatePetEquip()
    {
        // Each list object redraws its equip state from its own storage type and pet type.
        foreach(NGPet petObject in dicNGPet.Values){
            if(petObject != null){
                petObject.SetState(petObject.byStorageType,petObject.petType);
            }
        }
    }
    void UpdatePetSelect()
    {
        foreach(NGPet petObject in dicNGPet.Values){
            if(petObject != null){
                if(petObject.bSelect){
                    petObject.SetBackground(true);
                }else{
                    petObject.SetBackground(false);
                }
            }
        }
    }
    void DisableAllSelect()
    {
        foreach(NGPet petObject in dicNGPet.Values){
            if(petObject != null){
                petObject.bSelect = false;
            }
        }
    }
    void UpdateButtonState(NGPet ngPet)
    {
        // In Select, the egg (dwIndex 0) cannot change options, and neither the egg nor the
        // equipped pet can be sold or positioned. The position button switches between
        // funcRelease, when petContainer holds a non-egg slot, and funcSetPosition, relabeling
        // each time. With no selection, all three buttons are enabled. Other menus disable all
        // three.
        if(state == ePetMenu.Select){
            if(uiButtonOptionChange != null){
                if(ngPet != null && ngPet.dwIndex == 0){
                    UIManager.SetBtnEnable(uiButtonOptionChange,false);
                }else{
                    UIManager.SetBtnEnable(uiButtonOptionChange,true);
                }
            }
            if(uiButtonSell != null){
                if(ngPet != null && (ngPet.dwIndex == 0 || ngPet.wSlot == Managers.FamilyData.byEquipPetSlot)){
                    UIManager.SetBtnEnable(uiButtonSell,false);
                }else{
                    UIManager.SetBtnEnable(uiButtonSell,true);
                }
            }
            if(uiButtonPosition != null){
                if(ngPet != null && (ngPet.dwIndex == 0 || ngPet.wSlot == Managers.FamilyData.byEquipPetSlot)){
                    UIManager.SetBtnEnable(uiButtonPosition,false);
                }else{
                    UIManager.SetBtnEnable(uiButtonPosition,true);
                }
            }
            if(uiLabelPosition != null){
                if(ngPet != null && (EntityMgr.Instance.petContainer.Contains(ngPet.wSlot) && ngPet.dwIndex != 0)){
                    uiLabelPosition.text = StringDefine.Get(161);
                    if(uiButtonPosition != null){
                        UIEventListener.Get(uiButtonPosition.gameObject).onClick = funcRelease;
                    }
                }else{
                    uiLabelPosition.text = StringDefine.Get(290);
                    if(uiButtonPosition != null){
                        UIEventListener.Get(uiButtonPosition.gameObject).onClick = funcSetPosition;
                    }
                }
            }
        }else{
            UIManager.SetBtnEnable(uiButtonOptionChange,false);
            UIManager.SetBtnEnable(uiButtonSell,false);
            UIManager.SetBtnEnable(uiButtonPosition,false);
        }
    }
    public void funcEquipPet(GameObject go)
    {
        if(state != ePetMenu.Select){
            return;
        }
        // The clicked object is a child of the pet entry, so the NGPet is read from its parent. A
        // pet that IsEatingPet reports busy gets its toggle turned off and the previous selection
        // restored. Clicking the equipped pet unequips it; any other pet is equipped, then copied
        // into the result preview.
        if(go){
            if(go.transform.parent != null){
                GameObject parent = go.transform.parent.gameObject;
                if(parent){
                    NGPet prev = ngPetSelect;
                    ngPetSelect = parent.GetComponent<NGPet>();
                    if(ngPetSelect != null){
                        if(IsEatingPet(ngPetSelect.wSlot)){
                            NGMessageBox.Inst.Open(StringDefine.Get(3500),StringDefine.Get(1426),NGMessageBox.eMessageBoxType.okey,null);
                            if(ngPetSelect.uiToggle){
                                ngPetSelect.uiToggle.value = false;
                            }
                            ngPetSelect = prev;
                            return;
                        }
                        SetPetData(ngPetSelect);
                        UpdateButtonState(ngPetSelect);
                        if(ngPetSelect.wSlot == Managers.FamilyData.byEquipPetSlot){
                            UnEquipPet();
                        }else{
                            EquipPet(parent);
                        }
                        if(ngPetResult != null){
                            if(ngPetSelect != null){
                                ngPetResult.SetPetInfo(ngPetSelect.petData);
                            }
                        }
                    }
                }
            }
        }
    }
    public void EquipPet(GameObject go)
    {
        if(go){
            NGPet ngPet = go.GetComponent<NGPet>();
            if(ngPet != null){
                // Summons the pet, resets its position to zeros and removes any placed copy from
                // petContainer.
                Managers.Packet.sendItemPetSummon(ngPet.dwIndex,(byte)ngPet.wSlot);
                Managers.Packet.sendItemPetPosition((byte)ngPet.wSlot,0,0);
                if(EntityMgr.Instance.petContainer != null){
                    EntityMgr.Instance.petContainer.ForceRemovePet(ngPet.wSlot);
                }
            }
        }
    }
    bool IsEatingPet(short slot)
    {
        if(EntityMgr.Instance.petContainer != null){
            NGPetSNG sng = EntityMgr.Instance.petContainer.GetPetSNG(slot);
            if(sng != null){
                ePetState ePS = sng.GetState();
                // A pet in the Menu state is judged by its savedState instead. It therefore counts
                // as busy when that saved state is Ing, FriendHelp or Complete.
                if(ePS == ePetState.Menu){
                    ePS = sng.savedState;
                }
                if(ePS == ePetState.Ing || ePS == ePetState.FriendHelp || ePS == ePetState.Complete){
                    return true;
                }
            }
        }
        return false;
    }
    void UnEquipPet()
    {
        // Summons index 0 at DEFAULT_PET_SLOT, the no-pet slot.
        Managers.Packet.sendItemPetSummon(0,DEFAULT_PET_SLOT);
    }
    public void UpdateSummonPetInfo()
    {
        // Re-reads the equipped pet and the buttons, then closes an open tooltip through its own
        // funcReturn.
        if(ngPetSelect != null){
            SetEquipedPet();
            UpdateButtonState(ngPetSelect);
        }
        if(ngPetTooltip != null){
            if(ngPetTooltip.gameObject.activeSelf){
                ngPetTooltip.funcReturn();
            }
        }
    }
    public void EnchantPanelChange()
    {
        if(ngPetSelect == null){
            return;
        }
        // Refused at MAX_PET_ENCHANT or above: enchant 5 shows a notice, while enchant 4 opens the
        // Enchant menu.
        if(ngPetSelect.nEnchant >= MAX_PET_ENCHANT){
            NGMessageBox.Inst.Open(string.Empty,StringDefine.Get(1238),NGMessageBox.eMessageBoxType.okey,null);
        }else{
            ChangeState(ePetMenu.Enchant);
        }
    }
    public void MergePanelChange()
    {
        if(ngPetSelect == null){
            return;
        }
        // Grade 4 or above is refused first. Below that, the pet must be at level 20 with enchant
        // 5 before Compose opens.
        if(ngPetSelect.byGrade >= MAX_PET_GRADE){
            NGMessageBox.Inst.Open(string.Empty,StringDefine.Get(1241),NGMessageBox.eMessageBoxType.okey,null);
        }else{
            if (ngPetSelect.byLevel < MAX_PET_LEVEL || ngPetSelect.nEnchant < MAX_PET_ENCHANT)
            {
                NGMessageBox.Inst.Open(string.Empty,StringDefine.Get(1226),NGMessageBox.eMessageBoxType.okey,null);
            }else{
                ChangeState(ePetMenu.Compose);
            }
        }
    }
    public void ResultPanelChange()
    {
        ChangeState(ePetMenu.Result);
    }
    public void ChangeState(ePetMenu pState)
    {
        // state is written first because SetPetData, UpdatePetList and UpdateButtonState below all
        // branch on it. Both ngSelectPanel and ngEnchantPanel must be assigned. Select, Result and
        // Hatching show the select panel; Enchant, Compose and OptionChange show the enchant panel
        // and set bEnchantMode.
        state = pState;
        bEnchantMode = false;
        if(ngSelectPanel.gameObject){
            bool bActive;
            switch(state){
            case ePetMenu.Select:
            case ePetMenu.Result: 
            case ePetMenu.Hatching:   bActive = true; break;
            default:                        bActive = false; break;
            }
            ngSelectPanel.gameObject.SetActive(bActive);
        }
        if(ngEnchantPanel.gameObject){
            bool bActive;
            switch(state){
            case ePetMenu.Enchant:
            case ePetMenu.Compose:
            case ePetMenu.OptionChange: bActive = true; break;
            default:                    bActive = false; break;
            }
            ngEnchantPanel.gameObject.SetActive(bActive);
            if(ngEnchantPanel.gameObject.activeSelf){
                ngEnchantPanel.ChangeEnchantState(state);
                bEnchantMode = true;
            }
        }
        SetPetData(ngPetSelect);
        UpdatePetList(state);
        UpdateButtonState(ngPetSelect);
        // The eat panel is hidden for Compose, Enchant and Hatching. It is shown in Select only
        // for a selected pet with a nonzero petType, and other menus leave it as it was.
        if(pState == ePetMenu.Compose || state == ePetMenu.Enchant || state == ePetMenu.Hatching){
            if(petPanelEat != null){
                petPanelEat.gameObject.SetActive(false);
            }
        }else if(pState == ePetMenu.Select){
            if(petPanelEat != null){
                if(ngPetSelect != null && ngPetSelect.petType != 0){
                    petPanelEat.gameObject.SetActive(true);
                }
            }
        }
    }
    public void SetPetData(NGPet data)
    {
        // Routes the pet to the panel of the current menu. In Hatching it also starts the effect
        // and arms the HATCHING_TIME countdown. Under tutorial 11 the countdown stays off, and the
        // tutorial's bHatchingEffect flag lets the effect play only once.
        switch(state){
        case ePetMenu.Select:
            if(ngResultPanel){
                ngResultPanel.DeActiveAllObjects();
            }
            if(ngSelectPanel){
                ngSelectPanel.SetSelectPetData(data,false);
            }
            break;
        case ePetMenu.Result:
            if(ngSelectPanel){
                ngSelectPanel.DeActiveAllObjects();
            }
            break;
        case ePetMenu.Hatching:
            if(ngResultPanel){
                ngResultPanel.DeActiveAllObjects();
            }
            if(ngSelectPanel){
                ngSelectPanel.SetSelectPetData(data,true);
            }
            if(ngPetHatching){
                bHatchingMode = true;
                if (Managers.FamilyData.IsTutorial(11))
                {
                    bHatchingMode = false;
                    if (!UIManager.Inst.ngTutorial.bHatchingEffect)
                    {
                        UIManager.Inst.ngTutorial.bHatchingEffect = true;
                        ngPetHatching.StartEffect();
                    }
                    return;
                }
                ngPetHatching.StartEffect();
                fDelta = HATCHING_TIME;
            }
            break;
        case ePetMenu.Enchant:
        case ePetMenu.Compose:
        case ePetMenu.OptionChange:
            if(ngEnchantPanel){
                ngEnchantPanel.SetSelectPetData(data);
            }
            break;
        default:break;
        }
    }
    void UpdatePetList(ePetMenu menuState)
    {
        if(dicNGPet != null){
            // Select, OptionChange and Hatching make every entry clickable, showing the toggle
            // only for non-eggs. Enchant and Result lock the whole list.
            switch(menuState){
            case ePetMenu.Select:
            case ePetMenu.OptionChange:
            case ePetMenu.Hatching:
                foreach(NGPet petObject in dicNGPet.Values){
                    if(petObject != null){
                        if(petObject.uiButtonPet){
                            UIManager.SetBtnEnable(petObject.uiButtonPet,true,true);
                        }
                        petObject.SetToggleActive(petObject.dwIndex != 0);
                        petObject.SetColliderActive(true);
                    }
                }
                break;
            case ePetMenu.Enchant:
            case ePetMenu.Result:
                foreach(NGPet petObject in dicNGPet.Values){
                    if(petObject != null){
                        if(petObject.uiButtonPet){
                            UIManager.SetBtnEnable(petObject.uiButtonPet,false,true);
                        }
                        petObject.SetToggleActive(false);
                        petObject.SetColliderActive(false);
                    }
                }
                break;
            // Compose enables only possible second ingredients: entries that are not the selected
            // pet, are at level 20 with enchant 5, and appear in a PETCOMPOSE_TABLE row. In that
            // row, dcomposepet1 must be the selected pet's index and dcomposepet2 the entry's, so
            // a row pairing them the other way round does not count. Nothing changes when nothing
            // is selected.
            case ePetMenu.Compose:
                foreach(NGPet petObject in dicNGPet.Values){
                    if(petObject != null){
                        if(petObject.uiButtonPet){
                            if(ngPetSelect != null){
                                bool bActive = false;
                                if(ngPetSelect != petObject && petObject.byLevel == MAX_PET_LEVEL && petObject.nEnchant == MAX_PET_ENCHANT){
                                    foreach(GameTableStruct.PETCOMPOSE_TABLE table in Managers.table.m_tbl_PetCompose.Values){
                                        if(table.dcomposepet1 == ngPetSelect.dwIndex && table.dcomposepet2 == petObject.dwIndex){
                                            bActive = true;
                                            break;
                                        }
                                    }
                                }
                                UIManager.SetBtnEnable(petObject.uiButtonPet,bActive,true);
                                petObject.SetToggleActive(false);
                                petObject.SetColliderActive(bActive);
                            }
                        }
                    }
                }
                break;
            default:
                break;
            }
        }
    }
    public void EnchantResult(byte bySuccess)
    {
        // Switches to Result before handing the outcome to the result panel, so the result panel
        // is already active.
        ChangeState(ePetMenu.Result);
        if(ngResultPanel != null){
            ngResultPanel.SetResult(bySuccess,ePetResult.Enchant);
        }
    }
    public void ComposeResult(byte bySuccess)
    {
        // On success with the equipped pet as the source, that pet's entry is dropped and the
        // equipped slot is reset to DEFAULT_PET_SLOT. Its pet entity is also disposed before the
        // result shows.
        if(ngPetSelect != null && bySuccess == 1){
            if(ngPetSelect.wSlot == Managers.FamilyData.byEquipPetSlot){
                RemovePetData(Managers.FamilyData.byEquipPetSlot);
                Managers.FamilyData.byEquipPetSlot = DEFAULT_PET_SLOT;
                EntityPet pet = EntityMgr.Instance.GetEntityPet();
                if(pet != null){
                    pet.Dispose();
                }
            }
        }
        ChangeState(ePetMenu.Result);
        if(ngResultPanel != null){
            ngResultPanel.SetResult(bySuccess,ePetResult.Merge);
        }
    }
    public void SetResultSrcPet(NGPet ngPet)
    {
        if(ngResultPanel != null){
            ngResultPanel.SetResultSrcPet(ngPet);
        }
    }
    public void SetResultPet(byte byType,short slot)
    {
        // Leaves enchant mode and loads the slot's data into ngPetResult for the result panel; a
        // slot without data changes nothing else.
        bEnchantMode = false;
        if(ngResultPanel != null){
            PetData data = GetPetData(slot);
            if(data != null){
                if(ngPetResult != null){
                    ngPetResult.SetPetInfo(data);
                    ngResultPanel.SetResultData(ngPetResult);
                }
            }
        }
    }
    public void SetHatchingPet(int petID)
    {
        // The id is always stored; the egg's level and the id reach the hatching view only when
        // egg data exists.
        nHatchingPetID = petID;
        if(ngPetHatching){
            PetData data = GetPetData(EGG_SLOT);
            if(data != null){
                ngPetHatching.SetData(data.byLevel,petID);
            }
        }
    }
    public void ShowHatching()
    {
        gameObject.SetActive(true);
        if(ngPetTooltip != null){
            ngPetTooltip.gameObject.SetActive(false);
        }
        if(ngPetHatching != null){
            ngPetHatching.gameObject.SetActive(true);
        }
        // The egg is shown in ngPetResult and the list is rebuilt before ChangeState(Hatching),
        // whose SetPetData call starts the effect and countdown.
        ngPetSelect = ngPetResult;
        PetData data = GetPetData(EGG_SLOT);
        if(data != null){
            if(ngPetSelect != null){
                ngPetSelect.SetPetInfo(data);
                AddPetData(EGG_SLOT,data);
            }
        }
        UpdateButtonState(ngPetSelect);
        UpdatePetObject();
        ChangeState(ePetMenu.Hatching);
    }
    public void funcHatching()
    {
        // Ends hatching whether reached by the timer or by funcClose: state returns to Select, the
        // panel is hidden and the list objects are destroyed. Tutorial 11 then hands off to the
        // end sequence. Ending mode shows a dialog and starts a scene change.
        bHatchingMode = false;
        if (state == ePetMenu.Hatching) state = ePetMenu.Select;
        gameObject.SetActive(false);
        ClearPetObjects();
        if (Managers.FamilyData.IsTutorial(11))
        {
            UIManager.Inst.ngEndDirect.funcEnd();
            return;
        }
        if (Managers.FamilyData.bEndingMode)
        {
            Managers.uiDialog.SetDialog("EndingEnd_ment");
            UIManager.Inst.ngEventFade.SceneChangeStart();
        }
    }
    public static void GetBigIcon(int index,UISprite uiSpr)
    {
        // Switches an icon from sprite to texture. On first use, a UITexture with the sprite's
        // size, depth and pivot is added to the same object, and the sprite is hidden on every
        // call. Index 0 clears the texture; any other index loads a name built from it, so 123
        // gives PI_123_png.
        if(uiSpr == null)return;
        UITexture uiTexture = uiSpr.gameObject.GetComponent<UITexture>();
        if(uiTexture == null){
            uiTexture = uiSpr.gameObject.AddComponent<UITexture>();
            uiTexture.width = uiSpr.width;
            uiTexture.height = uiSpr.height;
            uiTexture.depth = uiSpr.depth;
            uiTexture.rawPivot = uiSpr.rawPivot;
            uiSpr.enabled = false;
        }
        uiSpr.enabled = false;
        GetBigIcon(index,uiTexture);
    }
    public static void GetBigIcon(int index,UITexture texture)
    {
        if(texture == null)return;
        texture.enabled = true;
        if(index == 0){
            texture.mainTexture = null;
        }else{
            TextureLoader.Load("PI_" + index + "_png",texture);
        }
    }
    public static void GetBigIconEgg(byte level,UISprite uiSpr)
    {
        // Same sprite-to-texture swap as GetBigIcon, but for eggs; uiSpr must not be null because
        // it is dereferenced without a check.
        UITexture uiTexture = uiSpr.gameObject.GetComponent<UITexture>();
        if(uiTexture == null){
            uiTexture = uiSpr.gameObject.AddComponent<UITexture>();
            uiTexture.width = uiSpr.width;
            uiTexture.height = uiSpr.height;
            uiTexture.depth = uiSpr.depth;
            uiTexture.rawPivot = uiSpr.rawPivot;
            uiSpr.enabled = false;
        }
        uiSpr.enabled = false;
        GetBigIconEgg(level,uiTexture);
    }
    public static void GetBigIconEgg(byte level,UITexture texture)
    {
        texture.enabled = true;
        string szSpriteName = string.Empty;
        // Levels 1 to MAX_EGG_LEVEL each pick their own texture; any other level, including 0,
        // falls back to the level 1 texture.
        switch(level){
        case 1:szSpriteName = "PI_50010";break;
        case 2:szSpriteName = "PI_50011";break;
        case 3:szSpriteName = "PI_50012";break;
        case 4:szSpriteName = "PI_50013";break;
        case 5:szSpriteName = "PI_50014";break;
        default:szSpriteName = "PI_50010";break;
        }
        TextureLoader.Load(szSpriteName + "_png",texture);
    }
    public static void GetBigIconItem(string spriteName,UISprite uiSpr)
    {
        // Reverse of GetBigIcon: hides any added UITexture and shows the sprite with the given
        // name.
        UITexture uiTexture = uiSpr.gameObject.GetComponent<UITexture>();
        if(uiTexture != null){
            uiTexture.enabled = false;
        }
        uiSpr.spriteName = spriteName;
        uiSpr.enabled = true;
    }
    public static void PlayAllTweeners(GameObject go)
    {
        if(go){
            // Inactive children are included, so tweens on hidden objects are started too.
            UITweener[] comps = go.GetComponentsInChildren<UITweener>(true);
            foreach(UITweener comp in comps){
                if(comp != null){
                    comp.PlayForward();
                }
            }
        }
    }
    public static void ResetAllTweeners(GameObject go)
    {
        if(go){
            // Inactive children are included as well, so every tween can be rewound before its
            // object is shown.
            UITweener[] comps = go.GetComponentsInChildren<UITweener>(true);
            foreach(UITweener comp in comps){
                if(comp != null){
                    comp.ResetToBeginning();
                }
            }
        }
    }
    public void funcTutoEquipPet()
    {
        // Uses DEFAULT_PET_ID as the slot key. It equips the pet in slot 0, returns to Select and
        // hides the hatching score object; it does nothing when slot 0 has no list object.
        if(!dicNGPet.ContainsKey((short)DEFAULT_PET_ID))return;
        if(dicNGPet[(short)DEFAULT_PET_ID].gameObject){
            ngPetSelect = dicNGPet[(short)DEFAULT_PET_ID].gameObject.GetComponent<NGPet>();
            if(ngPetSelect != null){
                SetPetData(ngPetSelect);
                UpdateButtonState(ngPetSelect);
                EquipPet(dicNGPet[(short)DEFAULT_PET_ID].gameObject);
                ChangeState(ePetMenu.Select);
                ngPetHatching.goScore.SetActive(false);
            }
        }
    }
    public void funcTutoSelectPet(bool egg)
    {
        // Repeats the selection steps of funcSelectPet without the menu checks, picking either the
        // egg or slot 0. The eat panel is then hidden for the egg and shown for the pet.
        short slot = egg ? EGG_SLOT : (short)DEFAULT_PET_ID;
        if(!dicNGPet.ContainsKey(slot))return;
        GameObject go = dicNGPet[slot].gameObject;
        if(go){
            ngPetSelect = go.GetComponent<NGPet>();
            if(ngPetSelect){
                DisableAllSelect();
                ngPetSelect.bSelect = true;
                UpdatePetSelect();
                UpdateButtonState(ngPetSelect);
            }
            SetPetData(ngPetSelect);
            if(ngPetTooltip.gameObject.activeSelf){
                if(ngPetSelect != null && ngPetSelect.dwIndex == 0){
                    InitPet();
                }else{
                    funcTooltip();
                }
            }
            if(egg){
                if(petPanelEat != null){
                    petPanelEat.gameObject.SetActive(false);
                }
            }else{
                if(petPanelEat != null){
                    petPanelEat.gameObject.SetActive(true);
                }
            }
        }
    }
}
