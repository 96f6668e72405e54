/*
 * Receives animation-event calls by method name on a character and turns their encoded string
 * arguments into effects. These are sounds, managed particle effects, weapon trails, damage
 * reactions on the current target, shader swaps, and showing or hiding effect slots. Each string
 * is parsed into a typed record by a TR_SysCore builder and handed to a subsystem. Managed effects
 * and trails are owned per instance in managedFxCore and traceCore, and LateUpdate advances them
 * together. Original materials are cached on the first shader swap so LoadDefaultShader can
 * restore them, and OnDestroy runs that restore after disposing effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Event_Script : MonoBehaviour
{
    /// <summary>
    /// Set after the first PlayTargetSHADER call, so only materials seen on that first call are
    /// cached in tmpMat, and later swaps keep those first shaders as the restore point.
    /// </summary>
    bool s_bSaveMat = false;
    public Entity OwnerEntity;
    public bool bFireFX = true;
    public TR_SysCoreManagedFX managedFxCore = new TR_SysCoreManagedFX();
    public TR_SysCoreTrace traceCore = new TR_SysCoreTrace();
	/// <summary>
	/// Slots hidden by PlayFXHideUnHide; unhiding a slot removes it early, and OnAnimationChanged
	/// re-enables the rest and empties the list.
	/// </summary>
	public List<Transform> hideFXSlots = new List<Transform>();
    /// <summary>
    /// Copies of the original materials keyed by material name; LoadDefaultShader matches current
    /// materials by that name to take the shader back.
    /// </summary>
    Dictionary<string, Material> tmpMat = new Dictionary<string, Material>();

    public void PlaySound(string strSND)
    {
        TR_SND snd = TR_SysCore.buildSNDclass(strSND);
        snd.ownerEntity = OwnerEntity;
        TR_SysCore.SndPlay(snd);
    }

    public void PlayFx(string strFX)
    {
    }
    public void PlayManagedFx(string strFX)
    {
        if (bFireFX)
        {
            TR_FXManaged fxmag = TR_SysCoreManagedFX.buildFXManagedclass(strFX);
			// Footstep effects are dropped while the procedure state is GameRoom or GameHouse.
			if(fxmag.trackName == "FOOTFXTrack")
			{
                if (Managers.Procedure.CurrentStateType == typeof(GameRoom) || Managers.Procedure.CurrentStateType == typeof(GameHouse))
                {
					return;
				}
			}
            fxmag.OwnerEntity = OwnerEntity;

            // A hit effect plays only when the target's nDAMAGE is non-zero, so a hit recorded
            // with damage 0 shows nothing.
            if (fxmag is TR_HIT )
            {
                if (OwnerEntity.m_OwnerFSM.TargetFSM.nDAMAGE == 0)
                {
                    return;
                }
            }
            // Effects placed at the target are re-owned by the target's entity, except missiles,
            // which keep OwnerEntity as owner.
            if (fxmag.UseTargetPos && !(fxmag is TR_MISSILE))
            {
                fxmag.OwnerEntity = OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity;
            }
            managedFxCore.FireParticle(fxmag);
        }
    }

    public void PlayTagetDmg(string strDMG)
    {
        if (OwnerEntity != null)
        {
            // With an asset bundle manager present, the target picks its damage or dodge reaction
            // itself; otherwise it is put straight into the monster or player damage state.
            if (AssetBundleManager.Instance)
            {
                OwnerEntity.m_OwnerFSM.TargetFSM.ReActionDamageOrDodge();
            }
            else
            {
                if (OwnerEntity.m_OwnerFSM.TargetFSM.IsMonster)
                {
                    OwnerEntity.m_OwnerFSM.TargetFSM.ChangeState(MonsterDamage.Instance);
                }
                else
                {
                    OwnerEntity.m_OwnerFSM.TargetFSM.ChangeState(PlayerDamage.Instance);
                }
            }
            
        }
    }

	private void PlayTrace(string strTRACE)
	{
		
		TR_TRACE trace = TR_SysCoreTrace.buildTRACEclass(strTRACE);
		trace.Owner = OwnerEntity.entityGO;
		
		traceCore.PlayTrace(trace);
	}

	public void PlayTargetSHADER(string strSHADER)
	{
		TR_SHADER shaderStruct = TR_SysCore.buildSHADERclass(strSHADER);		
		
		Shader tempShader = Resources.Load(shaderStruct.folder + "/" + shaderStruct.shaderName) as Shader;
		SkinnedMeshRenderer[] smrs =   this.OwnerEntity.entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer smr in smrs)
		{
			Material[] mats = smr.materials;
			foreach(Material mat in mats)
			{
                // Only the first call caches, so a material swapped twice still restores to its
                // shader from before the first swap.
                if (!s_bSaveMat)
                {
                    //保存原始MATERIAL->shader
                    Material copyMat = Instantiate(mat) as Material;
                    tmpMat[mat.name] = copyMat;
                }
				mat.shader = tempShader;
			}
		}
        s_bSaveMat = true;
		
	}
	
	public void PlayFXHideUnHide(string strFXSet)
	{    if(OwnerEntity != null)
		{
			if(OwnerEntity.entityGO != null)
			{
				TR_FXHideUnHide fxhStruct = TR_SysCore.buildFXHideUnHidelass(strFXSet);
				
				Transform ptransform = TR_SysCoreManagedFX.FindTransform(OwnerEntity.entityGO, fxhStruct.ParentSlot);	
				// Only a slot found under the owner is recorded and passed on; an unknown slot
				// name does nothing.
				if(ptransform)
				{
					if(fxhStruct.isHideFx)
					{
						hideFXSlots.Add(ptransform);
					}
					else
					{
						bool result4 = hideFXSlots.Remove(ptransform);
					}
					
					fxhStruct.parentSlotGO = ptransform;
					TR_SysCore.SetFxHideUnhide(fxhStruct);
				}
			}
		}
	}

	public void LoadDefaultShader()
	{
		if(OwnerEntity == null)	
		{
			return;
		}
				else{
			
			if(OwnerEntity.entityGO == null)
				return;

			SkinnedMeshRenderer[] smrs = OwnerEntity.entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach(SkinnedMeshRenderer smr in smrs)
			{
				Material[] mats = smr.materials;

				for (int i = 0; i < mats.Length; i++)
                {
                    // Each material is checked against every cached entry; a material whose name
                    // has no cached entry keeps its current shader.
                    foreach (KeyValuePair<string, Material> kvp in tmpMat)
                    {
                        if (mats[i].name == kvp.Key)
                        {
                            mats[i].shader = kvp.Value.shader;
                        }
                    }
				}
				
			}
		}
	}
	
    private void FxInit()
    {
    }
	
    private void FireParticle(TR_FX trFX)
    {
    }

	/// <summary>
	/// The restore runs last and needs OwnerEntity.entityGO; if that is already null, the restore
	/// is skipped.
	/// </summary>
	void OnDestroy()
	{
		Dispose();
		DestroyAllParticle();
		//推回默认的SHADER
		LoadDefaultShader();
	}

    private void DestroyParticle()
    {
    }

	public void DestroyAllParticle()
	{
	}

    /// <summary>
    /// Finds a child of the effect's FxChild whose name equals SlotName, ignoring case. The last
    /// match in hierarchy order wins. With no match it returns the FxChild's own transform, or null
    /// when FxChild is missing.
    /// </summary>
    private static Transform FindTransform(TR_FX trFX)
    {
        GameObject goOwner = trFX.FxChild;

        if (goOwner == null)
        {
            return null;
        }

		Transform slotTransform = goOwner.transform;
		Transform[] tempTNArr = goOwner.GetComponentsInChildren<Transform>();
		foreach(Transform item in tempTNArr)
		{
            if (item.name.ToLower() == trFX.SlotName.ToLower())
            {
				slotTransform = item;
			}
		}

		return slotTransform;
	}
	
	void LateUpdate()
	{
		// trace需放在后面
		managedFxCore.ManagedFXUpdate(1);	
		
		traceCore.TraceUpdate(1);
	}
	
	/// <summary>
	/// Called on a clip change: discards running managed effects and re-enables particles under
	/// each slot still hidden, skipping destroyed slots, so hidden states do not carry into the
	/// next animation.
	/// </summary>
	public void OnAnimationChanged()
	{
		
		managedFxCore.DiscardFx();
		
		foreach (Transform item in hideFXSlots)
		{				
			if(item)
			{
				TR_SysCoreManagedFX.SetActiveRecursive<ParticleSystem>(item, true);
			}
		}          
		hideFXSlots.Clear();
	}
	
    public void Dispose()
    {
		managedFxCore.Dispose();
    }
}
