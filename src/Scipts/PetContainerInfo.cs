/*
 * Groups one pet's slot and equipped item with its scene object, collider, and animation and sound
 * names.
 */
using UnityEngine;

public class PetContainerInfo
{
	public short slot;
	public EquipItem item;
	public GameObject petObj;
	public NGPetSNG ngPetSNG;
	public CapsuleCollider collider;
	public string szIdleAni;
	public string szTouchAni;
	public string szSound;

	/// <summary>
	/// Sets only slot and item; every other field starts null.
	/// </summary>
	public PetContainerInfo(short slot, EquipItem Item)
	{
		this.slot = slot;
		item = Item;
	}
}
