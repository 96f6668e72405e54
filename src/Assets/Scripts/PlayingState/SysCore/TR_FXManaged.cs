/*
 * Plain data on top of TR_Base: names an effect by folder and name, and holds placement, timing,
 * camera, scale and owner settings as public fields.
 */
using UnityEngine;

public class TR_FXManaged : TR_Base
{
	public string folder;
	public string fxName;
	public string Parent;
	public float PlayTime;
	public float CamDist;
	public bool UseLocal;
	public Vector3 Offset;
	public Vector3 Rotation;
	public bool bFollowScale;
	public bool UseWorldPosition;
	public bool UseTargetPos;
	public bool UseTargetOriPos;
	public bool DiscardFx;
	public int CameraShakePram;
	public float fFxScale;
	public Entity OwnerEntity;
	public Vector3 Pos;
}
