/*
 * Holds the player's state values as four fixed arrays of 31, 4, 25 and 26 entries, all
 * zero-filled on creation, followed by four single-byte condition fields.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_MyInfoState
{
    public Int16[] arState = new Int16[31];
    public Int32[] arState2 = new Int32[4];
    public Int16[] arState3 = new Int16[25];
    public Int16[] arState4 = new Int16[26];
    public byte byObesity;
    public byte byDisease;
    public byte byMisdeed;
    public byte byLove;
}//end class revPck_MyInfoState
