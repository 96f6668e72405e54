/*
 * Outgoing list of slot and item pairs, each built with the nested InheritData constructor;
 * byCount is a separate field that adding entries to the list does not update.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_Inherit
{
	public byte byCount;
	public List<InheritData> listInheritData = new List<InheritData>();

	[StructLayout(LayoutKind.Sequential)]
	public class InheritData
	{
		public Int16 sSlot;
		public Int32 dwItemID;

		public InheritData(short slot, int itemID)
		{
			sSlot = slot;
			dwItemID = itemID;
		}
	}
}
