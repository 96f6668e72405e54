/*
 * Drives the player character and an NPC through one kind of scheduled activity, playing
 * animations and on-screen effects that depend on the current scene. InitSchedule must run first:
 * it caches the player entity, its character generator and renderer arrays, then calls
 * SetupSchedule. SetupSchedule scans the animation table, records the player and NPC clip names
 * for this scene, and starts asynchronous clip loads whose callbacks attach the clips to the
 * character. The phase overrides (start, next day, end, Sunday, skip day, event mode) replay those
 * names and fall back to idle clips when a name stayed empty. Success and fail remove old effects,
 * then load and place a new effect prefab.
 */
using UnityEngine;
using System;
using GameTableStruct;

public class ScheduleEdu : Schedule
{
    /// <summary>
    /// Player action clip name, taken from a scene-matched "Gact" row without "Idle"; stays empty
    /// if no row matches.
    /// </summary>
    private string szEduAni = string.Empty;
    /// <summary>
    /// Player idle clip name from a scene-matched "Gact" row containing "Idle"; when it is empty,
    /// the idle phases fall back to szBasicAni.
    /// </summary>
    private string szEduIdleAni = string.Empty;
    /// <summary>
    /// NPC idle clip name from a scene-matched "Nact" row containing "Basic".
    /// </summary>
    private string szNPCIdleAni = string.Empty;
    /// <summary>
    /// NPC action clip name from any other scene-matched "Nact" row; when it is empty, the phase
    /// methods play szNPCIdleAni instead.
    /// </summary>
    private string szNPCEduAni = string.Empty;

	/// <summary>
	/// Gate for the one-second timer in Update; ScheduleEnd clears it so ReActiveObject cannot fire
	/// after the schedule ends.
	/// </summary>
	private bool invokeStart = false;
	private float delayInvokeTime = 0.0f;

    private bool bFXInvoke = false;
    private float fdelayFX = 0.0f;
    private float fdelayFXInvoke = 0.0f;

    /// <summary>
    /// Spawned effect instances are kept so DestroyAllFX can remove them before the next effect is
    /// loaded.
    /// </summary>
    private GameObject idleFX = null;
    private GameObject successFX = null;
    private GameObject failFX = null;
    private GameObject successBubbleFX = null;
    private GameObject failBubbleFX = null;
    
    /// <summary>
    /// Update checks before adding, so ReActiveObject runs on the first frame after the total
    /// reaches 1.0 s. At 60 fps that is about 61 frames. The timer then resets and stops.
    /// </summary>
    public override void Update()
    {
		if (invokeStart)
		{
			if(delayInvokeTime >= 1.0f)
			{
				ReActiveObject();
				invokeStart = false;
				delayInvokeTime = 0.0f;
			}
			else
			{
				delayInvokeTime += Time.deltaTime;
			}
		}
    }
    /// <summary>
    /// Caches in order: player entity, generator, renderers, animations, schedule objects, then the
    /// NPC. The NPC is cached even when the player is missing.
    /// </summary>
    public override void InitSchedule(EntityNpc npc)
    {
        myself = (EntityMyself)EntityMgr.Instance.GetEntityMySelf();
        if(myself != null)
        {
            myself.DestroyHandObject();

            if (myself.entityGO != null)
            {
                // gen must be set before SetupSchedule, because the clip-load callbacks attach
                // clips through gen.character.
                gen = myself.entityGO.GetComponent<PMO_CharacterGenerator>();
                // These arrays are captured once here and re-enabled later by ReActiveObject.
                smrChar = myself.entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();
                mrCharacter = myself.entityGO.GetComponentsInChildren<MeshRenderer>();
            }

            // SetupSchedule is reached only when myself is non-null, since it reads
            // myself.GetScheduleItemID.
            SetupSchedule();

            LoadScheduleObj(Managers.scheduleDialog.nTableIdx);
        }
        else
        {
            Managers.DebugLogError("Schedule Character is not found");
        }

        entityNpc = npc;
        if(entityNpc != null)
        {
            if(entityNpc.entityGO != null)
            {
                // NPC renderers are cached for ReActiveObject; a null NPC or NPC object leaves
                // them unset.
                smrNPC = entityNpc.entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();
                mrNPCobj = entityNpc.entityGO.GetComponentsInChildren<MeshRenderer>();
            }
        }
    }

