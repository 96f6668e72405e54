/*
 * A byte, an Int32 zone id and two floats, 13 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_BattleTrainingStart
{
	public byte byRemainDate;
	public Int32 dwZoneID;
	public float fX;
	public float fZ;
}
