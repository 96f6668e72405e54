/*
 * Outgoing UUID and account strings, each after an Int16 field.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_BindAccountreg
{
	public Int16 sUUIDlen;
	public string szUUID;
	public Int16 sAccountlen;
	public string szAccount;
}
