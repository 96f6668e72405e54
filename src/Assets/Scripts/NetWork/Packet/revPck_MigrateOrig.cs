/*
 * Int16 return code, an Int16 field and an account string.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_MigrateOrig
{
	public Int16 sReturnCode;
	public Int16 sAccountlen;
	public string szAccount;
}
