/*
 * HP and MP as two Int32 values, 8 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_BattleRestore
{
	public Int32 dwHP;
	public Int32 dwMP;
}
