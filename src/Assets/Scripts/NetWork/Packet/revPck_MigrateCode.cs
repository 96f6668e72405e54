/*
 * Int16 return code, then account and code strings, each after an Int16 field.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_MigrateCode
{
	public Int16 sReturnCode;
	public Int16 sAccountlen;
	public string szAccount;
	public Int16 sCodelen;
	public string szCode;
}
