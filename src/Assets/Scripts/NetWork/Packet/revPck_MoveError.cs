using System;
using System.Runtime.InteropServices;

/// <summary>
/// Only X and Z, no Y: from, to, then current position, in that order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_MoveError
{
    public Single fromX;
    public Single fromZ;
    public Single ToX;
    public Single ToZ;
    public Single CurrX;
    public Single CurrZ;
}//end class revPck_MoveError