    /// <summary>
    /// Walks every animation table row. When several rows match, the last one in enumeration order
    /// sets each name.
    /// </summary>
    private void SetupSchedule()
    {
        foreach (GameTableStruct.ANIMATION_TABLE animationInfo in Managers.table.m_tbl_Animation.Values)
        {
            // Rows whose name contains the player idle name pick szBasicAni. This check does not
            // end the row, so the same row still reaches the scene test below.
            if (animationInfo.szName.Contains(CharacterCommon.szPlayerIdleAnimation))
            {
                // A case-insensitive "dress" match skips the whole row, including its scene check.
                if (animationInfo.szName.ToLower().Contains("dress"))
                    continue;

                var basicAniItem = new ITEM_TABLE();

                // If the schedule item is found, Dress and Swim dress types use the dress idle and
                // every other type uses the standard idle. If it is not found, the row's own name
                // is used.
                if (Managers.table.m_tbl_Item.TryGetValue(myself.GetScheduleItemID(), out basicAniItem))
                {
                    switch (basicAniItem.bItemDressType)
                    {
                        case (byte)DressType.Dress:     // Dress
                        case (byte)DressType.Swim:      // Swim Wear
                            szBasicAni = CharacterCommon.szPlayerIdleAnimationDress;
                            break;

                        default:                                               
                            szBasicAni = CharacterCommon.szPlayerIdleAnimation;
                            break;
                    }
                }
                else
                {
                    szBasicAni = animationInfo.szName;
                }


                // Only added, not played. Each matching row repeats this load, and the add
                // callback ignores clips whose name is already present.
                AssetBundleManager.ObjectLoader.LoadObject(szBasicAni, funcClipLoadCompletedAndAdd, null);
            }

            // Scene matching is a case-insensitive substring test. For example, szScene "magic"
            // matches a current scene "Edu_Magic_01".
            if( animationInfo.szScene != string.Empty)
            {
                if(AssetBundleManager.Instance.curScene.ToLower().Contains(animationInfo.szScene.ToLower()) == false)
                    continue;
                // "Gact" rows are player clips and are loaded now. "Nact" rows only record names,
                // and NPCAnimationPlay uses those names later.
                if (animationInfo.szName.Contains("Gact"))
                {
                    if (animationInfo.szName.Contains("Idle"))
                    {
                        szEduIdleAni = animationInfo.szName;
                    }
                    else
                    {
                        szEduAni = animationInfo.szName;                    
                    }
                    AssetBundleManager.ObjectLoader.LoadObject(animationInfo.szName, funcClipLoadCompletedAndAdd, null);

                }
                else if (animationInfo.szName.Contains("Nact"))
                {
                    if (animationInfo.szName.Contains("Basic"))
                    {
                        szNPCIdleAni = animationInfo.szName;
                    }
                    else
                    {
                        szNPCEduAni = animationInfo.szName;
                    }
                    
                }                
            }
           
        }

        // After the scan, exactly one clip is loaded and played looping: the action idle if one
        // was found, otherwise the basic idle.
        if (szEduIdleAni != string.Empty)
        {
            AssetBundleManager.ObjectLoader.LoadObject(szEduIdleAni, funcClipLoadCompleted, null);
        }
        else
        {
            AssetBundleManager.ObjectLoader.LoadObject(szBasicAni, funcClipLoadCompleted, null);
        }
    }

