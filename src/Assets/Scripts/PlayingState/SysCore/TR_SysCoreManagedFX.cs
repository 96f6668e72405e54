/*
 * Creates, places, animates and removes particle effects for entities. buildFXManagedclass turns a
 * '+'-separated property string into an effect descriptor. FireParticle loads the descriptor's
 * prefab through the asset-bundle loader or Resources, and funcFXLoadCompleted instantiates it via
 * GetFXInstance, positions it and adds it to managedFX. ManagedFXUpdate runs per frame: it expires
 * timed effects, keeps parented ones on their bone and flies missiles, which spawn a hit effect on
 * arrival. Removal is deferred: DestoryFX queues records in FXFreeList and the update purges them
 * after its loop, while camera shake state is static and shared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class TR_SysCoreManagedFX
{
    /// <summary>
    /// Runtime record of one spawned effect, kept in managedFX until DestoryFX queues it and the
    /// next purge removes it.
    /// </summary>
    public class FX_Normal
    {
        public FX_TYPE					type;
        public GameObject				fxObj;
        public GameObject				owner;
        /// <summary>
        /// Distance the effect is moved along the line toward Camera.main after placement; positive
        /// values pull it toward the camera.
        /// </summary>
        public float					camDist;
        public Vector3					offset;
        /// <summary>
        /// Lifetime in seconds compared with _time; a descriptor PlayTime of -1 is replaced on load
        /// by the particle system's duration.
        /// </summary>
        public float					playTime;
        /// <summary>
        /// Elapsed lifetime, advanced each update by Time.deltaTime times the update's speed
        /// argument.
        /// </summary>
        public float					_time;
        public bool						bFollowScale;
        /// <summary>
        /// Euler angles in degrees, reapplied on top of the parent's rotation every update for
        /// parented effects.
        /// </summary>
        public Vector3					Rotation;
        /// <summary>
        /// Bone the effect follows each frame; null for free-placed effects and for missiles.
        /// </summary>
        public Transform				parentTransform;
        /// <summary>
        /// When true, DiscardFx destroys this effect.
        /// </summary>
        public bool						bDiscard;
        public bool						bUseTargetPos;
    }

    /// <summary>
    /// Effect that flies toward a target entity and, on arrival, spawns a hit effect from
    /// hit_folder and hit_fxName.
    /// </summary>
    public class FX_Missile : FX_Normal
    {
        public Entity					targetEntity;
        public Vector3					targetOffset;
        /// <summary>
        /// World point the missile steers at; computed once at spawn and moved afterwards only when
        /// the target takes no damage.
        /// </summary>
        public Vector3					targetPos;
        public float					speed;
        public string					hit_folder;
        public string					hit_fxName;
        /// <summary>
        /// Set when the arrival test first passes, so at most one hit effect is spawned per
        /// missile.
        /// </summary>
        public bool						hit_fx_fired;
        /// <summary>
        /// Extra distance past targetPos along the travel direction, used both for steering and for
        /// the arrival test.
        /// </summary>
        public float					hit_dist;
        public float					rotate_speed;
        /// <summary>
        /// Shake index handed on to the spawned hit effect.
        /// </summary>
        public int						camera_shake_pram;
    }

    public enum FX_TYPE
    {
        Normal,
        Missile,
        LifeTime
    }

    /// <summary>
    /// Live effects. Entries leave only at the end of ManagedFXUpdate, through FXFreeList, so index
    /// loops over this list never see items shift.
    /// </summary>
    private List<FX_Normal>				managedFX = new List<FX_Normal>();
	private List<FX_Normal>				FXFreeList = new List<FX_Normal>();

    /// <summary>
    /// Particle sizes cached by FXScaleUpdate(fx, false), keyed by particle system name plus
    /// particle index; one cache shared by every effect of this manager.
    /// </summary>
    public Dictionary<string,float>		fxScaleList = new Dictionary<string,float>();
    /// <summary>
    /// Frame delta captured at the start of ManagedFXUpdate and used for missile movement and
    /// lifetime timers.
    /// </summary>
    public float						timeDelta;

    /// <summary>
    /// Camera position saved when a shake starts and restored when intensity reaches zero; static,
    /// so all managers share a single shake.
    /// </summary>
    public static Vector3				originPosition;
    public static float					shake_decay;
    public static float					shake_intensity;

    /// <summary>
    /// Both tables are indexed by CameraShakePram; index 0 holds zero intensity and so produces no
    /// shake, and an index above 3 throws.
    /// </summary>
    private static float[]				CameraShakePramArrIntesity	 = { 0, 0.02f,	0.027f,	0.032f };
    private static float[]				CameraShakePramArrDecay      = { 0, 0.001f,	0.000925f,	0.000888f};	

    /// <summary>
    /// The first token selects the descriptor type and must start with one of the four prefixes
    /// below, otherwise newFX stays null and the first recognised key throws. Each later token is a
    /// key prefix followed by its value, e.g. "mafx+ffData/FX+fnSpark+pt1.5" gives a TR_FXManaged
    /// with folder "Data/FX", fxName "Spark" and PlayTime 1.5. The type token itself matches no key
    /// and is skipped by the loop.
    /// </summary>
    public static TR_FXManaged buildFXManagedclass(string str) 
    {
    	TR_FXManaged newFX = null;
    	
    	if(str.StartsWith("mafx"))
    	{
    		newFX = ScriptableObject.CreateInstance<TR_FXManaged>();
    	}
    	else if(str.StartsWith("mamissilefx"))
    	{
    		newFX = ScriptableObject.CreateInstance<TR_MISSILE>();	
    	}
    	else if(str.StartsWith("mahit"))
    	{
    		newFX = ScriptableObject.CreateInstance<TR_HIT>();
    	}
    	else if(str.StartsWith("fofx"))
    	{
    		newFX = ScriptableObject.CreateInstance<TR_FOOTFX>();
    	}
    	
    	// Keys are tested in order and the first matching prefix wins; no key is the start of
    	// another, so the order does not change which branch a token takes.
    	string[] strArr = str.Split('+');
    	      
		// Keys cp, mut, mos, ms, mhf, mhn, mhd, rs, hf and hn cast to a subtype and throw
		// InvalidCastException when the descriptor is of another type.
		for (int i=0; i<strArr.Length; ++i)
		{
			if (strArr[i].StartsWith("ff")) // folder
			{
                newFX.folder = strArr[i].Substring(2);
			}
			else if (strArr[i].StartsWith("fn")) // fx name
			{
				newFX.fxName = strArr[i].Substring(2);
			}
			else if (strArr[i].StartsWith("fp")) // parent
			{
				newFX.Parent = strArr[i].Substring(2);
			}
			else if (strArr[i].StartsWith("pt")) // play time
			{
				// Decimal values parse with the invariant culture, so "1.5" reads the same under
				// any system locale.
				newFX.PlayTime = float.Parse(strArr[i].Substring(2), CultureInfo.InvariantCulture);
			}
			else if (strArr[i].StartsWith("cd")) // cam dist
			{
                newFX.CamDist = float.Parse(strArr[i].Substring(2), CultureInfo.InvariantCulture);
			}
			else if (strArr[i].StartsWith("ul")) // use local
			{
                // Flags are true only for the exact text "True"; "true" or "1" give false.
                newFX.UseLocal = (strArr[i].Substring(2)== "True");
			}
			else if (strArr[i].StartsWith("os")) // offset
			{
                newFX.Offset = TR_SysCore.strTovec3(strArr[i].Substring(2));
			}
			else if (strArr[i].StartsWith("ro")) // rotation
			{
                newFX.Rotation = TR_SysCore.strTovec3(strArr[i].Substring(2));
			}
            else if (strArr[i].StartsWith("sf")) 
            {
            	newFX.startFrame = Convert.ToInt32(strArr[i].Substring(2));
            }
            else if (strArr[i].StartsWith("nf")) 
            {
            	newFX.numTrack = Convert.ToInt32(strArr[i].Substring(2));
            }
            else if (strArr[i].StartsWith("fc")) // file counter
            {
            	newFX.numFrames = Convert.ToInt32(strArr[i].Substring(2));
            }
            else if (strArr[i].StartsWith("tn")) // track name
            {
            	newFX.trackName = strArr[i].Substring(2);
            }
            else if (strArr[i].StartsWith("fs")) // follow scale
            {
            	newFX.bFollowScale = (strArr[i].Substring(2)== "True");
            }
            else if (strArr[i].StartsWith("uw")) // use world position
            {
                newFX.UseWorldPosition = (strArr[i].Substring(2) == "True");
            }
            else if (strArr[i].StartsWith("ut")) // use target position
            {
            	newFX.UseTargetPos = (strArr[i].Substring(2) == "True");
            }
            else if (strArr[i].StartsWith("uo")) // use target origin position
            {
            	newFX.UseTargetOriPos = (strArr[i].Substring(2) == "True");
            }
            else if (strArr[i].StartsWith("df")) 
            {
            	newFX.DiscardFx = (strArr[i].Substring(2) == "True");
            }
            else if (strArr[i].StartsWith("cs")) 
            {
            	// Index into the camera shake tables; 1 to 3 shake, 0 does nothing.
            	newFX.CameraShakePram = int.Parse(strArr[i].Substring(2));
            }
            else if (strArr[i].StartsWith("cp")) // cell prop( only FOOT_FX )
            {
            	((TR_FOOTFX)newFX).CellProp = int.Parse(strArr[i].Substring(2));
            }
            else if (strArr[i].StartsWith("sc")) // fx scale
            {
                // Later multiplies particle start speed, size and gravity; 0 and 1 both leave them
                // unchanged.
                newFX.fFxScale = float.Parse(strArr[i].Substring(2), CultureInfo.InvariantCulture);
            }
            else if (strArr[i].StartsWith("mut")) // missile use target local
            {
            	((TR_MISSILE)newFX).UseTargetLocal = (strArr[i].Substring(3) == "True");
            }
            else if(strArr[i].StartsWith("mos")) // missile target offset
            {
            	((TR_MISSILE)newFX).TargetOffset = TR_SysCore.strTovec3(strArr[i].Substring(3));
            }
            else if(strArr[i].StartsWith("ms")) // missile speed
            {
            	((TR_MISSILE)newFX).Speed = float.Parse(strArr[i].Substring(2), CultureInfo.InvariantCulture);
            }
            else if(strArr[i].StartsWith("mhf")) // missile hit fx folder
            {
            	((TR_MISSILE)newFX).Hit_folder = strArr[i].Substring(3);
            }
            else if(strArr[i].StartsWith("mhn")) // missile hit fx name
            {
            	((TR_MISSILE)newFX).Hit_fxName = strArr[i].Substring(3);
            }
            else if(strArr[i].StartsWith("mhd")) // missile hit fx distance
            {
            	((TR_MISSILE)newFX).FireHitDist = float.Parse(strArr[i].Substring(3), CultureInfo.InvariantCulture);
            }
            else if(strArr[i].StartsWith("rs")) // rotation speed
            {
            	((TR_MISSILE)newFX).RotateSpeed = float.Parse(strArr[i].Substring(2), CultureInfo.InvariantCulture);
            }
            else if(strArr[i].StartsWith("hf")) // hit cri folder
            {
            	((TR_HIT)newFX).CriticalFolder = strArr[i].Substring(2);
            }
            else if(strArr[i].StartsWith("hn")) // missile cri name
            {
            	((TR_HIT)newFX).CriticalFxName = strArr[i].Substring(2);
            }
		} // for prop;
		
		return newFX;
    }

    /// <summary>
    /// Returns the first transform called name among obj and all its descendants, inactive ones
    /// included, in GetComponentsInChildren order; null when obj is null or nothing matches. Names
    /// must match exactly, case included.
    /// </summary>
    public static Transform FindTransform(GameObject obj, string name)
    {
    	if (obj != null)
    	{
	        Transform[] xforms = obj.GetComponentsInChildren<Transform>(true);
	        foreach (Transform xform in xforms)
	        {
	            if (xform.name == name)
	            {
	                return xform;
	            }
	        }
        }
        return null;
    }

    /// <summary>
    /// Sets the active flag on the GameObject of every T under root, inactive ones included, so a
    /// disabled child holding T can be switched back on.
    /// </summary>
    public static void SetActiveRecursive<T>(Transform root, bool bActive) where T : Component
    {
        foreach (T comp in root.GetComponentsInChildren<T>(true))
        {
            comp.gameObject.SetActive(bActive);
        }
    }

    /// <summary>
    /// Builds the runtime record for a loaded prefab res. Missiles get flight and hit data and a
    /// precomputed target point; other effects, footsteps included, get an instance, the
    /// descriptor's rotation and an immediate camera shake. Owner, lifetime and position are filled
    /// in afterwards by funcFXLoadCompleted.
    /// </summary>
    public FX_Normal GetFXInstance(TR_FXManaged _fx, UnityEngine.Object res)
    {
		if (_fx is TR_MISSILE)
		{
			FX_Missile normalFX = new FX_Missile();
			normalFX.type = FX_TYPE.Missile;
			
			normalFX.hit_folder = ((TR_MISSILE)_fx).Hit_folder;
			normalFX.hit_fxName = ((TR_MISSILE)_fx).Hit_fxName;
			normalFX.hit_fx_fired = false;
			
			normalFX.hit_dist = ((TR_MISSILE)_fx).FireHitDist;
			normalFX.fxObj = UnityEngine.Object.Instantiate(res) as GameObject;
			normalFX.camDist = _fx.CamDist;
			normalFX.speed = ((TR_MISSILE)_fx).Speed;
			normalFX.rotate_speed = ((TR_MISSILE)_fx).RotateSpeed;

			// TargetFSM is tested with Unity's object truth check; when it is absent, targetEntity
			// stays null and the missile is destroyed on its first update.
			if (_fx.OwnerEntity.m_OwnerFSM.TargetFSM)
			{
				normalFX.targetEntity = _fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity;
			}
			normalFX.targetOffset = ((TR_MISSILE)_fx).TargetOffset;
			// With UseTargetPos the target chain is read without a check, so a target must exist;
			// the point is then the target's position plus targetOffset only.
			if (_fx.UseTargetPos)
			{
				normalFX.targetPos = _fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity.entityGO.transform.position + normalFX.targetOffset;
			}
			else if (_fx.OwnerEntity.m_OwnerFSM.TargetFSM != null)
			{
				if (_fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity != null)
				{
					// Players pass a negated radius to GetMissileDamageOffset, monsters the
					// positive radius.
					if (_fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity is EntityPlayer)
					{
						normalFX.targetPos = _fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity.entityGO.transform.position + 
							MonsterData.GetMissileDamageOffset(-_fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity.m_fRadius) + normalFX.targetOffset;
					}
					else
					{
						normalFX.targetPos = _fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity.entityGO.transform.position + 
							MonsterData.GetMissileDamageOffset(_fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity.m_fRadius) + normalFX.targetOffset;
					}
				}
			}

			// Missiles do not shake the camera at spawn; the index travels on to the hit effect
			// instead.
			normalFX.camera_shake_pram = _fx.CameraShakePram;
			normalFX.bDiscard = _fx.DiscardFx;
			
			// Float overload: multiplies particle start values unless the factor is 0 or 1.
			FXScaleUpdate(normalFX, _fx.fFxScale);
		   	normalFX.bUseTargetPos = _fx.UseTargetPos;
			return normalFX;
		}
		else
		{
			FX_Normal normalFX = new FX_Normal();
			normalFX.type = FX_TYPE.Normal;	        	

			normalFX.camDist = _fx.CamDist;

			if (_fx is TR_FOOTFX)
			{
				string file;
				// With asset bundles the footstep effect depends on the cell under the owner's x/z
				// position; otherwise the CellProp parsed from the string is used.
				if (AssetBundleManager.Instance)
				{
					CellDataHelper.CellProperty cellProp = CellDataHelper.GetCellProperty(_fx.OwnerEntity.m_vPos.x, _fx.OwnerEntity.m_vPos.z);
		        			        	
		        	int nCellProp = CellDataHelper.ConvertCellProperty(cellProp);
		        	
		        	file = MonsterData.GetFootStepFXNameByProperty(nCellProp);
				}
				else
				{
					file = MonsterData.GetFootStepFXNameByProperty(((TR_FOOTFX)_fx).CellProp);
				}

		        if (file != null)
		        {
                    // The text "null" from the footstep table means no effect for that cell and
                    // leaves fxObj null.
                    if (file != "null")
					{
                        if (res)
						    normalFX.fxObj = UnityEngine.Object.Instantiate(res) as GameObject;
					}
		        }
			}
			else
			{
				if(res)
					normalFX.fxObj = UnityEngine.Object.Instantiate(res) as GameObject;
			}
			
            if (normalFX.fxObj)
            {
                // Angles are degrees converted to radians and applied about local X, then Y, then
                // Z; changing that order changes the final orientation.
                normalFX.fxObj.transform.RotateAroundLocal(Vector3.right, Mathf.Deg2Rad * _fx.Rotation.x);
	            normalFX.fxObj.transform.RotateAroundLocal(Vector3.up, Mathf.Deg2Rad * _fx.Rotation.y);
	            normalFX.fxObj.transform.RotateAroundLocal(Vector3.forward, Mathf.Deg2Rad * _fx.Rotation.z);
            }
            
            // Non-missile effects shake the camera as soon as the instance is built.
            if (_fx.CameraShakePram != 0)
            {
            	CameraShake(_fx.CameraShakePram);
            }
            
			normalFX.bDiscard = _fx.DiscardFx;
			
			FXScaleUpdate(normalFX, _fx.fFxScale);
		   	normalFX.bUseTargetPos = _fx.UseTargetPos;
			return normalFX;
		}
    }

    /// <summary>
    /// Resolves the asset for a descriptor and hands it, with the descriptor as callback parameter,
    /// to funcFXLoadCompleted. With asset bundles only the last path segment is requested, e.g.
    /// fxName "Hit/Spark" loads "Spark"; without them Resources loads folder/fxName synchronously,
    /// so the effect exists before this returns.
    /// </summary>
    public void FireParticle(TR_FXManaged trFX)
	{
		if(trFX is TR_FOOTFX)
		{
			string file;
			if (AssetBundleManager.Instance)
			{
				CellDataHelper.CellProperty cellProp = CellDataHelper.GetCellProperty(trFX.OwnerEntity.m_vPos.x, trFX.OwnerEntity.m_vPos.z);
		        			        	
	        	int nCellProp = CellDataHelper.ConvertCellProperty(cellProp);
		        			        	
		        file = MonsterData.GetFootStepFXNameByProperty(nCellProp);
			}
			else
			{
				file = MonsterData.GetFootStepFXNameByProperty(((TR_FOOTFX)trFX).CellProp);
			}

			// file must be non-null here for Split; without asset bundles the footstep prefab is
			// loaded from under Data/FX.
			string[] str = file.Split('/');          
        	if (AssetBundleManager.Instance)
			{
                AssetBundleManager.ObjectLoader.LoadObject(str[str.Length - 1], new LoadCompleted(funcFXLoadCompleted), trFX);
			}
			else
			{
                funcFXLoadCompleted(Resources.Load("Data/FX/" + file), trFX);
			}
		}
		else
		{
			string[] str = trFX.fxName.Split('/');          
        	if (AssetBundleManager.Instance)
			{
                AssetBundleManager.ObjectLoader.LoadObject(str[str.Length - 1], new LoadCompleted(funcFXLoadCompleted), trFX);
			}
			else
			{
				funcFXLoadCompleted(Resources.Load(trFX.folder +"/"+ trFX.fxName), trFX);
			}
		}
    }

    /// <summary>
    /// Loader callback: drops the request when the descriptor, asset, owner or owner's GameObject
    /// is missing, otherwise builds the instance, sets lifetime and owner, places it and registers
    /// it in managedFX.
    /// </summary>
    private void funcFXLoadCompleted(System.Object res, System.Object param)
    {
       	TR_FXManaged _trFX = param as TR_FXManaged;

        if (_trFX == null)
        	return;

        if (res == null)
        	return;
       	
       	if (_trFX.OwnerEntity == null)
        	return;

        if (_trFX.OwnerEntity.entityGO == null)
        	return;
		
        FX_Normal normalFX = GetFXInstance(_trFX, (UnityEngine.Object)res);
        // -1 reads the duration from the particle system on the prefab's root renderer, so such
        // prefabs need one there.
        if (_trFX.PlayTime == -1)// follow particle duration!
            normalFX.playTime = normalFX.fxObj.renderer.particleSystem.duration;
        else
            normalFX.playTime = _trFX.PlayTime;

        // owner must be set before FXScaleUpdate(normalFX, false) below, which walks the owner's
        // transforms.
        normalFX.owner = _trFX.OwnerEntity.entityGO;
       	
        // Records without an object, such as a footstep on a "null" cell, are never added to
        // managedFX.
        if (normalFX.fxObj) 
        {
            normalFX.offset = _trFX.Offset;

            bool bAttached = false;
        	// Any non-empty Parent skips the free placement below, whether or not the bone is
        	// found.
        	if (_trFX.Parent != null)
        	{
        		if (_trFX.Parent != string.Empty)
        		{
                	// Missiles start at the bone but are not attached to it, so they can fly
                	// freely.
                	if (_trFX is TR_MISSILE)
                    {
                        Transform trans = FindTransform(_trFX.OwnerEntity.entityGO, _trFX.Parent);
                        if (_trFX.UseLocal)
                        {
                            // Converting a Vector3 to Vector4 sets w to 0, so both matrices apply
                            // only rotation and scale: the result is trans.position plus Offset
                            // turned into the bone's frame. E.g. a unit-scaled bone yawed 90
                            // degrees with Offset (0,0,1) gives the bone position plus (1,0,0).
                            Vector3 pos = trans.worldToLocalMatrix * trans.position;
                            pos += _trFX.Offset;
                            normalFX.fxObj.transform.position = trans.localToWorldMatrix * pos;
                        }
                        else
                        {
                            normalFX.fxObj.transform.position = trans.position + _trFX.Offset; 
                        }
                    }
                    else
                    {
						// Other effects keep the bone so ManagedFXUpdate can re-place them every
						// frame.
						normalFX.parentTransform = FindTransform(_trFX.OwnerEntity.entityGO, _trFX.Parent);
						
				        if (normalFX.parentTransform)
				        {
	                   		normalFX.fxObj.transform.rotation = normalFX.parentTransform.rotation;
	                   	
				            // Euler angles are zeroed here, so these rotations start from world
				            // axes; the later block reapplies them on top of the parent's
				            // rotation.
				            normalFX.fxObj.transform.eulerAngles = Vector3.zero;
				            normalFX.fxObj.transform.RotateAroundLocal(normalFX.fxObj.transform.right, Mathf.Deg2Rad * _trFX.Rotation.x);
				            normalFX.fxObj.transform.RotateAroundLocal(normalFX.fxObj.transform.up, Mathf.Deg2Rad * _trFX.Rotation.y);
				            normalFX.fxObj.transform.RotateAroundLocal(normalFX.fxObj.transform.forward, Mathf.Deg2Rad * _trFX.Rotation.z);
				            // Stored so every later placement repeats the same rotation.
				            normalFX.Rotation = _trFX.Rotation;


				            normalFX.fxObj.transform.position = normalFX.parentTransform.position;
				            normalFX.fxObj.transform.localPosition = normalFX.parentTransform.localPosition + _trFX.Offset;
				        }
		        	}
		        	
		        	// Follow-scale effects cache particle sizes scaled by the owner's matching
		        	// root bone, and each update writes those sizes back.
		        	if (_trFX.bFollowScale)
		        	{
			        	normalFX.bFollowScale = _trFX.bFollowScale;
		        		FXScaleUpdate(normalFX, false);
		        	}
		            bAttached = true;
		        }
	        }

	        if (!bAttached)
	        {
				// UseWorldPosition treats Offset as an absolute world point.
				if (_trFX.UseWorldPosition)
				{
					_trFX.Pos = _trFX.Offset;
				}
				else
				{
					Vector3 tempOffset = Vector3.zero;
					if (_trFX.OwnerEntity != null)
					{
						// Targeted effects add a radius-based damage offset unless UseTargetOriPos
						// asks for the plain target origin; players again pass a negated radius.
						if (_trFX.UseTargetPos && !_trFX.UseTargetOriPos)
						{
							if (_trFX.OwnerEntity is EntityPlayer)
							{
								tempOffset = _trFX.Offset + MonsterData.GetDamageOffset(-_trFX.OwnerEntity.m_fRadius);
							}
							else
							{
								tempOffset = _trFX.Offset + MonsterData.GetDamageOffset(_trFX.OwnerEntity.m_fRadius);
							}
						}
						else
						{
							tempOffset = _trFX.Offset;
						}
						
						// Same w = 0 matrix round trip as for missiles: owner position plus the
						// offset rotated and scaled into the owner's frame. Targeted effects add
						// the offset in world axes instead.
						if (_trFX.UseLocal && !_trFX.UseTargetPos)
						{
							Vector3 pos = (_trFX.OwnerEntity.entityGO.transform.worldToLocalMatrix * _trFX.OwnerEntity.entityGO.transform.position);
							pos += tempOffset;
							_trFX.Pos = _trFX.OwnerEntity.entityGO.transform.localToWorldMatrix * pos;
						}
						else
						{
							_trFX.Pos = _trFX.OwnerEntity.entityGO.transform.position + tempOffset;
						}
					}
					else
					{
						_trFX.Pos += tempOffset;
					}
				}
				
				// Moves the effect camDist units from the anchor toward the main camera, e.g.
				// camDist 2 with the camera 10 units away leaves it 8 units from the camera; this
				// path needs Camera.main.
				Vector3 vecDir = Camera.main.transform.position - _trFX.Pos;
				normalFX.fxObj.transform.position = _trFX.Pos + vecDir.normalized * normalFX.camDist;
	        }
		    
            {
            	// For parented effects this repeats the per-frame placement from ManagedFXUpdate,
            	// so the first rendered frame already matches.
            	if (normalFX.fxObj != null)
                {
                    if (normalFX.parentTransform)
                    {
                        #region ARROW
                        // An instance of the FX_Arrow_ready prefab keeps the orientation and
                        // position set above.
                        if (normalFX.fxObj.name == "FX_Arrow_ready(Clone)")
                        {
                        	// nothing...
                        }
                        #endregion
                        else
                        {
	                   		normalFX.fxObj.transform.rotation = normalFX.parentTransform.rotation;
	                   	
				            normalFX.fxObj.transform.RotateAroundLocal(normalFX.fxObj.transform.right, Mathf.Deg2Rad * normalFX.Rotation.x);
				            normalFX.fxObj.transform.RotateAroundLocal(normalFX.fxObj.transform.up, Mathf.Deg2Rad * normalFX.Rotation.y);
				            normalFX.fxObj.transform.RotateAroundLocal(normalFX.fxObj.transform.forward, Mathf.Deg2Rad * normalFX.Rotation.z);


				            // Round trip with w = 0: parent position plus offset expressed in the
				            // parent's rotation and scale.
				            Vector3 tempPos = normalFX.parentTransform.worldToLocalMatrix * normalFX.parentTransform.position;
							tempPos += normalFX.offset;
				            normalFX.fxObj.transform.position = normalFX.parentTransform.localToWorldMatrix * tempPos;

                            if (Camera.main != null)
                            {
                                Vector3 vecDir0 = Camera.main.transform.position - normalFX.fxObj.transform.position;
                                normalFX.fxObj.transform.position += vecDir0.normalized * normalFX.camDist;
                            }
                        }
                    }
                }
            }

            managedFX.Add(normalFX);
        }
    }

    /// <summary>
    /// Destroys every effect flagged bDiscard; their records leave managedFX at the end of the next
    /// ManagedFXUpdate. One that also expires that frame is queued twice, which the purge tolerates
    /// because a second Remove finds nothing.
    /// </summary>
    public void DiscardFx()
    {
    	for(int i=0; i<managedFX.Count; i++)
    	{
			FX_Normal fx = managedFX[i];
    		
    		if (fx.bDiscard)
    		{
		        DestoryFX(fx);
    		}
    	}
    }

    /// <summary>
    /// Destroys every tracked effect; list removal again waits for the next ManagedFXUpdate.
    /// </summary>
    public void ForceDiscardFx()
    {
    	for(int i=0; i<managedFX.Count; i++)
    	{
			FX_Normal fx = managedFX[i];
	        DestoryFX(fx);
    	}
    }
    
    /// <summary>
    /// Uses Destroy, which Unity defers to the end of the frame, and empties managedFX directly
    /// instead of going through FXFreeList.
    /// </summary>
    public void Dispose()
    {
    	for(int i=0; i<managedFX.Count; i++)
    	{
            GameObject.Destroy(managedFX[i].fxObj);
    	}
    	managedFX.Clear();
    }

    /// <summary>
    /// Per-frame driver; speed scales only the lifetime clock, not missile flight or camera shake.
    /// Records added during the loop, such as a hit effect loaded through Resources, are reached in
    /// the same pass because Count is read on every iteration.
    /// </summary>
    public void ManagedFXUpdate(float speed)
    {
        timeDelta = Time.deltaTime;

        for(int i=0; i<managedFX.Count; i++)
        {
			FX_Normal fx = managedFX[i];

        	// Unity's overloaded null check is also true for destroyed objects, so effects whose
        	// object is gone are queued for removal.
        	if (!fx.fxObj)
        	{
		        DestoryFX(fx);
        		continue;
        	}

            switch (fx.type)
            {
                case FX_TYPE.Normal :
                {
                	if (fx.bFollowScale)
                	{
                		FXScaleUpdate(fx, true);
                	}
                	
                    // Expiry is checked before _time advances, e.g. playTime 1 with 0.5 s frames:
                    // the check sees 0, 0.5, 1.0 and then 1.5, destroying the effect on the fourth
                    // frame.
                    if (fx.playTime < fx._time)
                    {
				        DestoryFX(fx);
                    }
                    else if (fx.parentTransform)
                    {
                   		// Follows the bone: takes its rotation, adds the stored Euler angles,
                   		// places the effect at the bone plus offset in its frame, then pulls it
                   		// toward the camera.
                   		fx.fxObj.transform.rotation = fx.parentTransform.rotation;
                   	
			            fx.fxObj.transform.RotateAroundLocal(fx.fxObj.transform.right, Mathf.Deg2Rad * fx.Rotation.x);
			            fx.fxObj.transform.RotateAroundLocal(fx.fxObj.transform.up, Mathf.Deg2Rad * fx.Rotation.y);
			            fx.fxObj.transform.RotateAroundLocal(fx.fxObj.transform.forward, Mathf.Deg2Rad * fx.Rotation.z);


			            Vector3 tempPos = fx.parentTransform.worldToLocalMatrix * fx.parentTransform.position;
						tempPos += fx.offset;
			            fx.fxObj.transform.position = fx.parentTransform.localToWorldMatrix * tempPos;

                        if (Camera.main)
                        {
                            Vector3 vecDir = Camera.main.transform.position - fx.fxObj.transform.position;
                            fx.fxObj.transform.position = fx.fxObj.transform.position + vecDir.normalized * fx.camDist;
                        }
                    }
                    
                    break;
                }
                case FX_TYPE.Missile:
                {
                    FX_Missile missileFX = fx as FX_Missile;
                    if (missileFX.targetEntity != null)
                    {
                        // Steers at a point hit_dist beyond targetPos along the owner's forward
                        // and moves speed * timeDelta per frame whatever the remaining distance.
                        Vector3 dir = missileFX.targetPos + fx.owner.transform.forward * missileFX.hit_dist - missileFX.fxObj.transform.position;
                        missileFX.fxObj.transform.position = missileFX.fxObj.transform.position + missileFX.speed * dir.normalized * timeDelta;

						// Spins the missile about the world forward axis by rotate_speed *
						// timeDelta each frame.
						missileFX.fxObj.transform.RotateAround(Vector3.forward, missileFX.rotate_speed * timeDelta);
						
                        if (!missileFX.hit_fx_fired)
                        {
                            // Arrival test: the flattened vector to the point hit_dist past
                            // targetPos has a non-negative component along the target's facing
                            // direction.
                            Vector3 dir2 = missileFX.targetPos - missileFX.fxObj.transform.position + dir.normalized * missileFX.hit_dist;
                            dir2.y = 0;
                            if (Vector3.Dot(dir2, missileFX.targetEntity.entityGO.transform.forward) >= 0)
                            {
                                missileFX.hit_fx_fired = true;
								// With zero nDAMAGE no hit effect is spawned: targetPos moves 5
								// units behind the target so the missile flies on, and the later
								// branch destroys it once the test passes against the new point.
								if (missileFX.targetEntity.m_OwnerFSM.nDAMAGE == 0)
								{
									missileFX.targetPos = missileFX.targetPos + missileFX.targetEntity.entityGO.transform.forward * -5;
								}
								else
								{
	                                // Hit descriptor: PlayTime -1 uses the particle duration, and
	                                // the target becomes its owner with UseTargetPos set, so
	                                // funcFXLoadCompleted applies the target-offset rules to it.
	                                TR_FXManaged fxManaged = ScriptableObject.CreateInstance<TR_FXManaged>();
	                                fxManaged.CamDist = missileFX.camDist;
	                                fxManaged.PlayTime = -1;
	                                fxManaged.folder = missileFX.hit_folder;
	                                fxManaged.fxName = missileFX.hit_fxName;
	                                fxManaged.Offset = missileFX.targetOffset;
	                                if (fx.bUseTargetPos)
	                                {
	                                	fxManaged.Pos = missileFX.targetEntity.entityGO.transform.position;
	                                }
	                                else
	                                {
	                                	fxManaged.Pos = fx.fxObj.transform.position - dir.normalized * missileFX.hit_dist;
	                                }
	                                fxManaged.UseLocal = false;
	                                fxManaged.fFxScale = 1.0f;
	                                fxManaged.OwnerEntity = missileFX.targetEntity;
	                                fxManaged.UseTargetPos = true;
	                                fxManaged.CameraShakePram = missileFX.camera_shake_pram;
	                                FireParticle(fxManaged);
                                    DestoryFX(fx);
                                }
								// Both branches notify the owner's Event_Script once, when the hit
								// is registered.
								if (fx.owner)
								{
		                            Event_Script eScript = fx.owner.GetComponentInChildren<Event_Script>();
		                            if (eScript)
		                                eScript.PlayTagetDmg(string.Empty);
                                }
                            }
                        }
                        else
                        {
                            // After the hit has fired, the same test against the current targetPos
                            // destroys the missile.
                            Vector3 dir2 = missileFX.targetPos - missileFX.fxObj.transform.position + dir.normalized * missileFX.hit_dist;
                            dir2.y = 0;
                            if (Vector3.Dot(dir2, missileFX.targetEntity.entityGO.transform.forward) >= 0)
                            {
                                DestoryFX(fx);
                            }
                        }
                    }
                    else
                    {
                        DestoryFX(fx);
                    }
                    break;
                }
            }//switch;
            // Advances every record, including ones queued this frame; those are removed below
            // regardless.
            fx._time += timeDelta*speed;
        }//for;
        
        CameraShakeUpdate();
        
        // Deferred removal; a record queued twice makes the second Remove return false without
        // effect.
        foreach (FX_Normal fake in FXFreeList)
        { 
            managedFX.Remove(fake);
        }

        FXFreeList.Clear(); 
    }

    /// <summary>
    /// Destroys the object at once so it is gone this frame, but only queues the record, because
    /// callers iterate managedFX by index and rely on it not shrinking.
    /// </summary>
    public void DestoryFX(FX_Normal fx)
    {
        UnityEngine.Object.DestroyImmediate(fx.fxObj);
        FXFreeList.Add(fx);
    }
    
    /// <summary>
    /// With bScaleInit false: clears the shared cache, scales each live particle by the local X
    /// scale of any owner transform whose lower-cased name contains girl001_root, and caches the
    /// result under particle system name plus index. With bScaleInit true: writes the cached sizes
    /// back each frame. Dictionary.Add throws if two systems share a name or several transforms
    /// match, since keys then repeat.
    /// </summary>
    public void FXScaleUpdate(FX_Normal fx, bool bScaleInit)
    {
        Transform[] transList = fx.owner.GetComponentsInChildren<Transform>();
        foreach (Transform trans in transList)
    	{
			if (trans.name.ToLower().Contains("girl001_root"))
    		{
                if (!bScaleInit)
    				fxScaleList.Clear();
    			
    			ParticleSystem[] psArr = fx.fxObj.GetComponentsInChildren<ParticleSystem>();
    			foreach(ParticleSystem ps in psArr)
    			{
    				// Buffer sized to the live count; GetParticles fills at most that many.
    				int maxParticles = ps.particleCount;
    				ParticleSystem.Particle[] parts = new ParticleSystem.Particle[maxParticles];

    				int numParticlesAlive = ps.GetParticles(parts);

    				// Modify the particles here…
    				for (int i = 0; i < numParticlesAlive; i++)
    				{
    					if(!bScaleInit)
    					{
    						parts[i].size *= trans.localScale.x;
    						fxScaleList.Add(ps.name + i.ToString(), parts[i].size);
	    				}
    					else
    					{
    						// Linear search over the whole cache for each particle; particles with
    						// no cached key keep their current size.
    						foreach (KeyValuePair<string,float> kv in fxScaleList)
    						{
    							if (kv.Key == ps.name + i.ToString())
    							{
    								parts[i].size = kv.Value;
    							}
    						}
    					}
    				}
    				
    				// Copy them back in
    				ps.SetParticles(parts, numParticlesAlive);
    			}
            }
        }
    }
    
    /// <summary>
    /// E.g. fScale 2 doubles start speed, start size and gravity; 0 and 1 return early, so 0 never
    /// shrinks an effect to nothing.
    /// </summary>
    public void FXScaleUpdate(FX_Normal fx, float fScale)
    {
    	if (fScale == 0 || fScale == 1)
    		return;

        ParticleSystem[] psArr = fx.fxObj.GetComponentsInChildren<ParticleSystem>();
    	foreach(ParticleSystem ps in psArr)
    	{
    		ps.startSpeed *= fScale;
    		ps.startSize *= fScale;
    		ps.gravityModifier *= fScale;
    	}
    }
    
    /// <summary>
    /// Saves the camera position only when no shake is running, so a shake started during another
    /// still returns to the first resting position.
    /// </summary>
    public void CameraShake(int cameraShakePram)
    {
    	if (shake_intensity <= 0)
    		originPosition = Camera.mainCamera.transform.position;
    		
    	// A new shake replaces the running intensity and decay rather than adding to them.
    	shake_intensity = CameraShakePramArrIntesity[cameraShakePram];
    	shake_decay     = CameraShakePramArrDecay[cameraShakePram];
    }
    
    /// <summary>
    /// Called once per ManagedFXUpdate. Intensity falls by a fixed decay per call, not per second,
    /// e.g. index 1 (0.02 less 0.001 each call) lasts about 20 frames, after which the camera is
    /// put back at originPosition.
    /// </summary>
    public void CameraShakeUpdate()
    {
		if (shake_intensity > 0)
		{
			Camera.mainCamera.transform.position = originPosition + UnityEngine.Random.insideUnitSphere * shake_intensity;
			shake_intensity -= shake_decay;
			if (shake_intensity <= 0)
				Camera.mainCamera.transform.position = originPosition;
		}
    }
}
