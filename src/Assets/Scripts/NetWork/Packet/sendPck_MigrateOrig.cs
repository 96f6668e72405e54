/*
 * Outgoing account string placed after an Int16 field.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_MigrateOrig
{
	public Int16 sAccountlen;
	public string szAccount;
}
