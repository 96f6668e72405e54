/*
 * Three Int32 fields in order, 12 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class BattleInfo
{
	public Int32 dwSid;
	public Int32 dwCurHP;
	public Int32 dwCurMP;
}
