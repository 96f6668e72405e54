/*
 * Static helpers that dress the player's room or a visited friend's room: they place furniture
 * prefabs on sixteen named anchor objects, retexture and tint the wall and floor, swap the picture
 * and flower textures, show wall pieces by family rank and cycle particle effects on furniture.
 * Every asset comes through AssetBundleManager.ObjectLoader.LoadObject, so each job is split into
 * a request method and a completion callback that gets back a context object (a HouseSlot, a
 * HouseTextureInfo or an FX_INSTANS). State is held in static arrays and lists shared by all
 * calls: anchors and spawned items indexed by HouseSlot, cached wall and floor renderers, the
 * effect queue and the current wall colours. InitHouseSlots fills the caches once the room is in
 * the scene, and Update must run each frame to drive the effect queue that UpdateFurnitureEffect
 * rebuilds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnvHouseCommon
{
    public EnvHouseCommon()
    {
    }

    /// <summary>
    /// Default item id for each slot, returned by GetDefaultItem; the wall and floor ids are also
    /// reapplied by UnEquipAll.
    /// </summary>
    public static int DefaultBed_ID = 1001001;
    public static int DefaultBedsid_ID = 1002001;
    public static int DefaultDressingTable_ID = 1003001;
    public static int DefaultChair_ID = 1004001;
    public static int DefaultFireplace_ID = 1005001;
    public static int DefaultBookshelf_ID = 1006001;
    public static int DefaultTeaTable_ID = 1007001;
    public static int DefaultCarpet_ID = 1008001;
    public static int DefaultEntrance_ID = 1011001;
    public static int DefaultSofa_ID = 1012001;
    public static int DefaultBedsid2_ID = 1013001;
    public static int DefaultFlowerpot_ID = 1014001;
    public static int DefaultTable_ID = 1015001;
    public static int DefaultWindow01_ID = 1016001;
    public static int DefaultSink_ID = 1017001;
    public static int DefaultWindow02_ID = 1018001;

    public static int DefaultWall_ID = 1009001;
    public static int DefaultFloor_ID = 1010001;

    /// <summary>
    /// Names of the anchor GameObjects, indexed by the HouseSlot value 0 to 15, so the order here
    /// must stay in step with the HouseSlot enum.
    /// </summary>
    public static string[] HouseSlots = new string[16] {
	"Slot_0",			/* Bed */
	"Slot_1",			/* Bedsid */
	"Slot_2",			/* DressingTable */
	"Slot_3",			/* Chair */
	"Slot_4",			/* Fireplace */
	"Slot_5",			/* TeaTable */
	"Slot_6",			/* Entrance */
	"Slot_7",			/* Carpet */
	"Slot_8",			/* Sofa */
	"Slot_9",			/* Bookshelf */
	"Slot_10",			/* Bedsid2 */
	"Slot_11",			/* Flowerpot*/
	"Slot_12",			/* Table */
	"Slot_13",			/* Window01 */
	"Slot_14",			/* Sink */
	"Slot_15",			/* Window02 */
    };
    /// <summary>
    /// Exact GameObject names of the wall and floor renderers; the same strings are used as the
    /// material name filter when textures are swapped.
    /// </summary>
    public static string HouseWall = "MyRoom_Wall";
    public static string HouseFloor = "MyRoom_Floor";
    /// <summary>
    /// Format for the rank wall pieces; with index i from 0 to 5 it yields RoomWall_00 through
    /// RoomWall_05.
    /// </summary>
    public static string MyRoomWall = "RoomWall_0{0}";

    /// <summary>
    /// Furniture instances spawned by funcHouseItemLoadCompleted, one per HouseSlot index; a
    /// non-null entry is what EquipSlotItem treats as already equipped.
    /// </summary>
    public static GameObject[] EquipHouseItems = new GameObject[16];
    /// <summary>
    /// Anchor objects found by HouseSlots name; new furniture copies an anchor's position and
    /// rotation and becomes its child.
    /// </summary>
    public static GameObject[] EquipHouseSlots = new GameObject[16];

    /// <summary>
    /// Caches the anchors and the wall and floor renderers so later texture swaps need not scan
    /// every MeshRenderer; call it after the room objects exist, because any name not yet in the
    /// scene caches null.
    /// </summary>
    public static void InitHouseSlots()
    {
	for (int i = 0; i < 16; i++)
	{
	    EquipHouseSlots[i] = GameObject.Find(HouseSlots[i]);
	}
        // The renderer lists are emptied first so renderers from an earlier room are not kept.
        WallRenderers.Clear();
        FloorRenderers.Clear();
        MeshRenderer[] renderers = UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
        foreach (MeshRenderer br in renderers)
        {
            // Names must match exactly; a renderer named otherwise is ignored here and is only
            // reached by the full scan in funcHouseTextureChange.
            if (br.gameObject.name == HouseWall)
            {
                if (!WallRenderers.Contains(br))
                {
                    WallRenderers.Add(br);
                }
            }
            else if (br.gameObject.name == HouseFloor)
            {
                if (!FloorRenderers.Contains(br))
                {
                    FloorRenderers.Add(br);
                }
            }

        }
    }
    /// <summary>
    /// Destroys every spawned furniture instance; the array entries are left as they are.
    /// </summary>
    public static void OnDestroy()
    {
        foreach (GameObject go in EquipHouseItems)
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    /// <summary>
    /// Wall overload with pattern and colours: use 0 on a non-wall slot falls through to the plain
    /// prefab path, while the wall slot always gets a base texture and a pattern layer. With use 0
    /// the wall is reset to pattern 19 and to the same two colours the static fields start with;
    /// otherwise the colours are decoded from the packed colour values by the customizing UI.
    /// </summary>
    public static void EquipSlotItem(UIIconType type ,int dwItem, byte use,byte wallPatt, int pattColor, int wallColor)
    {
        // Buff types have no house slot, so they are dropped before ConvertHouseSlot can log them
        // as unknown.
        if (type == UIIconType.FurnitureBuff1 || type == UIIconType.FurnitureBuff2)
        {
            return;
        }

    
        if (use == 0 && type != UIIconType.WallSlot)
        {
            EquipSlotItem(ConvertHouseSlot(type),dwItem,false);
        }
        else
        {
            if (use == 0)
            {
                wallPatt = 19;
     
                cColorWall = new Color(0.85f,0.73f,0.48f);
                cColorPatt = new Color(0.77f, 0.6f, 0.17f);
            }
            else
            {
                cColorPatt = UIManager.Inst.ngCustomizing.DWORD_To_Color(pattColor);
                cColorWall = UIManager.Inst.ngCustomizing.DWORD_To_Color(wallColor);
            }
            // The chosen pattern and colours are kept in static fields so other code can read the
            // wall's current look.
            nPattIndex = wallPatt;
            string pszName = string.Empty;
            string pszNameWall = string.Empty;
            // One pass over the design-change table finds two names: a group-29 row whose
            // bItemRate equals the pattern gives the pattern texture, and a row whose dwID or
            // dwIconNumber equals dwItem gives the base wall texture. The loop ends early once
            // both are known.
            foreach (GameTableStruct.DESIGNCHANGE_TABLE table in Managers.table.m_tbl_DesignChange.Values)
            {
                if (table.bItemGroup == 29)
                {
                    if (table.bItemRate == wallPatt)
                    {
                        pszNameWall = table.szMDName;

                        if (pszName != string.Empty)
                        {
                            break;
                        }
                        else
                        {
                            // A pattern row skips the item-id test below, so the same row can
                            // never also serve as the base wall.
                            continue;
                        }
                    }
                }

                if (table.dwID == dwItem || table.dwIconNumber == dwItem)
                {
                    pszName = table.szMDName;
                    nWallIndex = (int) table.dwID;
                    // The base wall is requested as soon as its row is found, with option 3 (main
                    // texture plus _WallColor).
                    ChangeTexture(HouseWall, HouseWall, pszName,cColorWall,3);

                    if (pszNameWall != string.Empty)
                    {
                        break;
                    }
                }
            }

            // The pattern is requested after the loop with option 6, which sets _PatternTex and
            // the material colour; both loads are asynchronous, so their callbacks may finish in
            // either order.
            ChangeTexture(HouseWall, HouseWall, pszNameWall, cColorPatt, 6);
        }
    }
    /// <summary>
    /// Plain overload for a UI slot type: filters out buff types and equips without the default
    /// flag.
    /// </summary>
    public static void EquipSlotItem(UIIconType type, int dwItem)
    {
        if (type == UIIconType.FurnitureBuff1 || type == UIIconType.FurnitureBuff2)
        {
            return;
        }
        EquipSlotItem(ConvertHouseSlot(type), dwItem,false);
    }

    /// <summary>
    /// Same as above but passes bDefalut through, which keeps an existing item instead of replacing
    /// it.
    /// </summary>
    public static void EquipSlotItem(UIIconType type, int dwItem, bool bDefalut)
    {
        if (type == UIIconType.FurnitureBuff1 || type == UIIconType.FurnitureBuff2)
        {
            return;
        }
        EquipSlotItem(ConvertHouseSlot(type), dwItem, bDefalut);
    }

	public static void EquipSlotItem(HouseSlot slot, int dwItem)
	{
        EquipSlotItem(slot, dwItem, false);
	}

    /// <summary>
    /// Core equip path. Wall and floor items swap a texture, all other slots load a furniture
    /// prefab whose name is the last path segment of the item's model name, e.g. a model name
    /// "Folder/Sofa_A" loads "Prefab_Sofa_A".
    /// </summary>
    public static void EquipSlotItem(HouseSlot slot, int dwItem, bool bDefalut)
    {
        // 벽지 , 바닥재
        if (slot == HouseSlot.WallSlot || slot == HouseSlot.FloorSlot)
        {
            string pszName = TableHelper.GetItemModelName(dwItem);
            string[] szName = pszName.Split('/');
            if (pszName != string.Empty)
            {
                if (slot == HouseSlot.WallSlot)
                    ChangeTexture(HouseWall, HouseWall, szName[szName.Length - 1]);
                else
                    ChangeTexture(HouseFloor, HouseFloor, szName[szName.Length - 1]);
            }

        }
        else
        {
            // Slots above the player's rank are refused in the player's own room; in a friend's
            // room every slot is allowed.
            if (!IsMyRankItem(slot))
            {
                if (!Managers.FriendRoomData.bIsFrienRoom)
                    return;
            }
            string pszName = TableHelper.GetItemModelName(dwItem);
            string[] szName = pszName.Split('/');

            // The anchor is looked up again if the cache is empty, for instance when
            // InitHouseSlots ran before the room was loaded.
            if (!EquipHouseSlots[(int)slot])
            {
                EquipHouseSlots[(int)slot] = GameObject.Find(HouseSlots[(int)slot]);
            }
            if (EquipHouseSlots[(int)slot])
            {
                // An existing item is kept when the call is a default fill, or when its name
                // already contains the requested model name, which avoids reloading the same
                // prefab.
                if (EquipHouseItems[(int)slot])
                {
                    if (bDefalut)
                        return;
                    if (EquipHouseItems[(int)slot].name.Contains(szName[szName.Length - 1]))
                        return;
                }
            }
            // The load is asynchronous; the slot goes along as the callback parameter so
            // funcHouseItemLoadCompleted knows where to place the result.
            AssetBundleManager.ObjectLoader.LoadObject("Prefab_" + szName[szName.Length - 1], funcHouseItemLoadCompleted, slot);
        }

    }
    /// <summary>
    /// 내 랭크에 따른 슬롯 제한을 한다.
    /// </summary>
    /// <param name="houseSlot"></param>
    /// <returns></returns>
    static bool IsMyRankItem(HouseSlot houseSlot)
    {
        // Rank needed for a slot, from its index: slot 9 gives ceil((9-3)*0.5) = 3, so rank 4 or
        // higher is needed; slot 4 gives ceil(0.5) = 1 and slot 3 gives 0. Slots 0 to 2 give 0 or
        // below, so they pass for any rank above that value.
        int remains = Mathf.CeilToInt(((int)houseSlot - 3) * 0.5f);

        if(Managers.FamilyData.FamilyRank <= remains)
            return false;
     
        return true;
    }
    /// <summary>
    /// Shows every wall piece and hands 8 to the environment manager's SettingRoomObject.
    /// </summary>
    public static void SetRoomWall()
    {
        SetActiveRoomWall(true);
        Managers.evnMgr.SettingRoomObject(8);
    }
    /// <summary>
    /// Shows the wall set, then hides the first FamilyRank-1 rank wall pieces: with rank 3,
    /// RoomWall_00 and RoomWall_01 are hidden and RoomWall_02 to RoomWall_05 stay visible.
    /// </summary>
    public static void SetMyRankHouse()
    {
        SetActiveRoomWall(true);
        for (int i = 0; i < 6; i++)
        {
            GameObject go = GameObject.Find(string.Format(MyRoomWall, i)) as GameObject;
            // A missing piece is skipped, so rooms with fewer than six pieces still work.
            if (go != null)
            {
                if (i < Managers.FamilyData.FamilyRank-1)
                {
                    go.SetActive(false);
                }
                else
                {
                    go.SetActive(true);
                }
                    
            }
        }

        Managers.evnMgr.ActiveRoomObject(Managers.FamilyData.FamilyRank);
    }

    /// <summary>
    /// Same rank rule as SetMyRankHouse, but driven by the visited friend's rank instead of the
    /// player's own.
    /// </summary>
    public static void SetFriendRankHouse(byte byRank)
    {
        SetActiveRoomWall(true);
        for (int i = 0; i < 6; i++)
        {
            GameObject go = GameObject.Find(string.Format(MyRoomWall,i)) as GameObject;
            if (go != null)
            {
                if (i < byRank-1)
                {
                    go.SetActive(false);
                }

                else go.SetActive(true);
            }
        }

        Managers.evnMgr.ActiveRoomObject(byRank);
    }

    /// <summary>
    /// Walks gameRoom/MyRoom/Wall_SET and sets the active state of every transform under it,
    /// Wall_SET included; the true argument also reaches objects that are inactive now. Any missing
    /// link in the path leaves things unchanged.
    /// </summary>
    static void SetActiveRoomWall(bool bActive)
    {
        GameObject rawall = null;
        if (AssetBundleManager.Instance.gameRoom)
        {
            Transform gameRoom = AssetBundleManager.Instance.gameRoom.transform.FindChild("MyRoom");
            if (gameRoom != null)
            {
                Transform walls = gameRoom.FindChild("Wall_SET");
                if (walls != null)
                {
                    rawall = walls.gameObject;
                    if (rawall)
                    {
                        Transform[] ch = rawall.GetComponentsInChildren<Transform>(true);
                        for (int i = 0; i < ch.Length; i++)
                        {
                            if (ch[i] != null)
                            {
                                ch[i].gameObject.SetActive(bActive);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 가구 로드를 완료 시킨다.
    /// </summary>
    /// <param name="res"></param>
    /// <param name="pram"></param>
	public static void funcHouseItemLoadCompleted(object res, object pram)
	{
		// The parameter is the HouseSlot that EquipSlotItem passed to LoadObject.
		HouseSlot slot = (HouseSlot)pram;
        if (!EquipHouseSlots[(int)slot])
        {
            EquipHouseSlots[(int)slot] = GameObject.Find(HouseSlots[(int)slot]);
        }
        if (EquipHouseSlots[(int)slot])
        {
            // The old item is destroyed before the new one is placed, so each slot holds at most
            // one spawned item.
            if (EquipHouseItems[(int)slot])
            {
                UnityEngine.Object.Destroy(EquipHouseItems[(int)slot]);
            }

            UnityEngine.Object rObject = (UnityEngine.Object)res;

            if (rObject != null)
            {
                GameObject Item = UnityEngine.Object.Instantiate(rObject) as GameObject;
                // Shaders are set up before the item is placed under the anchor.
                Managers.ShaderSetting<MeshRenderer>(Item);
                Item.transform.position = EquipHouseSlots[(int)slot].transform.position;
                Item.transform.rotation = EquipHouseSlots[(int)slot].transform.rotation;
                // Position and rotation are copied first and the parent set after, so the item
                // sits exactly on the anchor with no extra local offset.
                Item.transform.parent = EquipHouseSlots[(int)slot].transform;
                EquipHouseItems[(int)slot] = Item;

            }			
            else
            {
                Managers.DebugLog("No Resource Data : ");
            }
            
			// The appearance panel is refreshed even when the resource failed to load.
			UIManager.Inst.ngChangingAppearance.UpdateInfoItem();
        }
        else
        {
			Managers.DebugLog("Not Found Slot : " + slot);
        }
	}

    /// <summary>
    /// Index into fxList, not a HouseSlot: only the entry at this index counts down, so effects
    /// play one at a time in turn.
    /// </summary>
    static int s_CurrentSlot = 0;
    /// <summary>
    /// One queued furniture effect: fTime is the countdown to the next spawn, starting at 2 seconds
    /// and reset to the particle duration plus one after each spawn.
    /// </summary>
    public class FX_INSTANS
    {
        public float fTime;
        public float fDuration;
        public GameObject fxObject;
        public string fxName;
        public int nSlot;
    }
    static List<FX_INSTANS> fxList = new List<FX_INSTANS>();
    /// <summary>
    /// Values 0 to 15 index HouseSlots and the two GameObject arrays; WallSlot and FloorSlot are
    /// texture-only and None marks an unmapped UI type.
    /// </summary>
    public enum HouseSlot
    {
        BedSlot = 0,
        BedsidSlot = 1,
        DressingTableSlot = 2,
        ChairSlot = 3,
        FireplaceSlot = 4,
        TeaTableSlot = 5,
        EntranceSlot = 6,
        CarpetSlot = 7,
        SofaSlot = 8,
        BookshelfSlot = 9,
        Bedsid2Slot = 10,
        FlowerpotSlot = 11,
        TableSlot = 12,
        Window01Slot = 13,
        SinkSlot = 14,
        Window02Slot = 15,
        WallSlot = 16,
        FloorSlot = 17,
        None = 18
    }
    /// <summary>
    /// Context carried through an asynchronous texture load; nOpt chooses which material properties
    /// funcHouseTextureChange writes.
    /// </summary>
    public class HouseTextureInfo
    {
        public string goName;
        public string matName;
        public Color cColor;
        public int nOpt;
    }
    /// <summary>
    /// Last applied wall item id, pattern index and colours, written by the wall overload of
    /// EquipSlotItem.
    /// </summary>
    public static int nWallIndex = 0;
    public static Color cColorWall = new Color(0.85f, 0.73f, 0.48f);
    public static int nPattIndex = 0;
    public static Color cColorPatt = new Color(0.77f, 0.6f, 0.17f);

    /// <summary>
    /// Drives the effect queue round-robin: when the current entry's timer runs out, its effect is
    /// loaded and the turn passes to the next entry, wrapping to 0 at the end. With two entries the
    /// first fires after 2 seconds, then the second's 2 seconds start.
    /// </summary>
    public static void Update()
    {
        for (int i = 0; i < fxList.Count; i++)
        {
            if (i == s_CurrentSlot)
            {
                if (fxList[i] != null)
                {
                    fxList[i].fTime -= Time.deltaTime;
                    if (fxList[i].fTime <= 0f)
                    {
                        // The timer is not reset here; funcFXLoadCompleted sets it once the effect
                        // exists, and until then the entry is not the current one.
                        AssetBundleManager.ObjectLoader.LoadObject(fxList[i].fxName, funcFXLoadCompleted, fxList[i]);
                        s_CurrentSlot++;
                        if (s_CurrentSlot >= fxList.Count)
                        {
                            s_CurrentSlot = 0;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 게임에 이펙트 장착 시킴
    /// </summary>
    /// <param name="res"></param>
    /// <param name="param"></param>
    static void funcFXLoadCompleted(object res, object param)
    {
        FX_INSTANS fx = param as FX_INSTANS;

        if (fx != null)
        {
            if (res != null)
            {
                if (fx.fxObject != null)
                {
                    UnityEngine.Object.Destroy(fx.fxObject);
                }
                fx.fxObject = UnityEngine.Object.Instantiate((UnityEngine.Object)res) as GameObject;
                if (fx.fxObject != null)
                {
                    fx.fDuration = fx.fxObject.renderer.particleSystem.duration;
                    // One second is added after the particle duration, e.g. a 3-second effect is
                    // next due 4 seconds after it becomes the current entry again.
                    fx.fTime = fx.fDuration + 1.0f;
                    GameObject houseSlot = GameObject.Find(HouseSlots[fx.nSlot]);
                    if (houseSlot != null)
                    {
                        // The prefab's own world position and rotation are reused as local values,
                        // so the effect keeps its authored offset from the anchor.
                        Vector3 vpos = fx.fxObject.transform.position;
                        Vector3 vrot = fx.fxObject.transform.eulerAngles;
                        fx.fxObject.transform.parent = houseSlot.transform;
                        fx.fxObject.transform.localPosition = vpos;
                        fx.fxObject.transform.localEulerAngles = vrot;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 이펙트 업데이트 체크
    /// </summary>
    public static void UpdateFurnitureEffect()
    {
        // The queue is rebuilt from scratch and the turn restarts at its first entry.
        fxList.Clear();
        s_CurrentSlot = 0;

        if (!Managers.FriendRoomData.bIsFrienRoom)
        {
            GameTableStruct.ITEM_TABLE table = null;
            // Own room: equipment indices 11 to 20 are scanned, skipping the two buff-hand slots.
            for (short nInvenIdx = 11; nInvenIdx < 21; nInvenIdx++)
            {
                if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(nInvenIdx))
                {
                    EquipItem equipItem = EntityMgr.Instance.playerInventory.EquipItemList[nInvenIdx];
                    if (equipItem.sSlot == (short)EquipSlot.Buff1Hand || equipItem.sSlot == (short)EquipSlot.Buff2Hand)
                    {
                        continue;
                    }

                    if (equipItem != null)
                    {
                        // Only items whose table bItemRate is above 3 get an effect.
                        if (Managers.table.m_tbl_Item.TryGetValue(equipItem.dwItemID, out table) && table.bItemRate > 3)
                        {
                            HouseSlot slot = ConvertHouseSlot(((UIIconType)equipItem.sSlot));
                            // Wall, floor and unmapped slots have no anchor to attach to, so they
                            // are skipped.
                            if (slot == HouseSlot.WallSlot
                                || slot == HouseSlot.FloorSlot
                                || slot == HouseSlot.None)
                            {
                                continue;
                            }

                            GameObject equipSlot = GameObject.Find(HouseSlots[(int)slot]);
                            if (equipSlot != null)
                            {
                                FX_INSTANS fx = new FX_INSTANS();
                                fx.fxName = GetSlotFXName(((UIIconType)equipItem.sSlot));
                                // The first play of each effect comes 2 seconds after it becomes
                                // the current entry.
                                fx.fTime = 2;
                                fx.nSlot = (int)slot;
                                // GetSlotFXName names effects for only eight furniture slots, so
                                // furniture such as a sofa or table yields an empty name and is
                                // left out of the queue.
                                if (fx.fxName != string.Empty)
                                    fxList.Add(fx);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Friend's room: the slot type comes from the item table's byItemType, since these
            // records carry only an item id.
            SimpleItemData[] itemDatas = Managers.FriendRoomData.GetEquipItems();
            GameTableStruct.ITEM_TABLE table = null;
            foreach(SimpleItemData data in itemDatas)
            {
                int ItemID = data.dwItemID;
                if (Managers.table.m_tbl_Item.TryGetValue(ItemID, out table) && table.bItemRate > 3)
                {
                    HouseSlot slot = ConvertHouseSlot(((UIIconType)table.byItemType));
                    if (slot == HouseSlot.WallSlot
                        || slot == HouseSlot.FloorSlot
                        || slot == HouseSlot.None)
                    {
                        continue;
                    }

                    GameObject equipSlot = GameObject.Find(HouseSlots[(int)slot]);
                    if (equipSlot != null)
                    {
                        FX_INSTANS fx = new FX_INSTANS();
                        
                        fx.fxName = GetSlotFXName((UIIconType)table.byItemType);
                        fx.fTime = 2;
                        fx.nSlot = (int)slot;
                        if(fx.fxName != string.Empty)
                            fxList.Add(fx);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Texture swap with option 0: replace the main texture and reset the pattern and colours to
    /// plain.
    /// </summary>
    public static void ChangeTexture(string goName, string matName, string texture)
    {
        ChangeTexture(goName, matName, texture, Color.white, 0);
    }
    /// <summary>
    /// Starts the load of texture + "_tga" and defers the material changes to
    /// funcHouseTextureChange.
    /// </summary>
    public static void ChangeTexture(string goName, string matName, string texture, Color color,int opt)
    {
        HouseTextureInfo texInfo = new HouseTextureInfo();
        texInfo.goName = goName;
        texInfo.matName = matName;
        texInfo.cColor = color;
        texInfo.nOpt = opt;
        AssetBundleManager.ObjectLoader.LoadObject(texture+"_tga", funcHouseTextureChange, texInfo);
    }

    /// <summary>
    /// Applies a loaded texture to every MeshRenderer whose object name equals goName, on each
    /// material whose name contains matName. Wall and floor use the cached renderer lists when
    /// filled and fall back to a scene-wide scan otherwise.
    /// </summary>
    public static void funcHouseTextureChange(object res, object pram)
    {
        HouseTextureInfo texInfo = (HouseTextureInfo)pram;

        MeshRenderer[] gos;
        if (texInfo.goName == HouseWall)
        {
            if (WallRenderers.Count != 0)
            {
                gos = WallRenderers.ToArray();
            }
            else
            {
                gos = UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
            }
        }
        else if (texInfo.goName == HouseFloor)
        {
            if (FloorRenderers.Count != 0)
            {
                gos = FloorRenderers.ToArray();
            }
            else
            {
                gos = UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
            }
        }
        else
        {
            gos = UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
        }
        foreach (MeshRenderer br in gos)
        {
            if (br.gameObject.name == texInfo.goName)
            {
                // The renderer is enabled in case it was hidden.
                br.enabled = true;
                foreach (Material mr in br.materials)
                {
                    if (mr.name.Contains(texInfo.matName))
                    {
                        Texture textureChange = res as Texture;
                        // Options: 0 main texture with pattern cleared and both colours white; 1
                        // main texture only; 2 _WallColor only; 3 main texture and _WallColor; 4
                        // _PatternTex only; 5 material colour only; 6 _PatternTex and material
                        // colour. Any other value changes nothing.
                        if (texInfo.nOpt == 0)
                        {
                            mr.mainTexture = textureChange;
                            mr.SetTexture("_PatternTex", null);
                            mr.color = Color.white;
                            mr.SetColor("_WallColor", Color.white);
                        }
                        else if (texInfo.nOpt == 1)
                        {
                            mr.mainTexture = textureChange;
                        }
                        else if (texInfo.nOpt == 2)
                        {
                            mr.SetColor("_WallColor", texInfo.cColor);
                        }
                        else if (texInfo.nOpt == 3)
                        {
                            mr.mainTexture = textureChange;
                            mr.SetColor("_WallColor", texInfo.cColor);
                        }
                        else if (texInfo.nOpt == 4)
                        {
                            mr.SetTexture("_PatternTex", textureChange);
                        }
                        else if (texInfo.nOpt == 5)
                        {
                            mr.color = texInfo.cColor;
                        }
                        else if (texInfo.nOpt == 6)
                        {
                            mr.SetTexture("_PatternTex", textureChange);
                            mr.color = texInfo.cColor;
                        }
                    }
                }
            }
        }
        if (UIManager.Inst.ngChangingAppearance)
        {
            UIManager.Inst.ngChangingAppearance.UpdateInfoItem();
        }
    }

    /// <summary>
    /// A positive picture value loads Picture_0n onto the Picture_01 material; otherwise that
    /// material's main texture is set to a temporary image held by another manager.
    /// </summary>
    public static void SettingRoomPicture()
    {
        if (Managers.evnMgr.byRoomPictureValue > 0)
        {
            const string szPictureName = "Picture_0{0}";
            ChangeTexture("Picture_01", "Picture_01", string.Format(szPictureName, Managers.evnMgr.byRoomPictureValue));
        }
        else
        {
            GameObject obj = GameObject.Find("Picture_01");
            if (obj)
            {
                MeshRenderer mesh = obj.GetComponent<MeshRenderer>();
                if (mesh)
                {
                    foreach (Material br in mesh.materials)
                    {
                        if (br)
                        {
                            if (br.name.Contains("Picture_01"))
                            {
                                br.SetTexture("_MainTex", KakaoManager.Instance.tempImg);
                            }
                        }
                    }
                }
            }
        }
        // Setting -1 makes the next HouseFlowerChange reload its flower and music, since -1 never
        // equals an index from 1 to 5.
        nCurFlowerIndex = -1;
    }
    static int nCurFlowerIndex = 0;
    const string szFlowerName = "Flower_0{0}";
    /// <summary>
    /// Picks a flower index from the child's current month (spring 1, summer 2, autumn 3, winter
    /// 4), which Disease of 10 or more overrides with 5. July gives 2, so Flower_02 is loaded and
    /// the summer music plays.
    /// </summary>
    public static void HouseFlowerChange(bool refresh = false)
    {
        int flowerIdx = 1;

        //(3월~5월) 봄,  (6월~8월)여름,   (9월~11월)        가을,     (12월~2월)      겨울
        if (Managers.FamilyData.child.curDate.Month >= 3 && Managers.FamilyData.child.curDate.Month <= 5)
        {
            flowerIdx = 1;
        }
        else if (Managers.FamilyData.child.curDate.Month >= 6 && Managers.FamilyData.child.curDate.Month <= 8)
        {
            flowerIdx = 2;
        }
        else if (Managers.FamilyData.child.curDate.Month >= 9 && Managers.FamilyData.child.curDate.Month <= 11)
        {
            flowerIdx = 3;
        }
        else if (Managers.FamilyData.child.curDate.Month == 12 || (Managers.FamilyData.child.curDate.Month >= 1 && Managers.FamilyData.child.curDate.Month <= 2))
        {
            flowerIdx = 4;
        }

        if (Managers.FamilyData.child.Disease >= 10)
        {
            flowerIdx = 5;
        }
        // The texture and music change only when the index moves or refresh is set, so repeated
        // calls in the same season do nothing.
        if (nCurFlowerIndex != flowerIdx || refresh)
        {
            ChangeTexture("Flower_01", "Flower_01", string.Format(szFlowerName, flowerIdx));
            nCurFlowerIndex = flowerIdx;

            string bgm = GetWeatherBGM(nCurFlowerIndex);
            AudioManager.Instance.ChangeBGM(bgm);
        }
    }

    // 날씨별로 음악변화.
    private static string GetWeatherBGM(int idx)
    {
        if (!Managers.FriendRoomData.bIsFrienRoom)
        {
            if(EntityMgr.Instance.GetEntityMySelf() != null)
                if (EntityMgr.Instance.GetEntityMySelf().AniRepeat || EntityMgr.Instance.GetEntityMySelf().GroupDance
                    || UIManager.Inst.ngAniRepeatPlayer.gameObject.activeSelf)
                {
                    return "BG_DanceMusic";
                }
        }
        	    if (idx == 1)			return "BG_Room_Spring";
        	    else if (idx == 2)		return "BG_Room_Summer";
        	    else if (idx == 3)		return "BG_Room_Fall";
        	    else if (idx == 4)		return "BG_Room_Winter";
        	    else if (idx == 5)		return "BG_Condition_Bad";

        // Indexes outside 1 to 5 get an empty name.
        return string.Empty;
    }
    /// <summary>
    /// Maps a UI icon type to a HouseSlot; any other type is logged and gives None, which
    /// UpdateFurnitureEffect filters out.
    /// </summary>
    public static HouseSlot ConvertHouseSlot(UIIconType type)
    {
        switch (type)
        {
            case UIIconType.WallSlot: return HouseSlot.WallSlot;
            case UIIconType.FloorSlot: return HouseSlot.FloorSlot;
            case UIIconType.BedSlot: return HouseSlot.BedSlot;
            case UIIconType.BedsidSlot: return HouseSlot.BedsidSlot;
            case UIIconType.DressingTableSlot: return HouseSlot.DressingTableSlot;
            case UIIconType.ChairSlot: return HouseSlot.ChairSlot;
            case UIIconType.FireplaceSlot: return HouseSlot.FireplaceSlot;
            case UIIconType.TeaTableSlot: return HouseSlot.TeaTableSlot;
            case UIIconType.EntranceSlot: return HouseSlot.EntranceSlot;
            case UIIconType.CarpetSlot: return HouseSlot.CarpetSlot;
            case UIIconType.SofaSlot: return HouseSlot.SofaSlot;
            case UIIconType.BookshelfSlot: return HouseSlot.BookshelfSlot;
            case UIIconType.Bedsid2Slot: return HouseSlot.Bedsid2Slot;
            case UIIconType.FlowerpotSlot: return HouseSlot.FlowerpotSlot;
            case UIIconType.TableSlot: return HouseSlot.TableSlot;
            case UIIconType.Window01Slot: return HouseSlot.Window01Slot;
            case UIIconType.SinkSlot: return HouseSlot.SinkSlot;
            case UIIconType.Window02Slot: return HouseSlot.Window02Slot;
        }
        Managers.DebugLog("Not Found slot : " + type);
        return HouseSlot.None;
    }

    /// <summary>
    /// Reverse mapping from a HouseSlot number; unknown values are logged and fall back to BedSlot.
    /// </summary>
    public static UIIconType ConvertIconSlot(int type)
    {
        switch((HouseSlot)type)
        {
            case HouseSlot.WallSlot: return UIIconType.WallSlot;
            case HouseSlot.FloorSlot: return  UIIconType.FloorSlot;
            case HouseSlot.BedSlot: return UIIconType.BedSlot;
            case HouseSlot.BedsidSlot: return  UIIconType.BedsidSlot;
            case HouseSlot.DressingTableSlot: return  UIIconType.DressingTableSlot;
            case HouseSlot.ChairSlot: return  UIIconType.ChairSlot;
            case HouseSlot.FireplaceSlot: return  UIIconType.FireplaceSlot;
            case HouseSlot.TeaTableSlot: return  UIIconType.TeaTableSlot;
            case HouseSlot.EntranceSlot: return  UIIconType.EntranceSlot;
            case HouseSlot.CarpetSlot: return  UIIconType.CarpetSlot;
            case HouseSlot.SofaSlot: return  UIIconType.SofaSlot;
            case HouseSlot.BookshelfSlot: return  UIIconType.BookshelfSlot;
            case HouseSlot.Bedsid2Slot: return  UIIconType.Bedsid2Slot;
            case HouseSlot.FlowerpotSlot: return  UIIconType.FlowerpotSlot;
            case HouseSlot.TableSlot: return  UIIconType.TableSlot;
            case HouseSlot.Window01Slot: return  UIIconType.Window01Slot;
            case HouseSlot.SinkSlot: return UIIconType.SinkSlot;
            case HouseSlot.Window02Slot: return  UIIconType.Window02Slot;
        }
        Managers.DebugLog("Not Found slot : " + type);
        return UIIconType.BedSlot;
    }

    /// <summary>
    /// Unknown types are logged and give 0.
    /// </summary>
    public static int GetDefaultItem(UIIconType type)
    {
        switch(type)
        {
            case UIIconType.WallSlot: return DefaultWall_ID;
            case UIIconType.FloorSlot: return DefaultFloor_ID;
            case UIIconType.BedSlot: return DefaultBed_ID;
            case UIIconType.BedsidSlot: return DefaultBedsid_ID;
            case UIIconType.DressingTableSlot: return DefaultDressingTable_ID;
            case UIIconType.ChairSlot: return DefaultChair_ID;
            case UIIconType.FireplaceSlot: return DefaultFireplace_ID;
            case UIIconType.TeaTableSlot: return DefaultTeaTable_ID;
            case UIIconType.EntranceSlot: return DefaultEntrance_ID;
            case UIIconType.CarpetSlot: return DefaultCarpet_ID;
            case UIIconType.SofaSlot: return DefaultSofa_ID;
            case UIIconType.BookshelfSlot: return DefaultBookshelf_ID;
            case UIIconType.Bedsid2Slot: return DefaultBedsid2_ID;
            case UIIconType.FlowerpotSlot: return DefaultFlowerpot_ID;
            case UIIconType.TableSlot: return DefaultTable_ID;
            case UIIconType.Window01Slot: return DefaultWindow01_ID;
            case UIIconType.SinkSlot: return DefaultSink_ID;
            case UIIconType.Window02Slot: return DefaultWindow02_ID;
        }
        Managers.DebugLog("Not Found slot : " + type);
        return 0;
    }

    /// <summary>
    /// Only eight furniture slots plus floor and wall have effect names; anything else is logged
    /// and gives an empty name.
    /// </summary>
    private static string GetSlotFXName(UIIconType type)
    {
        switch(type)
        {
            case UIIconType.BedSlot: return "FX_Room_00_Bed";
            case UIIconType.BedsidSlot: return "FX_Room_01_Bedside";
            case UIIconType.DressingTableSlot: return "FX_Room_02_DressTable";
            case UIIconType.ChairSlot: return "FX_Room_03_Chair";
            case UIIconType.FireplaceSlot: return "FX_Room_04_Fireplace";
            case UIIconType.BookshelfSlot: return "FX_Room_05_Bookshelf";
            case UIIconType.TeaTableSlot: return "FX_Room_06_Teatable";
            case UIIconType.CarpetSlot: return "FX_Room_07_Carpet";
            case UIIconType.FloorSlot: return "FX_Room_08_Floor";
            case UIIconType.WallSlot: return "FX_Room_09_Wall";
        }
        Managers.DebugLog("Not Found slot : " + type);
        return string.Empty;
    }


    /// <summary>
    /// 인벤토리의 가구아이템 체크
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool IsFurnitureInventory(short type)
    {
        if ((type >= (short)UIIconType.InventorySlot && type <= (short)(UIIconType.InventorySlot + 19)))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 창고아이템의 가구아이탬 체크
    /// </summary>
    /// <param name="dwSlot"></param>
    /// <returns></returns>
    public static bool IsFurnitureStorage(short dwSlot)
    {
        EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem((byte)StorageType.Depository1, dwSlot);
        if (item != null)
        {
            return IsFurnitureItem(item.dwItemID);
        }
        return false;
    }

    /// <summary>
    /// 창고아이템의 인테리어 자재 체크
    /// </summary>
    /// <param name="dwSlot"></param>
    /// <returns></returns>
    public static bool IsInteriorMaterialStorage(short dwSlot)
    {
        EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem((byte)StorageType.Depository1, dwSlot);
        if (item != null)
        {
            return IsInteriorMaterialItem(item.dwItemID);
        }
        return false;
    }

    /// <summary>
    /// 인벤토리의 가구아이템 체크
    /// </summary>
    /// <param name="dwItem"></param>
    /// <returns></returns>
    public static bool IsFurnitureItem(int dwItem)
    {
        GameTableStruct.ITEM_TABLE table;

        if (Managers.table.m_tbl_Item.TryGetValue(dwItem, out table))
        {
            if ((MediItemType)table.bTapType == MediItemType.Furniture) return true;
        }

        return false;
    }
    public static bool IsInteriorMaterialItem(int dwItem)
    {
        GameTableStruct.ITEM_TABLE table;

        if (Managers.table.m_tbl_Item.TryGetValue(dwItem, out table))
        {
            if ((MediItemType)table.bTapType == MediItemType.FurnitureMaterials) return true;
        }

        return false;
    }


    /// <summary>
    /// 인테리어 삭제
    /// </summary>
    /// <param name="Slot"></param>
  public static void DeleteHouseItem(short Slot)
	{
        UnityEngine.Object.Destroy(EquipHouseItems[(int)ConvertHouseSlot((UIIconType)Slot)]);
        EquipHouseItems[(int)ConvertHouseSlot((UIIconType)Slot)] = null;
		
		UIManager.Inst.ngChangingAppearance.UpdateInfoItem();
	}

    /// <summary>
    /// 게임방 착용했던 가구 모두 미착용 시킴
    /// </summary>
    public static void UnEquipAll()
    {
        for (int i = 0; i < 16; i++)
        {
            if (EquipHouseItems[i] != null)
            {
                UnityEngine.Object.Destroy(EquipHouseItems[i]);
            }
        }

        EquipSlotItem(HouseSlot.WallSlot, DefaultWall_ID);
        EquipSlotItem(HouseSlot.FloorSlot, DefaultFloor_ID);
    }
    /// <summary>
    /// Filled by InitHouseSlots and read by funcHouseTextureChange; an empty list sends the texture
    /// swap to a scene-wide search.
    /// </summary>
    static List<MeshRenderer> WallRenderers = new List<MeshRenderer>();

    static List<MeshRenderer> FloorRenderers = new List<MeshRenderer>();
}
