/*
 * Trace event holding a hide flag and a parent slot by name and transform.
 */
using UnityEngine;

public class TR_FXHideUnHide : TR_Base
{
	public bool isHideFx;
	public string ParentSlot;
	public Transform parentSlotGO;
}
