using System;
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout keeps this order: a two-byte signed error code, then a one-byte count.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_CharacterDelete
{
    public Int16 wErrorCode;     //user header
    public byte byRemainDelCount;    //user header

}//end class revPck_CharacterDelete
