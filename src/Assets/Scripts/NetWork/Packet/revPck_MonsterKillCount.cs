/*
 * Holds a single Int32 count.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_MonsterKillCount
{
	public Int32 dwCount;
}
