/*
 * Outgoing inventory type and slot bytes, an Int32 item ID, emblem, month and day bytes, a length
 * byte, a name string and a sex byte.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_FamilyChange
{
	public byte byInvenType;
	public byte bySlot;
	public Int32 dwItemID;
	public byte byEmblem;
	public byte byMonth;
	public byte byDay;
	public byte byLen;
	public string szName;
	public byte bySex;
}
