/*
 * Type and count bytes, then a list of nested UpdateAbilityInfo entries, each pairing a byte index
 * with an Int16 value; the count byte is kept apart from the list size.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_UpdateAbility
{
	public byte byType;
	public byte byCount;
	public List<UpdateAbilityInfo> UpdateAbilityList = new List<UpdateAbilityInfo>();

	[StructLayout(LayoutKind.Sequential)]
	public class UpdateAbilityInfo
	{
		public byte byAbilityIndex;
		public Int16 sValue;
	}
}
