/*
 * Carries one user's movement: an sid, a type byte, a start point and a target point of three
 * floats each, a speed, an after-move byte and a 2D yaw.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_UserMove
{
    public Int32 sid;
    public byte byType;
    public Single fromX;
    public Single fromY;
    public Single fromZ;
    public Single toX;
    public Single toY;
    public Single toZ;
    public Single fSpeed;
    public byte byAfterMove;

    public Single fYaw2D;
}//end class revPck_UserMove