    /// <summary>
    /// res becomes null when the loader returns something other than an AnimationClip, and then
    /// nothing happens.
    /// </summary>
    private void funcClipLoadCompletedAndAdd(object res, object param)
    {
        AnimationClip anim = res as AnimationClip;

        if (anim != null)
        {
            if (gen != null)
            {
                if (gen.character != null)
                {
                    AnimationClip oldAnim = gen.character.animation.GetClip(anim.name) as AnimationClip;

                    // Bone scaling runs only before the first add of a name, so a clip already on
                    // the character is never scaled a second time.
                    if (oldAnim == null)
                    {
                        EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(CharacterScale.MaxHeight, anim, myself.eScaleState, myself.nBreastType);

                        gen.character.animation.AddClip(anim, anim.name);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same attach rule as funcClipLoadCompletedAndAdd, but it then plays the clip looping even
    /// when the clip was already present.
    /// </summary>
    private void funcClipLoadCompleted(object res, object param)
    {
        AnimationClip anim = res as AnimationClip;

        if (anim != null)
        {
            if (gen != null && gen.character != null)
            {
                AnimationClip oldAnim = gen.character.animation.GetClip(anim.name) as AnimationClip;

                // 클립을 붙임.
                if (oldAnim == null)
                {
                    EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(CharacterScale.MaxHeight, anim, myself.eScaleState, myself.nBreastType);

                    gen.character.animation.AddClip(anim, anim.name);
                }

                myself.PlayAnimation(anim.name, WrapMode.Loop);
            }
        }
    }

    /// <summary>
    /// Starts the action clip on the player and turns on every MeshRenderer under the character,
    /// searched fresh rather than taken from mrCharacter. The NPC loops its action clip or plays
    /// its idle.
    /// </summary>
    public override void ScheduleStart()
    {        
        if (myself != null)
        {
            myself.PlayAnimation(szEduAni);
            if (myself.gen != null)
            {
                if (myself.gen.character != null)
                {
                    foreach (MeshRenderer item in myself.gen.character.GetComponentsInChildren<MeshRenderer>())
                    {
                        if (item != null)
                        {
                            if (item.renderer != null)
                            {
                                item.renderer.enabled = true;

                            }
                        }
                    }
                }
            }
        }

        if (szNPCEduAni == string.Empty)
        {
            NPCAnimationPlay(szNPCIdleAni);
        }
        else
        {
            NPCAnimationPlay(szNPCEduAni, WrapMode.Loop);
        }
    }

    public override void ScheduleNextDay()
    {
        // 어차피 눈에 안뜨니까 새로 재생 시키면 PC애니메이션 계속 플레이됨
        if (myself != null)
        {
            myself.StopAnimation();
            myself.PlayAnimation(szEduAni);
        }


        if (szNPCEduAni == string.Empty)
        {
            NPCAnimationPlay(szNPCIdleAni);
        }
        else
        {
            NPCAnimationPlay(szNPCEduAni, WrapMode.Loop);
        }
    }

    /// <summary>
    /// Stops, then plays the action clip with the overload taking false and Loop. The NPC goes back
    /// to its idle, and the pending renderer timer is cancelled.
    /// </summary>
    public override void ScheduleEnd()
    {
        if (myself != null)
        {
            myself.StopAnimation();
            myself.PlayAnimation(szEduAni, false, WrapMode.Loop);
        }
        NPCAnimationPlay(szNPCIdleAni, false, WrapMode.Loop);
        invokeStart = false;
        ClearNPCParticle();       
    }

    /// <summary>
    /// Uses the idle fallback chain: action idle, then szBasicAni.
    /// </summary>
    public override void ScheduleSunday()
    {
        if (myself != null)
        {
            if (szEduIdleAni != string.Empty)
            {
                myself.PlayAnimation(szEduIdleAni);
            }
            else
            {
                myself.PlayAnimation(szBasicAni);
            }
        }

        NPCAnimationPlay(szNPCIdleAni);
        ClearNPCParticle();
    }

    /// <summary>
    /// Like ScheduleStart, except both NPC branches play looping.
    /// </summary>
    public override void ScheduleSkipDay()
    {
        if (myself != null)
        {
            myself.PlayAnimation(szEduAni, false, WrapMode.Loop);

            if (myself.gen != null)
            {
                if (myself.gen.character != null)
                {
                    foreach (MeshRenderer item in myself.gen.character.GetComponentsInChildren<MeshRenderer>())
                    {
                        if (item != null)
                        {
                            if (item.renderer != null)
                            {
                                item.renderer.enabled = true;

                            }
                        }
                    }
                }
            }
        }

        if (szNPCEduAni == string.Empty)
        {
            NPCAnimationPlay(szNPCIdleAni, WrapMode.Loop);
        }
        else
        {
            NPCAnimationPlay(szNPCEduAni, WrapMode.Loop);
        }
    }

    /// <summary>
    /// Same fallback chain as ScheduleSunday, but played through the looping overload.
    /// </summary>
    public override void ScheduleEventMode()
    {
        if (myself != null)
        {
            if (szEduIdleAni != string.Empty)
            {
                myself.PlayAnimation(szEduIdleAni, false, WrapMode.Loop);
            }
            else
            {
                myself.PlayAnimation(szBasicAni, false, WrapMode.Loop);
            }
        }

        NPCAnimationPlay(szNPCIdleAni);
    }

    /// <summary>
    /// Old effects are destroyed first so only one result effect exists. The sound plays at once,
    /// while the effect appears only when the asynchronous load calls back.
    /// </summary>
    public override void ScheduleSuccess()
    {
        DestroyAllFX();

        AssetBundleManager.ObjectLoader.LoadObject("FX_Alba_Success", funcFXSuccess, null);
        Managers.Audio.Play("E_Arb_Success");
    }

    public override void ScheduleFail()
    {
        DestroyAllFX();

        AssetBundleManager.ObjectLoader.LoadObject("FX_Alba_Fail", funcFXFail, null);
        Managers.Audio.Play("E_Arb_Fail");
    }

    /// <summary>
    /// Effect callbacks instantiate the loaded prefab and position it. Unity's bool conversion
    /// skips placement when Instantiate gave no GameObject.
    /// </summary>
    private void funcFXIdle(object res, object param)
    {
        if (res != null)
        {
            idleFX = UnityEngine.Object.Instantiate(res as UnityEngine.Object) as GameObject;

            if (idleFX)
            {
                SetFXIdlePos(idleFX);
            }
        }
    }

    private void funcFXSuccess(object res, object param)
    {
        if (res != null)
        {
            successFX = UnityEngine.Object.Instantiate(res as UnityEngine.Object) as GameObject;

            if (successFX)
            {
                SetFXSuccessPos(successFX);
            }
        }
    }

    private void funcFXFail(object res, object param)
    {
        if (res != null)
        {
            failFX = UnityEngine.Object.Instantiate(res as UnityEngine.Object) as GameObject;

            if (failFX)
            {
                // The fail effect uses the success positioning, so both appear at the same place.
                SetFXSuccessPos(failFX);
            }
        }
    }

    private void funcFXBubbleSuccess(object res, object param)
    {
        if (res != null)
        {
            successBubbleFX = UnityEngine.Object.Instantiate(res as UnityEngine.Object) as GameObject;

            if (successBubbleFX)
            {
                SetFXBubblePos(successBubbleFX);
            }
        }
    }

    private void funcFXBubbleFail(object res, object param)
    {
        if (res != null)
        {
            failBubbleFX = UnityEngine.Object.Instantiate(res as UnityEngine.Object) as GameObject;

            if (failBubbleFX)
            {
                SetFXBubblePos(failBubbleFX);
            }
        }
    }

    /// <summary>
    /// Offsets start from the player position and are added in world space. Forward and right come
    /// from the effect's own rotation. In a "fighter" scene with an identity-rotated effect and the
    /// player at the origin, the result is (-0.3, 1.65, -0.1). Any other scene gives (-0.2, 1.40,
    /// 0).
    /// </summary>
    private void SetFXIdlePos(GameObject go)
    {
        if (go != null)
        {
            if (myself != null)
            {
                if (myself.entityGO)
                {
                    if (AssetBundleManager.Instance.curScene.ToLower().Contains("fighter") ||
                        AssetBundleManager.Instance.curScene.ToLower().Contains("fencing") ||
                        AssetBundleManager.Instance.curScene.ToLower().Contains("magic") ||
                        AssetBundleManager.Instance.curScene.ToLower().Contains("picture") ||
                        AssetBundleManager.Instance.curScene.ToLower().Contains("dance")
                        )
                    {
                        go.transform.position = myself.entityGO.transform.position;
                        go.transform.position += new Vector3(0, 1.65f, 0);
                        go.transform.position -= (go.transform.forward * 0.1f);
                        go.transform.position -= (go.transform.right * 0.3f);
                    }
                    else
                    {
                        go.transform.position = myself.entityGO.transform.position;
                        go.transform.position += new Vector3(0, 1.40f, 0);
                        go.transform.position -= (go.transform.right * 0.2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For fighter or fencing, an identity-rotated effect ends 1.75 + 0.7 = 2.45 above the player.
    /// Magic, picture and dance scenes use 1.75, and all others use 1.70.
    /// </summary>
    private void SetFXSuccessPos(GameObject go)
    {
        if ((go != null) && (myself != null))
        {
            if (myself.entityGO)
            {
                if (AssetBundleManager.Instance.curScene.ToLower().Contains("fighter") ||
                    AssetBundleManager.Instance.curScene.ToLower().Contains("fencing")
                    )
                {
                    go.transform.position = myself.entityGO.transform.position;
                    go.transform.position += new Vector3(0, 1.75f, 0);
                    go.transform.position += (go.transform.up * 0.7f);
                }
                else if (AssetBundleManager.Instance.curScene.ToLower().Contains("magic") ||
                    AssetBundleManager.Instance.curScene.ToLower().Contains("picture") ||
                    AssetBundleManager.Instance.curScene.ToLower().Contains("dance")
                    )
                {
                    go.transform.position = myself.entityGO.transform.position;
                    go.transform.position += new Vector3(0, 1.75f, 0);
                }
                else
                {
                    go.transform.position = myself.entityGO.transform.position;
                    go.transform.position += new Vector3(0, 1.70f, 0);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same scene list and offsets as SetFXIdlePos.
    /// </summary>
    private void SetFXBubblePos(GameObject go)
    {
        if (go != null)
        {
            if (myself != null)
            {
                if (myself.entityGO)
                {
                    if (AssetBundleManager.Instance.curScene.ToLower().Contains("fighter") ||
                        AssetBundleManager.Instance.curScene.ToLower().Contains("fencing") ||
                        AssetBundleManager.Instance.curScene.ToLower().Contains("magic") ||
                        AssetBundleManager.Instance.curScene.ToLower().Contains("picture") ||
                        AssetBundleManager.Instance.curScene.ToLower().Contains("dance")
                        )
                    {
                        go.transform.position = myself.entityGO.transform.position;
                        go.transform.position += new Vector3(0, 1.65f, 0);
                        go.transform.position -= (go.transform.forward * 0.1f);
                        go.transform.position -= (go.transform.right * 0.3f);
                    }
                    else
                    {
                        go.transform.position = myself.entityGO.transform.position;
                        go.transform.position += new Vector3(0, 1.40f, 0);
                        go.transform.position -= (go.transform.right * 0.2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fields are not nulled, but Unity's bool test is false for destroyed objects, so a repeat
    /// call skips them.
    /// </summary>
    private void DestroyAllFX()
    {
        if (idleFX)
        {
            GameObject.DestroyImmediate(idleFX);
        }
        if (successFX)
        {
            GameObject.DestroyImmediate(successFX);
        }
        if (failFX)
        {
            GameObject.DestroyImmediate(failFX);
        }
        if (successBubbleFX)
        {
            GameObject.DestroyImmediate(successBubbleFX);
        }
        if (failBubbleFX)
        {
            GameObject.DestroyImmediate(failBubbleFX);
        }
    }

    /// <summary>
    /// Turns back on every renderer in the cached arrays. The hand arrays are used here but are not
    /// assigned in this class.
    /// </summary>
    private void ReActiveObject()
    {
        if (smrChar != null)
        {
            foreach (SkinnedMeshRenderer item in smrChar)
            {
                if (item != null)
                {
                    if (item.renderer != null)
                    {
                        item.renderer.enabled = true;
                    }
                }
            }
        }

        if (smrNPC != null)
        {
            foreach (SkinnedMeshRenderer item in smrNPC)
            {
                if (item != null)
                {
                    if (item.renderer != null)
                    {
                        item.renderer.enabled = true;
                    }
                }
            }

            // Walked only inside the smrNPC check, so NPC mesh renderers stay off when the NPC had
            // no skinned mesh array.
            foreach (MeshRenderer item in mrNPCobj)
            {
                if (item != null)
                {
                    if (item.renderer != null)
                    {
                        item.renderer.enabled = true;
                    }
                }
            }
        }

        if (mrCharacter != null)
        {
            foreach (MeshRenderer item in mrCharacter)
            {
                if (item != null)
                {
                    if (item.renderer != null)
                    {
                        item.renderer.enabled = true;
                    }
                }
            }     
        }

        if (mrObjRHand != null)
        {
            foreach (MeshRenderer item in mrObjRHand)
            {
                if (item != null)
                {
                    if (item.renderer != null)
                    {
                        item.renderer.enabled = true;
                    }
                }
            }
        }

        if (mrObjLHand != null)
        {
            foreach (MeshRenderer item in mrObjLHand)
            {
                if (item != null)
                {
                    if (item.renderer != null)
                    {
                        item.renderer.enabled = true;
                    }
                }
            }
        }
    }
}
