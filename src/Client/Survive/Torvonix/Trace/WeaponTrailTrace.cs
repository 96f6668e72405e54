/*
 * Drives one weapon trail. InitTrace creates a "trail" child with a WeaponTrail under the given
 * slot and loads its material and locus data. Update feeds the trail sub-frame samples until its
 * play time runs out. During Update the slot transform is moved through poses interpolated between
 * the last and current frame, then set back to the real pose. When done, the object is destroyed
 * and destory is set so TR_SysCoreTrace removes it.
 */
using UnityEngine;

public class WeaponTrailTrace : TrailBase
{
	public WeaponTrail wt;
	public Vector3 position;
	public Quaternion q;
	public Quaternion lastQ;
	public Vector3 lastPosition;
	public float m;
	/// <summary>
	/// Leftover time carried between frames so substeps stay evenly spaced across frame boundaries.
	/// </summary>
	private float tempT ;

	public override void Update(float time)
	{
		float thisT = TR_SysCoreTrace.t;
		if(thisT <= 0)
			return ;

		if(trailObj == null)
			return ;

		position = trailObj.transform.parent.position;
		q = trailObj.transform.parent.rotation;
		// With t 0.033 and no carry, tempT steps 0, 0.0025 … 0.0325 for 14 substeps, ends at 0.035
		// and carries 0.002 into the next frame.
		while(tempT < thisT)
		{
			m = tempT/thisT;
			tempT += TR_SysCoreTrace.animationIncrement;
			trailObj.transform.parent.rotation = Quaternion.Lerp(lastQ, q, m);
			trailObj.transform.parent.position = Vector3.Lerp(lastPosition, position, m);

			// Samples are added only while play time remains; the timestamp places each one back
			// inside the current frame.
			if(wt.playTime > wt.time)
			{
				wt.Itterate(Time.time - thisT + tempT );
			}
		}
		tempT -= thisT;

		lastPosition = position;
		trailObj.transform.parent.position = position;
		trailObj.transform.parent.rotation = q;
		lastQ = q;
		if (wt.time < wt.playTime)		
		{
			wt.UpdateTrail(Time.time ,thisT );
		}
		else{
			wt.ClearTrail();
			Object.Destroy(trailObj);	
			destory=true;
		}
	}

	/// <summary>
	/// Returns the first transform under owner, in hierarchy order, whose name begins with "WP_" or
	/// "Axe", or null.
	/// </summary>
	public static string FindWeaponName(GameObject owner)
	{
		Transform[] weapons = owner.GetComponentsInChildren<Transform>();

		foreach(Transform item in weapons)
		{
			if(item.name.StartsWith("WP_") || item.name.StartsWith("Axe"))
			{
				return item.name;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Async load callback in bundle mode; takes a Material or a GameObject's renderer shared
	/// material, and otherwise leaves the trail material unset.
	/// </summary>
	private void funcMatLoadCompleted(System.Object res, System.Object param)
	{
		Material mat = res as Material;
		if(mat != null)
		{
			wt.SetMaterial(mat);		
		}
		else
		{
			GameObject go = res as GameObject;
			if(go != null) 
			{
				if(go.renderer != null)
				{
					if( go.renderer.sharedMaterial != null)
					{
						wt.SetMaterial(go.renderer.sharedMaterial);
					}
				}
			}
		}
	
	}

		//call at the first frame created
		public override void InitTrace (TR_TRACE trace, Transform trans)
		{

			trailObj = new GameObject("trail");
			trailObj.transform.parent = trans;
			trailObj.transform.localPosition = Vector3.zero;
			trailObj.transform.eulerAngles = Vector3.zero;
			trailObj.transform.rotation = Quaternion.identity;
			trailObj.transform.position = Vector3.zero;
			wt = trailObj.AddComponent<WeaponTrail>();
			lastPosition = trans.position;
			lastQ = trans.rotation;
			Material mat = null;
			if(AssetBundleManager.Instance)
			{
				// Bundle loading uses only the last '/' segment of traceMatName as the object
				// name.
				string[] strArr =  trace.traceMatName.Split('/');
				AssetBundleManager.ObjectLoader.LoadObject(strArr[strArr.Length-1],funcMatLoadCompleted, null);	
			}
			else
			{
				mat = Resources.Load(trace.traceMatFolder + "/" + trace.traceMatName) as Material;
				wt.SetMaterial(mat);
			}

			wt.minDistance = trace.minDistance;


			// Locus lookup falls back in order: weapon child name without "(Clone)", then the
			// Event_Script owner's model name, then the root object's name.
			string FwName = FindWeaponName(trans.transform.root.gameObject);
			LocusData locusData = null;
			if( FwName != null)
			{
				FwName = FwName.Replace("(Clone)", string.Empty);
				locusData = WeaponLocusData.GetLocusData(FwName);
			}
			else
			{
				Event_Script myEvent = trans.root.GetComponentInChildren<Event_Script>();
				if (myEvent)
				{
					locusData = WeaponLocusData.GetLocusData(myEvent.OwnerEntity.m_strModelName);
				}
				else
				{
					locusData =  WeaponLocusData.GetLocusData(trans.root.name);	
				}
			}



			// Without locus data the trail object is destroyed, so Update returns early at its
			// trailObj null check.
			if(locusData != null)
			{
				wt.startHeight = locusData.startHeight;
				wt.height = locusData.Height;
				wt.slotDirection = locusData.slotDirection;
			}else
			{
				Object.Destroy(trailObj);
			}




			wt.startColor = trace.startCol;
			wt.endColor = trace.endCol;
			wt.fadeSpeed = trace.fadeSpeed;
			wt.alphaTime = trace.alphaTime;
		
			wt.SetTrailTime(trace.playTime,trace.fadeTime);

		}
	}
