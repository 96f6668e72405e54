/*
 * Effects event receiver attached to the preview character, running managed effects and traces
 * each LateUpdate. PlayManagedFx fires only one specific effect name and skips hit and missile
 * effect types; the other play methods do nothing. OnAnimationChanged discards running effects and
 * reactivates particle systems under any slots in hideFXSlots, and OnDestroy disposes the managed
 * effect core.
 */
using System.Collections.Generic;
using UnityEngine;

public class KFEvent_Script : MonoBehaviour
{
    public Entity OwnerEntity = null;
    public bool bFireFX = true;

    public TR_SysCoreManagedFX managedFxCore = new TR_SysCoreManagedFX();
    public TR_SysCoreTrace traceCore = new TR_SysCoreTrace();
    public List<Transform> hideFXSlots = new List<Transform>();

    //@@@ CharacterCustomizing
    public void PlaySound(string strSND) { }
    public void PlayFx(string strFX) { }

    //@@@ CharacterCustomizing
    public void PlayManagedFx(string strFX)
    {
        // The effect object is built first so its name and type can be checked; it is only fired
        // after both checks pass.
        TR_FXManaged fxObj = TR_SysCoreManagedFX.buildFXManagedclass(strFX);
        if (fxObj.fxName != "Skill/FX_Fireball_casthand")
            return;
        fxObj.CameraShakePram = 0;
        fxObj.OwnerEntity = OwnerEntity;

        if (fxObj as TR_HIT != null) return; //Skip. Interrupted by __UpdateDamage__()
        if (fxObj as TR_MISSILE != null) return; //Skip.
        managedFxCore.FireParticle(fxObj);
    }

    //@@@ CharacterCustomizing
    public void PlayTagetDmg(string strDMG) { }
    void PlayTrace(string strTRACE) { }

    //@@@ CharacterCustomizing
    public void PlayTargetSHADER(string strSHADER) { }

    //@@@ CharacterCustomizing
    public void PlayFXHideUnHide(string strFXSet) { }

    void OnDestroy()
    {
        Dispose();
    }

    /// <summary>
    /// Compares names case-insensitively; the last matching child wins, and the effect root is
    /// returned when no child matches.
    /// </summary>
    private static Transform FindTransform(TR_FX trFX)
    {
        GameObject fxChild = trFX.FxChild;
        if (fxChild == null) return null;
        Transform ret = fxChild.transform;
        Transform[] tforms = fxChild.GetComponentsInChildren<Transform>();
        foreach (Transform tform in tforms)
        {
            if (tform.name.ToLower() == trFX.SlotName.ToLower())
                ret = tform;
        }
        return ret;
    }

    void LateUpdate()
    {
        // Both cores advance with a fixed 1.0 factor every frame.
        managedFxCore.ManagedFXUpdate(1.0f);
        traceCore.TraceUpdate(1.0f);
    }

    public void OnAnimationChanged()
    {
        managedFxCore.DiscardFx();
        foreach (Transform t in this.hideFXSlots)
        {
            // The check skips entries whose objects have been destroyed.
            if (t)
                TR_SysCoreManagedFX.SetActiveRecursive<ParticleSystem>(t, true);
        }
        hideFXSlots.Clear();
    }

    public void Dispose()
    {
        managedFxCore.Dispose();
    }
}
