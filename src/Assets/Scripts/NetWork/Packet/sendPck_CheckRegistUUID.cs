/*
 * Outgoing UUID string placed after an Int16 field.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_CheckRegistUUID
{
	public Int16 sUUIDlen;
	public string szUUID;
}
