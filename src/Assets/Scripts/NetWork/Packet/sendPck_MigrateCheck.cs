/*
 * Outgoing account, code and new UUID strings, each placed after an Int16 field.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_MigrateCheck
{
	public Int16 sAccountlen;
	public string szAccount;
	public Int16 sCodelen;
	public string szCode;
	public Int16 sNewUUIDlen;
	public string szNewUUID;
}
