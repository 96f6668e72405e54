/*
 * Outgoing target account after a length byte, then Int32 total, count byte, Int32 ID and type
 * byte.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_GuestBookTextList
{
	public byte byTargetAccountLen;
	public string szTargetAccount;
	public Int32 dwTotalCount;
	public byte byCount;
	public Int32 dwID;
	public byte byType;
}
