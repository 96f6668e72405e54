/*
 * A battle type byte, then the NPC and zone ids as Int32 values, 9 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_BattleMeet
{
	public byte byBattleType;
	public Int32 dwNpcID;
	public Int32 dwZoneID;
}
