/*
 * Result and type bytes, then an Int32 flag value, 6 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_BreakAgeLimit
{
	public byte byResult;
	public byte byType;
	public Int32 dwFlagValue;
}
