/*
 * Outgoing account and new UUID strings, each after an Int16 field.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_MigrateProcessBind
{
	public Int16 sAccountlen;
	public string szAccount;
	public Int16 sNewUUIDlen;
	public string szNewUUID;
}
