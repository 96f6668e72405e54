using System;
using System.Runtime.InteropServices;

/// <summary>
/// Byte, Int32, byte, in that order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_MyInfoBuff
{
    public byte byType;			//user header
    public Int32 dwBuffID;     //user header
    public byte byCnt;     //user header
}//end class revPck_MyInfoBuff
