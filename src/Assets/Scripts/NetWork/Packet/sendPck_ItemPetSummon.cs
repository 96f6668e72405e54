using System;
using System.Runtime.InteropServices;

/// <summary>
/// An Int32 item, then one slot byte, which is at most 255.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class sendPck_ItemPetSummon
{
    public Int32 dwItem;
    public byte bySlot;
}//end class sendPck_ItemPetSummon
