/*
 * Outgoing target account string after a length byte, then an Int32 ID.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_GuestBookTextDelete
{
	public byte byTargetAccountLen;
	public string szTargetAccount;
	public Int32 dwID;
}
