/*
 * Record for one weapon-trail key, filled by buildTRACEclass and read by
 * WeaponTrailTrace.InitTrace; Owner is set at play time.
 */
using UnityEngine;

public class TR_TRACE: TR_Base 
{

	public GameObject Owner;

	public string parent;
	public Material traceMat;
	public string  traceMatFolder;
	public string  traceMatName;

	public float alphaTime;
	public float minDistance;
	public float playTime;
	public float fadeTime;
	public float fadeSpeed;
	public Color startCol;
	public Color endCol;

}
