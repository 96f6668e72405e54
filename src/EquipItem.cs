/*
 * Holds one equipment item's data as public fields, and its sequential layout keeps the fields in
 * declaration order when the object is marshalled. Copy and Equals work on the same set of fields.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]public class EquipItem
{
	public EquipItem()
	{
	}
	/// <summary>
	/// Neither Copy nor Equals includes this field, so an item's position does not count toward its
	/// identity.
	/// </summary>
	public short sSlot;
	public int dwItemID;
	public short sItemCount;
	public byte byItemState;
	public byte byLevel;
	public int dwExp;
	public int dwPosEnchant;
	public byte byAbilIndex1;
	public short sAblity1;
	public byte byAbilIndex2;
	public short sAblity2;
	public byte byAbilIndex3;
	public short sAblity3;
	public byte byAbilIndex4;
	public short sAblity4;
	public byte byValue;
	public int dwWallColor;

	/// <summary>
	/// Creates a new instance, so the caller gets a separate object rather than a shared reference;
	/// sSlot stays at zero in the result.
	/// </summary>
	public void Copy(out EquipItem e1)
	{
		e1 = new EquipItem();
		e1.dwItemID = this.dwItemID;
		e1.sItemCount = this.sItemCount;
		e1.byItemState = this.byItemState;
		e1.byLevel = this.byLevel;
		e1.dwExp = this.dwExp;
		e1.dwPosEnchant = this.dwPosEnchant;
		e1.byAbilIndex1 = this.byAbilIndex1;
		e1.sAblity1 = this.sAblity1;
		e1.byAbilIndex2 = this.byAbilIndex2;
		e1.sAblity2 = this.sAblity2;
		e1.byAbilIndex3 = this.byAbilIndex3;
		e1.sAblity3 = this.sAblity3;
		e1.byAbilIndex4 = this.byAbilIndex4;
		e1.sAblity4 = this.sAblity4;
		e1.byValue = this.byValue;
		e1.dwWallColor = this.dwWallColor;
	}

	/// <summary>
	/// This overloads object.Equals rather than overriding it. e1 must not be null, since its
	/// fields are read directly. Two items in different slots with the same contents return true.
	/// </summary>
	public bool Equals(EquipItem e1)
	{
		return (e1.dwItemID == this.dwItemID && e1.sItemCount == this.sItemCount && e1.byItemState == this.byItemState && e1.byLevel == this.byLevel && e1.dwExp == this.dwExp && e1.dwPosEnchant == this.dwPosEnchant && e1.byAbilIndex1 == this.byAbilIndex1 && e1.sAblity1 == this.sAblity1 && e1.byAbilIndex2 == this.byAbilIndex2 && e1.sAblity2 == this.sAblity2 && e1.byAbilIndex3 == this.byAbilIndex3 && e1.sAblity3 == this.sAblity3 && e1.byAbilIndex4 == this.byAbilIndex4 && e1.sAblity4 == this.sAblity4 && e1.byValue == this.byValue && e1.dwWallColor == this.dwWallColor);
	}
}
