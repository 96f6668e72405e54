/*
 * Encodes weapon-trail settings into an animation-event string, decodes them back, and owns one
 * character's live trails. addkeyTRACE builds an event that calls PlayTrace with the encoded
 * string. At play time buildTRACEclass restores a TR_TRACE, and PlayTrace attaches a
 * WeaponTrailTrace to the named slot. TraceUpdate advances every trail each frame and removes
 * those that flag themselves finished. The static t holds the frame's clamped step, which the
 * trails read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class TR_SysCoreTrace
{
	/// <summary>
	/// Trails currently playing; FreeList gathers finished ones during a pass so they are removed
	/// after the loop rather than while it indexes the list.
	/// </summary>
	List<TrailBase> trails = new List<TrailBase>();
	List<TrailBase> FreeList = new List<TrailBase>();

	/// <summary>
	/// Substep size in seconds that WeaponTrailTrace uses to subdivide each frame's motion.
	/// </summary>
	public static float animationIncrement = 0.0025f;
	/// <summary>
	/// Clamped frame time shared by all trails; every TraceUpdate call rewrites it.
	/// </summary>
	public static float t = 0.033f;
	public static AnimationEvent addkeyTRACE(AnimationClip targetAc, TR_Key key)
	{
		AnimationEvent eventKey = new AnimationEvent();

		// Frame index to seconds, e.g. startFrame 15 on a 30 fps clip fires at 0.5 s.
		eventKey.time = key.startFrame/ targetAc.frameRate;
		eventKey.stringParameter = TR_SysCoreTrace.buildTRACEstr((TR_TRACE)key.evn);
		// Unity calls a method of this name on the animated object's components, which reaches
		// Event_Script.PlayTrace.
		eventKey.functionName = "PlayTrace";


		return eventKey;
	}

	public static string buildTRACEstr(TR_TRACE trace)
	{

		// Fields are joined as '+', a two-letter tag, then the value, after a leading "trace"
		// token that matches no parser tag; buildTRACEclass relies on these tags staying in step.
		string str = "trace" 
						+ "+tp" + trace.parent 
						+ "+mn" + trace.traceMatName
						+ "+mf" + trace.traceMatFolder
						+ "+tm" + trace.minDistance.ToString()
						+ "+tt" + trace.playTime .ToString()
						+ "+td" + trace.fadeTime .ToString()
						+ "+ts" + trace.startCol.ToString()
						+ "+te" + trace.endCol.ToString()
						+ "+at" + trace.alphaTime.ToString()
						+ "+fs" + trace.fadeSpeed.ToString()
						+ "+sf" + trace.startFrame .ToString()
						+ "+nf" + trace.numTrack.ToString()
						+ "+fc" + trace.numFrames.ToString()
						+ "+tn" + trace.trackName;

		return str;
	}
	
	public static TR_TRACE buildTRACEclass(string str)
	{
		TR_TRACE trace = ScriptableObject.CreateInstance<TR_TRACE>();
					
			// Each token is matched by its two-letter prefix and the rest is its value. Unknown
			// tokens, including the leading "trace", are skipped. Fields whose tag is absent keep
			// their defaults, and malformed numbers throw.
			string[] strArr = str.Split('+');
			for(int i = 0; i < strArr.Length; i++)
			{
				if(strArr[i].StartsWith("tp"))
				{
					trace.parent = strArr[i].Substring(2);
				}
				else if(strArr[i].StartsWith("mn"))
				{
					trace.traceMatName = strArr[i].Substring(2);
				}else if(strArr[i].StartsWith("mf"))
				{
					trace.traceMatFolder = strArr[i].Substring(2);
				}else if(strArr[i].StartsWith("tm"))
				{
					trace.minDistance = float.Parse(strArr[i].Substring(2), CultureInfo.InvariantCulture);
				}else if(strArr[i].StartsWith("tt"))
				{
					trace.playTime = float.Parse(strArr[i].Substring(2), CultureInfo.InvariantCulture);
				}else if(strArr[i].StartsWith("td"))
				{
					trace.fadeTime = float.Parse(strArr[i].Substring(2), CultureInfo.InvariantCulture);
				}else if(strArr[i].StartsWith("fs"))
				{
					trace.fadeSpeed = float.Parse(strArr[i].Substring(2), CultureInfo.InvariantCulture);
				}else if(strArr[i].StartsWith("ts"))
				{
					trace.startCol = TR_SysCore.strToCol( strArr[i].Substring(2));
				}else if(strArr[i].StartsWith("te"))
				{
					trace.endCol = TR_SysCore.strToCol( strArr[i].Substring(2));
				}else if(strArr[i].StartsWith("at"))
				{
					trace.alphaTime = float.Parse(strArr[i].Substring(2), CultureInfo.InvariantCulture);
				}else if(strArr[i].StartsWith("sf"))
				{
					trace.startFrame = System.Convert.ToInt32(strArr[i].Substring(2));
				}else if(strArr[i].StartsWith("nf"))
				{
					trace.numTrack = System.Convert.ToInt32(strArr[i].Substring(2));
				}else if(strArr[i].StartsWith("tn"))
				{
					trace.trackName = (strArr[i].Substring(2));
				}else if(strArr[i].StartsWith("fc"))
				{
					trace.numFrames = System.Convert.ToInt32(strArr[i].Substring(2));
				}
					
			}
		return trace;
	}
	
	public void PlayTrace(TR_TRACE trace)
	{
		// Nothing is created when there is no owner or the parent slot is not found under it.
		if(trace.Owner != null)
		{
			Transform tempTN =TR_SysCoreManagedFX.FindTransform(trace.Owner, trace.parent);
			
			
			if(tempTN != null)
			{
				TrailBase tb = new WeaponTrailTrace();
				
				tb.InitTrace(trace, tempTN);
				trails.Add(tb);
			}
		}
	}
	
	

	public void TraceUpdate(float time)
	{
		// Clamped to 0..0.066 s, e.g. a 0.1 s frame with time 1 gives 0.066, which limits how far
		// one update interpolates.
		t = Mathf.Clamp(Time.deltaTime * time, 0 , .066f);
		int num = 0;
		while (num < trails.Count)
		{
			trails[num].Update(time);
			if(trails[num].destory)
			{
				FreeList.Add(trails[num]);		
			}
			num++;
		}

		foreach(TrailBase tempB in FreeList)
		{
			bool result1 = trails.Remove(tempB);
		}
		FreeList.Clear();

	}

	/// <summary>
	/// Destroys every trail object at once and empties the list without letting trails finish.
	/// </summary>
	public void DestoryTrace()
	{
		int num = 0;
		while (num < this.trails.Count)
		{
			Object.Destroy(trails[num].trailObj);
			num++;
		}
		trails.Clear();
	}
}
