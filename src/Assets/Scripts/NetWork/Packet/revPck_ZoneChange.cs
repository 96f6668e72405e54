/*
 * Carries a zone change: a zone ID, a 3D target point, a 2D yaw and a floor byte.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ZoneChange
{
    public Int16 zoneID;
    public float targetX;
    public float targetY;
    public float targetZ;
	public float fYaw2D;
    public byte byZoneFloorID;
}//end class revPck_ZoneChange
