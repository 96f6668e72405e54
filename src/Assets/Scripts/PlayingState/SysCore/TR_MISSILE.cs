/*
 * Adds missile settings to TR_FXManaged: aim offset, speed, turn rate, hit distance, hit effect.
 */
using UnityEngine;

public class TR_MISSILE : TR_FXManaged
{
	public bool UseTargetLocal;
	public Vector3 TargetOffset;
	public float Speed;
	public string Hit_folder;
	public string Hit_fxName;
	public float FireHitDist;
	public float RotateSpeed;
}
