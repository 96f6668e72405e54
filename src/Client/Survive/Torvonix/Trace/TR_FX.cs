/*
 * Trace event with effect prefabs, slot, follow flag and local transform.
 */
using UnityEngine;

public class TR_FX : TR_Base
{
	public GameObject Fx;
	public GameObject FxChild;
	public string SlotName;
	public bool bFollow;
	public Vector3 Position;
	public Vector3 Rotation;
	public Vector3 Scale;
}
