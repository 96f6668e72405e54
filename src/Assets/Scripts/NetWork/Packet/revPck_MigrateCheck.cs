/*
 * Int16 return code, then two strings, each placed right after an Int16 field.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_MigrateCheck
{
	public Int16 sReturnCode;
	public Int16 sAccountlen;
	public string szAccount;
	public Int16 sFamilyNamelen;
	public string szFamilyName;
}
