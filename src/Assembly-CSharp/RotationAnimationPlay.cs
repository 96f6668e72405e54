/*
 * Plays a turn-left or turn-right animation sequence on a character, then blends back to idle and
 * removes itself. Init binds either the local player entity, which it switches into event mode, or
 * a preview GameObject used when bModelPreview is set. It reads animation table IDs 0x40 through
 * 69 into animationInfo and loads missing clips asynchronously. SetRotation starts a direction's
 * start clip (entry 0 or 3). ForceUpdate moves to the looping clip (1 or 4) when the start clip
 * ends, and to the return clip (2 or 5) after OnGUI sees the input released. AutoUpdate waits for
 * the return clip to finish, after which Update crossfades to idle and schedules destruction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RotationAnimationPlay : MonoBehaviour
{
    /// <summary>
    /// Built in table-ID order by InitAnimation. PlayAnimation, SetRotation and ForceUpdate address
    /// entries by position 0 to 5, so those positions line up only if every ID from 0x40 through 69
    /// is in the table.
    /// </summary>
    private List<RotAnimInfo> animationInfo = new List<RotAnimInfo>();
    /// <summary>
    /// Set by OnGUI on mouse-up or when no touches remain; cleared by every SetRotation call.
    /// </summary>
    private bool bMouseUp;
    /// <summary>
    /// Chooses which target PlayAnimation and Update use: the preview GameObject with its
    /// generator, or mTarget.
    /// </summary>
    public bool bModelPreview;
    private EntityPlayer mTarget;
    private GameObject mTargetObject;
    private PMO_CharacterGenerator gen;
    private LoadMorphBundle morph;
    /// <summary>
    /// Starts at eLoad, the enum's default value, during which SetRotation is ignored; the load
    /// checks move it to eForce.
    /// </summary>
    private eChangeState mState;
    /// <summary>
    /// Seconds left before OnGUI next polls the touch count; reset to 1 after each poll and by
    /// SetRotation.
    /// </summary>
    private float fClearTime = 1f;
    /// <summary>
    /// Time spent in the current clip; PlayAnimation resets it whenever a clip starts.
    /// </summary>
    private float mCurTime;
    private RotationState eCurrRotationState;
    private RotAnimInfo curRotInfo;
    private eAutoState autoState;
    private eForceState forceState;

    /// <summary>
    /// In the return phase, accumulates time until the current clip's length has passed, then sets
    /// eCompleteAll so Update blends to idle; the eStand state does nothing.
    /// </summary>
    private void AutoUpdate()
    {
        if (this.curRotInfo == null)
        {
            return;
        }
        switch (this.autoState)
        {
            case eAutoState.eReturn:
                this.mCurTime += Time.deltaTime;
                if (this.mCurTime >= this.curRotInfo.aClip.length)
                {
                    this.mCurTime = 0f;
                    this.mState = eChangeState.eCompleteAll;
                }
                break;
        }
    }

    /// <summary>
    /// Restores the controller state that Init(EntityPlayer) changed, then removes this component
    /// only, not the character's GameObject. Update invokes it by name after the idle crossfade.
    /// </summary>
    public void DestroyAnimationGO()
    {
        ((EntityMyself)this.mTarget).MySelfState = EntityMyself.ControllerState.none;
        UnityEngine.Object.Destroy(this);
    }

    /// <summary>
    /// Preview counterpart of DestroyAnimationGO; there is no entity state to restore.
    /// </summary>
    public void DestroyGO()
    {
        UnityEngine.Object.Destroy(this);
    }

    /// <summary>
    /// The left and right branches run the same steps on different entries: 0, 1, 2 for left and 3,
    /// 4, 5 for right.
    /// </summary>
    private void ForceUpdate()
    {
        if (this.curRotInfo == null)
        {
            return;
        }
        if (this.eCurrRotationState == RotationState.LEFT)
        {
            switch (this.forceState)
            {
                // The start clip plays once; when its length has elapsed, the looping clip takes
                // over.
                case eForceState.eStart:
                    this.mCurTime += Time.deltaTime;
                    if (this.mCurTime >= this.curRotInfo.aClip.length)
                    {
                        this.mCurTime = 0f;
                        this.forceState = eForceState.eStand;
                        this.PlayAnimation(this.animationInfo[1], true);
                    }
                    break;

                case eForceState.eStand:
                    // Once OnGUI reports release, the return clip starts and control passes to
                    // AutoUpdate through eAuto.
                    if (this.bMouseUp)
                    {
                        this.mCurTime += Time.deltaTime;
                        if (this.mCurTime <= this.curRotInfo.aClip.length)
                        {
                            this.mCurTime = 0f;
                            this.mState = eChangeState.eAuto;
                            this.autoState = eAutoState.eReturn;
                            this.PlayAnimation(this.animationInfo[2], true);
                        }
                    }
                    break;
            }
        }
        else
        {
            switch (this.forceState)
            {
                case eForceState.eStart:
                    this.mCurTime += Time.deltaTime;
                    if (this.mCurTime >= this.curRotInfo.aClip.length)
                    {
                        this.mCurTime = 0f;
                        this.forceState = eForceState.eStand;
                        this.PlayAnimation(this.animationInfo[4], true);
                    }
                    break;

                case eForceState.eStand:
                    if (this.bMouseUp)
                    {
                        this.mCurTime += Time.deltaTime;
                        if (this.mCurTime <= this.curRotInfo.aClip.length)
                        {
                            this.mCurTime = 0f;
                            this.mState = eChangeState.eAuto;
                            this.autoState = eAutoState.eReturn;
                            this.PlayAnimation(this.animationInfo[5], true);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Runtime mode: the target must be an EntityMyself, or the cast below throws. Its controller
    /// state stays in eventMode until DestroyAnimationGO runs.
    /// </summary>
    public void Init(EntityPlayer target)
    {
        this.mCurTime = 0f;
        this.mTarget = target;
        this.InitAnimation();
        ((EntityMyself)this.mTarget).MySelfState = EntityMyself.ControllerState.eventMode;
    }

    /// <summary>
    /// Load callback for runtime mode; pram carries the table ID that InitAnimation passed. IDs
    /// 0x41 and 0x44 loop and the others hold their last frame. Each clip is bone-scaled for the
    /// target's height, scale state and breast type, then added under its own name. The state moves
    /// to eForce only when the loader reports that all loads are complete.
    /// </summary>
    private void funcClipLoadCompleted(object res, object pram)
    {
        int num = (int)pram;
        AnimationClip key = res as AnimationClip;
        if (key != null)
        {
            if ((num == 0x41) || (num == 0x44))
            {
                key.wrapMode = WrapMode.Loop;
            }
            else
            {
                key.wrapMode = WrapMode.ClampForever;
            }
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(this.mTarget.nHeight, key, this.mTarget.eScaleState, this.mTarget.nBreastType);
            this.mTarget.gen.character.animation.AddClip(key, key.name);
            if (AssetBundleManager.ObjectLoader.IsLoadCompleted())
            {
                this.mState = eChangeState.eForce;
            }
        }
    }

    /// <summary>
    /// Preview counterpart: body values come from the shared OneTimeAnimationInfo instead of an
    /// entity, and wrap mode is left for PlayAnimation to set.
    /// </summary>
    private void funcClipLoadCompletedGO(object res, object pram)
    {
        OneTimeAnimationInfo info = pram as OneTimeAnimationInfo;
        AnimationClip key = res as AnimationClip;
        if ((key != null) && (info != null))
        {
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(info.height, key, info.scale, info.breast);
            gen.character.animation.AddClip(key, key.name);
            if (AssetBundleManager.ObjectLoader.IsLoadCompleted())
            {
                mState = eChangeState.eForce;
            }
        }
    }

    /// <summary>
    /// Does not set bModelPreview; Update and PlayAnimation choose between mTargetObject and
    /// mTarget by that flag alone.
    /// </summary>
    public void Init(GameObject target, int height, int weight, int breast)
    {
        this.mCurTime = 0f;
        this.mTargetObject = target;
        gen = this.mTargetObject.GetComponent<PMO_CharacterGenerator>();
        this.InitAnimation(height, weight, breast);
    }

    /// <summary>
    /// Adds an entry for every table ID from 0x40 through 69 that exists, whether its clip is
    /// already on the character or still loading. The eForce check after the loop covers the case
    /// where nothing needed loading and no callback would ever change the state.
    /// </summary>
    private void InitAnimation()
    {
        for (int num = 0x40; num < 70; num++)
        {
            GameTableStruct.ANIMATION_TABLE animation_table = null;
            if (Managers.table.m_tbl_Animation.TryGetValue(num, out animation_table))
            {
                RotAnimInfo item = new RotAnimInfo(animation_table.szName);
                AnimationClip clip = this.mTarget.gen.character.animation.GetClip(animation_table.szName);
                if (clip == null)
                {
                    AssetBundleManager.ObjectLoader.LoadObject(animation_table.szName, new LoadCompleted(this.funcClipLoadCompleted), num);
                }
                this.animationInfo.Add(item);
            }
        }
        if (AssetBundleManager.ObjectLoader.IsLoadCompleted())
        {
            this.mState = eChangeState.eForce;
        }
    }

    private void InitAnimation(int height, int weight, int breast)
    {
        // One info object is shared by every load request made in this call.
        OneTimeAnimationInfo element = new OneTimeAnimationInfo();
        if (element != null)
        {
            element.height = height;
            element.weight = weight;
            element.breast = breast;
            element.scale = EntityPlayer.GetEntityScaleState(height, weight);
        }
        for (int num = 0x40; num < 70; num++)
        {
            GameTableStruct.ANIMATION_TABLE animation_table = null;
            if (Managers.table.m_tbl_Animation.TryGetValue(num, out animation_table))
            {
                RotAnimInfo item = new RotAnimInfo(animation_table.szName);
                AnimationClip clip = gen.character.animation.GetClip(animation_table.szName);
                if (clip == null)
                {
                    AssetBundleManager.ObjectLoader.LoadObject(animation_table.szName, new LoadCompleted(this.funcClipLoadCompletedGO), element);
                }
                this.animationInfo.Add(item);
            }
        }
        if (AssetBundleManager.ObjectLoader.IsLoadCompleted())
        {
            this.mState = eChangeState.eForce;
        }
    }

    /// <summary>
    /// Release is detected in two ways: a mouse-up event, or finding no active touches when the
    /// one-second countdown runs out. The countdown subtracts Time.fixedDeltaTime on each OnGUI
    /// call, and OnGUI can run more than once per frame, so the interval is approximate.
    /// </summary>
    private void OnGUI()
    {
        if (Event.current.type == UnityEngine.EventType.MouseUp)
        {
            this.bMouseUp = true;
        }
        if (!this.bMouseUp)
        {
            if (this.fClearTime <= 0f)
            {
                if (Input.touchCount == 0)
                {
                    this.bMouseUp = true;
                }
                this.fClearTime = 1f;
            }
            else
            {
                this.fClearTime -= Time.fixedDeltaTime;
            }
        }
    }

    /// <summary>
    /// Resolves the named clip from the chosen target's Animation and stores it in curRotInfo so
    /// the update methods can time it. Wrap mode is set by position: entries 0, 2, 3 and 5 clamp on
    /// their last frame, and 1 and 4 loop. The clip is then crossfaded over 0.1 s or played
    /// directly. If the target, generator or character is missing, only mCurTime is reset.
    /// </summary>
    private void PlayAnimation(RotAnimInfo info, bool bBlend)
    {
        this.mCurTime = 0f;
        if (this.bModelPreview)
        {
            if ((this.mTargetObject != null) && (this.gen != null))
            {
                if (this.gen.character != null)
                {
                    curRotInfo = info;
                    if ((info == animationInfo[2]) || (info == animationInfo[5]) || (info == animationInfo[0]) || (info == animationInfo[3]))
                    {
                        AnimationClip clip = this.gen.character.animation.GetClip(info.szName);
                        clip.wrapMode = WrapMode.ClampForever;
                        this.curRotInfo.aClip = clip;
                    }
                    else
                    {
                        AnimationClip clip2 = this.gen.character.animation.GetClip(info.szName);
                        clip2.wrapMode = WrapMode.Loop;
                        this.curRotInfo.aClip = clip2;
                    }
                    if (bBlend)
                    {
                        this.gen.character.animation.CrossFade(info.szName, 0.1f);
                    }
                    else
                    {
                        this.gen.character.animation.Play(info.szName);
                    }
                }
            }
        }
        else if (this.mTarget != null)
        {
            if ((this.mTarget.gen != null) && (this.mTarget.gen.character != null))
            {
                this.curRotInfo = info;
                if (info == this.animationInfo[2] || info == this.animationInfo[5] || info == this.animationInfo[0] || info == this.animationInfo[3])
                {
                    AnimationClip clip3 = this.mTarget.gen.character.animation.GetClip(info.szName);
                    clip3.wrapMode = WrapMode.ClampForever;
                    this.curRotInfo.aClip = clip3;
                }
                else
                {
                    AnimationClip clip4 = this.mTarget.gen.character.animation.GetClip(info.szName);
                    clip4.wrapMode = WrapMode.Loop;
                    this.curRotInfo.aClip = clip4;
                }
                if (bBlend)
                {
                    this.mTarget.gen.character.animation.CrossFade(info.szName, 0.1f);
                }
                else
                {
                    this.mTarget.gen.character.animation.Play(info.szName);
                }
            }
        }
    }

    /// <summary>
    /// Ignored while loading. Input in the same direction during its start or loop clip does not
    /// restart the sequence, but each call clears the release flag and timer, so held input keeps
    /// the loop going. A change of direction, or input during a return clip, restarts from that
    /// direction's start clip.
    /// </summary>
    public void SetRotation(RotationState dir)
    {
        if (this.mState != eChangeState.eLoad)
        {
            this.mState = eChangeState.eForce;
            if (dir == RotationState.LEFT)
            {
                if (this.curRotInfo != this.animationInfo[0])
                {
                    if (this.curRotInfo != this.animationInfo[1])
                    {
                        this.mCurTime = 0f;
                        this.PlayAnimation(this.animationInfo[0], true);
                        this.forceState = eForceState.eStart;
                    }
                }
            }
            else if (this.curRotInfo != this.animationInfo[3])
            {
                if (this.curRotInfo != this.animationInfo[4])
                {
                    this.mCurTime = 0f;
                    this.PlayAnimation(this.animationInfo[3], true);
                    this.forceState = eForceState.eStart;
                }
            }
            this.bMouseUp = false;
            this.fClearTime = 1f;
            this.eCurrRotationState = dir;
        }
    }

    /// <summary>
    /// Dispatches on mState each frame and does nothing until the bound target exists.
    /// </summary>
    private void Update()
    {
        if (this.bModelPreview)
        {
            if (this.mTargetObject == null)
            {
                return;
            }
        }
        else if (this.mTarget == null)
        {
            return;
        }
        switch (this.mState)
        {
            case eChangeState.eAuto:
                this.AutoUpdate();
                break;

            case eChangeState.eForce:
                this.ForceUpdate();
                break;

            // Switching to eDel first makes the crossfade and the delayed destroy happen once. The
            // 0.4 s delay lets the 0.35 s crossfade finish before the component is removed.
            case eChangeState.eCompleteAll:
                if (this.bModelPreview)
                {
                    this.mState = eChangeState.eDel;
                    this.gen.character.animation.CrossFade(CharacterCommon.szPlayerIdleAnimation, 0.35f);
                    base.Invoke("DestroyGO", 0.4f);
                    break;
                }
                this.mState = eChangeState.eDel;
                // Falls back to the common player idle animation when the entity's own idle clip
                // is not loaded on its Animation.
                string idleAnimation = this.mTarget.GetIdleAnimation();
                AnimationClip clip = this.mTarget.gen.character.animation.GetClip(idleAnimation);
                if (clip == null)
                {
                    idleAnimation = CharacterCommon.szPlayerIdleAnimation;
                }
                this.mTarget.gen.character.animation.CrossFade(idleAnimation, 0.35f);
                base.Invoke("DestroyAnimationGO", 0.4f);
                break;
        }
    }

    private Animation ANIMATION
    {
        get
        {
            return this.mTarget.gen.character.animation;
        }
    }

    public enum eAutoState
    {
        eStand,
        eReturn
    }

    /// <summary>
    /// eLoad must stay first, because it is the default value mState starts with.
    /// </summary>
    public enum eChangeState
    {
        eLoad,
        eForce,
        eAuto,
        eCompleteAll,
        eDel
    }

    public enum eForceState
    {
        eStart,
        eStand
    }
}
