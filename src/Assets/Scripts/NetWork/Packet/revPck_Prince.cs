using System;
using System.Runtime.InteropServices;

/// <summary>
/// Three area type bytes in fixed order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_Prince
{
    public byte byAreaType1;
    public byte byAreaType2;
    public byte byAreaType3;
}//end class revPck_Prince


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_Salary
{
    public byte byResult;
    public Int32 dwMoney;
}//end class revPck_Salary
