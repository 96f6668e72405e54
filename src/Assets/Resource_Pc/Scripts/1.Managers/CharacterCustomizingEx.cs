/*
 * Builds and animates a character preview from either the local player's own entity or a friend's
 * received packet. StartCreateCharacter fills the character data through SetCharacterData and sets
 * state to Load. Update then calls CreateModel once no level is loading, and the generator reports
 * back through OnCharacterLoadCompleted or OnCharacterLoadCompleted_Battle. Those callbacks chain
 * asset loads through funcClipLoadCompleted or funcClipLoadCompleted_Battle, and the first clip
 * that arrives switches state to Ready and shows the camera. In Ready, Update alternates idle and
 * random one-shot clips unless bBattleAnimation is set. The equip methods remember the last item
 * ids so that armor and dress sets can be swapped back in later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterCustomizingEx : MonoBehaviour
{
    public enum State
    {
        Start = 0,
        Load,
        Ready
    }
    public enum ePlay
    {
        None = 0,
        CompleteClipLoad,
        Idle,
        Playing
    }
    /// <summary>
    /// Advanced by StartCreateCharacter (Load), the first loaded clip (Ready) and ClearCharacter
    /// (Start).
    /// </summary>
    public State state = State.Start;//Character_Customizing state
    GameObject model;//Character customizing model
    public GameObject refModel;
    PMO_CharacterGenerator gen;//Character customizing generator
    LoadMorphBundle morph; //Morphing
    bool bInitModel = false;
    /// <summary>
    /// Height used for bone scaling and camera placement; it stays at 17100 unless bMaxHeight is
    /// false.
    /// </summary>
    int nHeight = 17100;
    public Vector3 vCameraMinPos = Vector3.zero;
    public Vector3 vCameraMaxPos = Vector3.zero;
    public string strAccount = string.Empty;
    public string strName = string.Empty;
    int nBreast = 0;
    public ePlay play = ePlay.None;
    /// <summary>
    /// Index into strClipName of the clip now shown; -1 until something has played, which OnEnable
    /// relies on to skip its crossfade.
    /// </summary>
    int playClipNum = -1;
    /// <summary>
    /// Index of the clip being loaded; 100 marks the normal chain as finished and 101 marks the
    /// chosen battle clip.
    /// </summary>
    int loadClipNum = -1;
    /// <summary>
    /// Seconds left of the running one-shot clip, counted down by Update.
    /// </summary>
    float fPlayTime = 0.0f;

    private CharData myChardata;
    private CharacterScale.SCALE_STATE scaleState;
    /// <summary>
    /// Indices 0 and 1 are looping idles (plain and dress) and indices 2 and up are the one-shot
    /// clips picked at random.
    /// </summary>
    private string[] strClipName = { CharacterCommon.szPlayerIdleAnimation, CharacterCommon.szPlayerIdleAnimationDress, "Gact_FEmo_039_Tired", "Gact_FEmo_042_Kiss", "Gact_FEmo_035_Smile", "Gact_FEmo_036_Greeting01", "Gact_FEmo_043_Shyness02" };
    /// <summary>
    /// Index 0 is the looping ready clip; SetBattleAnimation picks one of the others.
    /// </summary>
    private string[] strClipName_Battle = { "Gact_Att_Ready", "Gact_Att_Win", "Gact_Att_Magic01", "Gact_Att_Item", "Gact_Edu_Fight" };
    public bool bRandomAnimation = true;

    private int currentUnderIdx = 0;
    private int currentGlasses = 0;
    private int currentCap = 0;
    public Camera friendCamera;
    /// <summary>
    /// Seconds spent in Idle since the last clip ended.
    /// </summary>
    float fTimeAnimation = 0.0f;
    public bool bBattleAnimation = false;
    public int nBattleClipNum = 0;
    public bool bReadyBattle = true;
    public string battleAniName = string.Empty;

    public bool bMaxHeight = true;
    /// <summary>
    /// Last ids passed to EquipItem, reused by SetEquipLastArmor and SetEquipLastDress; lastItemID
    /// lets repeated requests for the same item be skipped.
    /// </summary>
    int lastWeaponItemID = 0;
    int lastArmorItemID = 0;
    int lastDressItemID = 0;
    int lastItemID = 0;
    /// <summary>
    /// Mirrors OnEnable/OnDisable; public EquipItem ignores calls while the component is disabled.
    /// </summary>
    bool bShow = false;

    private void Update()
    {
        switch (state)
        {
            case State.Start:
                break;

            case State.Load:
                // bInitModel keeps this from rebuilding each frame; it only stays false while
                // myChardata is null, so creation is retried every frame until data exists.
                if (AssetBundleManager.Instance.IsLoadingLevel == false)
                {
                    if (!bInitModel)
                        CreateModel();
                }
                break;
            case State.Ready:
                // Battle mode is driven by PlayAnimation_Battle, so the idle/random cycle is
                // skipped entirely.
                if (bBattleAnimation) break;
                switch (play)
                {
                    case ePlay.None: break;
                    case ePlay.CompleteClipLoad:
                        fTimeAnimation = 0.0f;
                        play = ePlay.Idle;
                        break;
                    case ePlay.Idle:
                        if (bRandomAnimation == false) break;
                        fTimeAnimation += Time.deltaTime;
                        // After more than 4 s idle, Random.Range(2, 7) with its exclusive upper
                        // bound picks index 2 to 6, so the idle loops are never chosen as
                        // one-shots.
                        if (fTimeAnimation > 4.0f) // sec
                        {
                            fTimeAnimation = 0.0f;

                            playClipNum = UnityEngine.Random.Range(2, strClipName.Length);
                            fPlayTime = gen.character.animation[strClipName[playClipNum]].length;
                            gen.character.animation.Play(strClipName[playClipNum]);
                            PlayMorph(strClipName[playClipNum]);
                            play = ePlay.Playing;
                        }
                        break;
                    case ePlay.Playing:
                        fPlayTime -= Time.deltaTime;
                        // Once the clip's length has run out, the character fades back to the
                        // plain idle over 0.1 s and the idle timer restarts.
                        if (fPlayTime <= 0.0f)
                        {
                            playClipNum = 0;
                            if (gen != null)
                            {
                                gen.character.animation.CrossFade(strClipName[0], 0.1f);
                            }
                            fTimeAnimation = 0.0f;
                            play = ePlay.Idle;
                        }
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Copies the local player's appearance from its entity generator and the family child data,
    /// and its worn underwear, cap and glasses ids from the inventory. If an inventory lookup
    /// throws, the exception is swallowed and ids already read are kept. With no entity,
    /// SetCharacterData is not called and myChardata keeps whatever it held before.
    /// </summary>
    void SetCustomizingCharacter()
    {
        EntityMyself entity = EntityMgr.Instance.GetEntityMySelf();
        CharData chardata = new CharData();
        if (entity != null)
        {
            chardata.szName = entity.szCharName;
            chardata.vPos = Vector3.zero;
            chardata.szBody = entity.gen.generator.currentConfiguration["body"].name;
            chardata.szFace = entity.gen.generator.currentConfiguration["face"].name;
            chardata.szHair = entity.gen.generator.currentConfiguration["hair"].name;
            chardata.bySkinClr = entity.gen.chardata.bySkinClr;
            chardata.byRimClr = entity.gen.chardata.byRimClr;
            chardata.byEyeClr = entity.gen.chardata.byEyeClr;
            chardata.byHairClr = entity.gen.chardata.byHairClr;
            chardata.byTatoo = entity.gen.chardata.byTatoo;
            chardata.nCustomEyeShadow = Managers.FamilyData.child.nCustomEyeShadow;
            chardata.nCustomEyelashes = Managers.FamilyData.child.nCustomEyelashes;
            chardata.nCustomBrush = Managers.FamilyData.child.nCustomBrush;
            chardata.nCustomLib = Managers.FamilyData.child.nCustomLib;
            chardata.nCustomFace = Managers.FamilyData.child.nCustomFace;
            chardata.nCustomEyeBrowClr = Managers.FamilyData.child.nCustomEyeBrowClr;

            try
            {
                bool ret;
                ret = GetItemID_EquipItem(UIIconType.Underwear, out currentUnderIdx);
                ret = GetItemID_EquipItem(UIIconType.Cap, out currentCap);
                ret = GetItemID_EquipItem(UIIconType.Glasses, out currentGlasses);
            }
            catch (System.Exception)
            {
            }
            SetCharacterData(chardata, entity.nHeight, entity.eScaleState, entity.nBreastType);
        }
    }

    /// <summary>
    /// Friend variant: the fixed body, face and hair names are used whenever the packet field is
    /// zero, and the face is taken from the local entity when one exists.
    /// </summary>
    public void StartCreateCharacter(revPck_KFFriendFeature recv)
    {
        strAccount = recv.strAccount;
        strName = recv.strName;
        lastItemID = lastWeaponItemID = lastArmorItemID = lastDressItemID = 0;

        EntityMyself entity = EntityMgr.Instance.GetEntityMySelf();
        CharData chardata = new CharData();
        chardata.szBody = "body_9016_00_00";
        chardata.szFace = "face_9999_00_00";
        chardata.szHair = "hair_9999_00_00";
        if (entity != null)
        {
            chardata.szName = entity.szCharName;
        }
        else
        {
            chardata.szName = "girl";
        }

        chardata.vPos = Vector3.zero;
        if (recv.dress != 0)
            chardata.szBody = TableHelper.GetItemModelName(recv.dress);
        if (entity != null)
            chardata.szFace = entity.gen.generator.currentConfiguration["face"].name;
        if (recv.byHairType != 0)
            chardata.szHair = AssetBundleHelper.GetHairBundleName(recv.byHairType);

        chardata.bySkinClr = recv.bySkinColor;
        chardata.byRimClr = 0;
        chardata.byEyeClr = recv.byEyeColor;
        chardata.byHairClr = recv.byHairColor;
        chardata.byTatoo = recv.byTatoo;
        chardata.bySkinClr = recv.bySkinColor;
        chardata.nCustomEyeShadow = recv.nCustomEyeShadow;
        chardata.nCustomEyelashes = recv.nCustomEyelashes;
        chardata.nCustomBrush = recv.nCustomBrush;
        chardata.nCustomLib = recv.nCustomLib;
        // nFaceType packs two values; for example 0x23 gives face 3 (low four bits) and eyebrow
        // colour 2 (the remaining high bits).
        chardata.nCustomFace = recv.nFaceType & 0xF;
        chardata.nCustomEyeBrowClr = recv.nFaceType >> 4;

        currentUnderIdx = recv.underwear;
        currentGlasses = recv.glasses;
        currentCap = recv.cap;

        // The scale state is derived from the received height and weight, while the breast value
        // is passed through directly.
        CharacterScale.SCALE_STATE scaleState = EntityPlayer.GetEntityScaleState(recv.dwHeight, recv.dwWeight);
        SetCharacterData(chardata, recv.dwHeight, scaleState, (int)recv.dwBreast);

        state = State.Load;
        play = ePlay.None;
        // The camera stays hidden until the first clip is playing, when funcClipLoadCompleted
        // turns it back on.
        friendCamera.gameObject.SetActive(false);
    }

    public void StartCreateCharacter()
    {
        strAccount = Managers.FamilyData.Userid;
        strName = Managers.FamilyData.child.name;
        lastItemID = lastWeaponItemID = lastArmorItemID = lastDressItemID = 0;
        SetCustomizingCharacter();
        state = State.Load;
        play = ePlay.None;
        friendCamera.gameObject.SetActive(false);
    }
    /// <summary>
    /// Returns everything to State.Start so the next StartCreateCharacter builds a fresh model and
    /// generator instead of reusing the old ones.
    /// </summary>
    public void ClearCharacter()
    {
        if (model != null)
            Destroy(model);
        model = null;
        refModel = null;
        bInitModel = false;
        gen = null;
        morph = null;

        state = State.Start;
        play = ePlay.None;

        currentUnderIdx = 0;
        currentGlasses = 0;
        currentCap = 0;

        strAccount = string.Empty;
        strName = string.Empty;
        lastItemID = lastWeaponItemID = lastArmorItemID = lastDressItemID = 0;
    }
    /// <summary>
    /// The child object is created once and reused. When myChardata is null nothing else happens
    /// and bInitModel stays false. The completion callback is chosen from bBattleAnimation at this
    /// moment, so that flag must be set before loading begins.
    /// </summary>
    void CreateModel()
    {
        if (model == null)
        {
            model = NGUITools.AddChild(gameObject);
            model.name = "character";
            model.transform.parent = gameObject.transform;
            refModel = model;
        }
        if (myChardata != null)
        {
            if (gen == null)
            {
                gen = model.AddComponent<PMO_CharacterGenerator>();
            }
            else
            {
                gen = model.GetComponent<PMO_CharacterGenerator>();
            }
            gen.currentUnderIdx = currentUnderIdx;

            if (bBattleAnimation)
            {
                gen.OnCharacterLoadComplete = OnCharacterLoadCompleted_Battle;
            }
            else
            {
                gen.OnCharacterLoadComplete = OnCharacterLoadCompleted;
            }
            gen.CreateCharacter(myChardata);

            bInitModel = true;
        }
    }
    /// <summary>
    /// When bMaxHeight is false, the camera is placed along the min-to-max line by height. 13600
    /// maps to vCameraMinPos and 17100 (13600 + 3500) maps to vCameraMaxPos; for example, 15350
    /// puts it halfway.
    /// </summary>
    public void SetCharacterData(CharData chardata, int height, CharacterScale.SCALE_STATE scale, int breast)
    {
        myChardata = chardata;
        nHeight = 17100;
        scaleState = scale;
        nBreast = breast;
        if (!bMaxHeight)
        {
            nHeight = height;
            friendCamera.transform.localPosition = vCameraMinPos + ((vCameraMaxPos - vCameraMinPos) * ((float)(nHeight - 13600) / 3500.0f));
        }
    }

    /// <summary>
    /// Zero means nothing is worn, so only positive ids are equipped; underwear is handled
    /// separately in OnCharacterLoadCompleted.
    /// </summary>
    void LoadEquipItem()
    {
        if (currentGlasses > 0)
        {
            gen.EquipItem((short)ItemType.EQUIP_ACC1, currentGlasses);
        }
        if (currentCap > 0)
        {
            gen.EquipItem((short)ItemType.EQUIP_HEAD, currentCap);
        }
    }

    /// <summary>
    /// Disables any existing Event_Script on the character and attaches a KFEvent_Script whose
    /// owner is a new Entity wrapping the character object.
    /// </summary>
    void AddNewEvent()
    {
        Event_Script tempScript = gen.character.GetComponent<Event_Script>();
        if (tempScript != null)
        {
            tempScript.enabled = false;
            tempScript.bFireFX = false;
        }

        KFEvent_Script kfEvt_scirpt = gen.character.AddComponent<KFEvent_Script>();
        kfEvt_scirpt.OwnerEntity = new Entity();
        kfEvt_scirpt.OwnerEntity.entityGO = gen.character;
    }

    /// <summary>
    /// Starts the clip chain at index 0 and adds the morph component only once. With nCustomFace 3
    /// the idle morph name gets the suffix "_Face003". Underwear comes from the local inventory
    /// lookup rather than currentUnderIdx.
    /// </summary>
    void OnCharacterLoadCompleted()
    {
        AddNewEvent();
        LoadEquipItem();

        loadClipNum = 0;
        AssetBundleManager.ObjectLoader.LoadObject(strClipName[loadClipNum], funcClipLoadCompleted);
        if (morph == null)
        {
            morph = model.AddComponent<LoadMorphBundle>();
            morph.Setup(gen.character);
        }
        else
        {
            morph = model.GetComponent<LoadMorphBundle>();
        }
        NGUITools.SetLayer(model, 9);
        if (myChardata.nCustomFace > 0)
        {
            morph.AddMorph(CharacterCommon.szPlayerIdleAnimation + "_Face00" + myChardata.nCustomFace.ToString());
        }
        else
        {
            morph.AddMorph(CharacterCommon.szPlayerIdleAnimation);
        }

        int itemid;
        if (GetItemID_EquipItem(UIIconType.Underwear, out itemid))
        {
            gen.EquipItem((short)ItemType.EQUIP_UNDERWEAR, itemid);
        }
        // Cleared so later generator loads on this model do not run this setup again.
        gen.OnCharacterLoadComplete = null;
    }

    /// <summary>
    /// Each arriving clip is copied, bone-scaled for this character and added under its list name
    /// before the next one is requested, so clips load strictly one after another.
    /// </summary>
    void funcClipLoadCompleted(System.Object res, System.Object pram)
    {
        if (bBattleAnimation) return;

        AnimationClip listClip = Object.Instantiate(res as UnityEngine.Object) as AnimationClip;

        if (listClip != null)
        {
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(nHeight, listClip, scaleState, nBreast);
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetGameObjectScale(nHeight, gen.character, scaleState);
            gen.character.animation.AddClip(listClip, strClipName[loadClipNum]);
            // The first clip starts the looping idle at once, so the preview is Ready and visible
            // while the rest are still loading.
            if (loadClipNum == 0)
            {
                gen.character.animation.Play(strClipName[loadClipNum]);
                PlayMorph(strClipName[loadClipNum]);

                gen.character.animation[strClipName[loadClipNum]].wrapMode = WrapMode.Loop; // Idle

                state = State.Ready;
                friendCamera.gameObject.SetActive(true);

                AssetBundleManager.ObjectLoader.LoadObject(strClipName[++loadClipNum], funcClipLoadCompleted);
            }
            else
            {
                if (loadClipNum == 1)
                {
                    gen.character.animation[strClipName[loadClipNum]].wrapMode = WrapMode.Loop; // Dress Idle
                }
                else
                {
                    // One-shots hold their last frame until Update or a crossfade replaces them.
                    gen.character.animation[strClipName[loadClipNum]].wrapMode = WrapMode.ClampForever;
                }


                // With 7 names this requests indices 1 through 6 in turn. At index 6, 6 + 1 < 7 is
                // false and 6 is not 2, so the chain ends.
                if (loadClipNum + 1 < strClipName.Length || (!bRandomAnimation && loadClipNum == 2))
                {
                    AssetBundleManager.ObjectLoader.LoadObject(strClipName[++loadClipNum], funcClipLoadCompleted);
                }
                else
                {
                    // The chain has finished: Idle starts with the dress idle (1) if the equipped
                    // dress has a nonzero dress type, otherwise the plain idle (0).
                    playClipNum = 0;
                    loadClipNum = 100;
                    fTimeAnimation = 0.0f;
                    play = ePlay.Idle;

                    int itemId;
                    if (GetItemID_EquipItem(UIIconType.Dress, out itemId))
                    {
                        playClipNum = TableHelper.GetItemDressType(itemId) != 0 ? 1 : 0;
                    }
                    gen.character.animation.CrossFade(strClipName[playClipNum], 0.1f);
                }
            }
        }
    }
    /// <summary>
    /// Loops forever, alternating a random one-shot (index 2 up) with a crossfade back to idle;
    /// each wait equals the clip length.
    /// </summary>
    IEnumerator PlayClip()
    {
        while (true)
        {
            playClipNum = UnityEngine.Random.Range(2, strClipName.Length);
            gen.character.animation.Play(strClipName[playClipNum]);
            PlayMorph(strClipName[playClipNum]);
            fPlayTime = gen.character.animation[strClipName[playClipNum]].length;
            yield return new WaitForSeconds(fPlayTime);

            playClipNum = 0;
            fTimeAnimation = 0.0f;
            if (gen != null)
            {
                if (!bBattleAnimation)
                    gen.character.animation.CrossFade(strClipName[0], 0.1f);
            }
        }
    }

    /// <summary>
    /// Same setup as OnCharacterLoadCompleted, but it loads the battle clip chain and leaves the
    /// generator callback in place.
    /// </summary>
    void OnCharacterLoadCompleted_Battle()
    {
        AddNewEvent();
        LoadEquipItem();
        LoadBattleAnimation();
        if (morph == null)
        {
            morph = model.AddComponent<LoadMorphBundle>();
            morph.Setup(gen.character);
        }
        else
        {
            morph = model.GetComponent<LoadMorphBundle>();
        }
        NGUITools.SetLayer(model, 9);
    }
    /// <summary>
    /// Draws from 1 to Length - 1 (1 to 4) and redraws until the pick differs from friendClipNum; a
    /// friendClipNum outside that range is accepted on the first draw.
    /// </summary>
    public void SetBattleAnimation(int friendClipNum)
    {
        do
        {
            nBattleClipNum = UnityEngine.Random.Range(1, strClipName_Battle.Length);
        } while (nBattleClipNum == friendClipNum);

        battleAniName = strClipName_Battle[nBattleClipNum];
    }
    /// <summary>
    /// bReadyBattle stays false until funcClipLoadCompleted_Battle has added the chosen clip.
    /// </summary>
    public void LoadBattleAnimation()
    {
        play = ePlay.None;
        bReadyBattle = false;

        loadClipNum = 0;
        AssetBundleManager.ObjectLoader.LoadObject(strClipName_Battle[loadClipNum], funcClipLoadCompleted_Battle);
    }
    /// <summary>
    /// Setting 101 sends the callback down its non-zero branch. The name loaded is whatever
    /// SetBattleAnimation last stored in battleAniName.
    /// </summary>
    public void LoadNewBattleAnimation()
    {
        loadClipNum = 101;

        AssetBundleManager.ObjectLoader.LoadObject(battleAniName, funcClipLoadCompleted_Battle);
    }

    /// <summary>
    /// Uses the same bone scaling as the normal path. Clip 0 becomes the looping ready pose and
    /// triggers the load of the chosen clip. Any later clip is stored under battleAniName and held
    /// on its last frame.
    /// </summary>
    void funcClipLoadCompleted_Battle(System.Object res, System.Object pram)
    {
        AnimationClip listClip = Object.Instantiate(res as UnityEngine.Object) as AnimationClip;
        if (listClip != null)
        {
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(nHeight, listClip, scaleState, nBreast);
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetGameObjectScale(nHeight, gen.character, scaleState);

            if (loadClipNum == 0)
            {
                listClip.wrapMode = WrapMode.Loop;
                gen.character.animation.AddClip(listClip, strClipName_Battle[loadClipNum]);
                gen.character.animation.Play(strClipName_Battle[loadClipNum]);
                PlayMorph(strClipName_Battle[loadClipNum]);

                state = State.Ready;
                friendCamera.gameObject.SetActive(true);

                LoadNewBattleAnimation();
            }
            else
            {
                gen.character.animation.AddClip(listClip, battleAniName);
                if (battleAniName == "Gact_Edu_Fight")
                {
                    gen.character.animation[battleAniName].speed = 1.3f;
                }
                gen.character.animation[battleAniName].wrapMode = WrapMode.ClampForever;

                bReadyBattle = true;
            }
        }
    }
    /// <summary>
    /// The wait covers the clip's real duration: for the sped-up fight clip, length / 1.3 (a 2.6 s
    /// clip waits 2.0 s), otherwise its plain length. It ends 0.01 s early before fading back to
    /// the ready loop over 0.5 s.
    /// </summary>
    public IEnumerator PlayAnimation_Battle()
    {
        gen.character.animation.Play(battleAniName);

        float pTime = 2.0f;
        if (battleAniName == "Gact_Edu_Fight")
        {
            pTime = gen.character.animation[battleAniName].length / gen.character.animation[battleAniName].speed;
        }
        else
        {
            pTime = gen.character.animation[battleAniName].length;
        }
        yield return new WaitForSeconds(pTime - 0.01f);

        if (gen != null)
        {
            gen.character.animation.CrossFade(strClipName_Battle[0], 0.5f);
        }
    }
    /// <summary>
    /// Sets an absolute rotation on the character itself, while TouchRotate turns the parent model
    /// incrementally, so the two combine.
    /// </summary>
    public void RotationCharacter(Vector3 rot)
    {
        gen.character.transform.localRotation = Quaternion.Euler(rot);
    }

    /// <summary>
    /// Does nothing until the morph component exists; a positive nCustomFace selects the
    /// face-specific morph name, as in OnCharacterLoadCompleted.
    /// </summary>
    void PlayMorph(string szMorph)
    {
        if (morph == null) return;
        if (myChardata.nCustomFace > 0)
        {
            morph.AddMorph(szMorph + "_Face00" + myChardata.nCustomFace.ToString());
        }
        else
        {
            morph.AddMorph(szMorph);
        }
    }
    public void TouchRotate(Vector2 delta)
    {
        if (model)
        {
            // Dragging right (positive x) turns the model the opposite way about the vertical
            // axis.
            model.transform.Rotate(0, -delta.x, 0);
        }
    }
    /// <summary>
    /// A nonzero dwExp replaces dwItemID, as in GetItemID_EquipItem. A request for the same id as
    /// the previous call returns early, even for a different slot. The item-type byte is then used
    /// directly as the slot number.
    /// </summary>
    public void EquipItem(byte byItemType, EquipItem equipItem)
    {
        if (gen == null || equipItem == null || !bShow) return;

        int itemId = equipItem.dwItemID;
        if (equipItem.dwExp != 0)
            itemId = equipItem.dwExp;

        if (lastItemID == itemId) return;
        lastItemID = itemId;

        //Invalid value fixed
        if (byItemType == (byte)UIIconType.Puni) byItemType = (byte)UIIconType.Dress;

        if (byItemType == (byte)UIIconType.Weapon)
        {
            lastWeaponItemID = itemId;
        }
        else if (byItemType == (byte)UIIconType.Dress)
        {
            lastDressItemID = itemId;
        }
        else if (byItemType == (byte)UIIconType.Armor)
        {
            lastArmorItemID = itemId;
        }

        EquipItem((short)byItemType, itemId);
    }
    /// <summary>
    /// An id of 0 unequips the slot. With random animation off, armor switches to the plain idle
    /// and a costume chooses the dress or plain idle by dress type; other slots keep the current
    /// clip.
    /// </summary>
    void EquipItem(short slot, int itemID)
    {
        if (itemID != 0)
        {
            gen.EquipItem(slot, itemID);

            if (!bRandomAnimation)
            {
                if (slot == (short)ItemType.EQUIP_ARMOR)
                    playClipNum = 0;
                else if (slot == (short)ItemType.EQUIP_COSTUME)
                    playClipNum = TableHelper.GetItemDressType(itemID) != 0 ? 1 : 0;
                gen.character.animation.CrossFade(strClipName[playClipNum], 0.1f);
            }
        }
        else
        {
            gen.UnEquipItem(slot);
        }
    }
    /// <summary>
    /// With no remembered weapon, the inventory id is used, and 0 unequips the weapon slot. Armor
    /// is only applied when an id is found.
    /// </summary>
    public void SetEquipLastArmor()
    {
        if (lastWeaponItemID == 0)
        {
            bool ret = GetItemID_EquipItem(UIIconType.Weapon, out lastWeaponItemID);
        }
        EquipItem((short)UIIconType.Weapon, lastWeaponItemID);

        if (lastArmorItemID == 0)
        {
            bool ret = GetItemID_EquipItem(UIIconType.Armor, out lastArmorItemID);
        }
        if (lastArmorItemID != 0)
        {
            EquipItem((short)UIIconType.Armor, lastArmorItemID);
        }
    }
    /// <summary>
    /// Clears the weapon first, then applies the remembered or inventory dress; a dress id of 0
    /// unequips the dress slot.
    /// </summary>
    public void SetEquipLastDress()
    {
        EquipItem((short)UIIconType.Weapon, 0);
        if (lastDressItemID == 0)
        {
            bool ret = GetItemID_EquipItem(UIIconType.Dress, out lastDressItemID);
        }
        EquipItem((short)UIIconType.Dress, lastDressItemID);
    }
    /// <summary>
    /// Looks up the local player's equipped item for the slot, preferring dwExp when it is nonzero;
    /// returns false with id 0 when the slot is empty.
    /// </summary>
    public bool GetItemID_EquipItem(UIIconType iconType, out int dwItemID)
    {
        if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey((short)iconType))
        {
            if (EntityMgr.Instance.playerInventory.EquipItemList[(short)iconType].dwExp != 0)
                dwItemID = EntityMgr.Instance.playerInventory.EquipItemList[(short)iconType].dwExp;
            else dwItemID = EntityMgr.Instance.playerInventory.EquipItemList[(short)iconType].dwItemID;
            return true;
        }
        else
        {
            dwItemID = 0;
        }
        return false;
    }
    /// <summary>
    /// Resumes the current clip after re-enabling; the range check skips the -1 initial value.
    /// </summary>
    void OnEnable()
    {
        bShow = true;
        if (gen != null && playClipNum >= 0 && playClipNum < strClipName.Length)
            gen.character.animation.CrossFade(strClipName[playClipNum], 0.1f);
    }
    void OnDisable() { bShow = false; }
}
