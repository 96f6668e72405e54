using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Send-side slot; the receive-side slot drops wSlotIndex and adds durability and four abilities.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class sendItemExchangeSlot
{
    public byte byIndex;
    public Int32 dwItemID;
    public Int16 wCount;
    public Int16 wSlotIndex;
}//end class sendItemExchangeSlot

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class sendPck_ItemExchange
{
    public Int32 dwMoney;
    /// <summary>
    /// One byte, so at most 255 slots; it sits just before the slot list.
    /// </summary>
    public byte byExchangeCount;

    public List<sendItemExchangeSlot> sendItemExchangeSlotList = new List<sendItemExchangeSlot>();
}//end class sendPck_ItemExchange

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revItemExchangeSlot
{
    public byte byIndex;
    public Int32 dwItemID;
    public Int16 wCount;

    public Int32 dwDurability;
    public byte byAblility1;
    public Int16 sValue1;
    public byte byAblility2;
    public Int16 sValue2;
    public byte byAblility3;
    public Int16 sValue3;
    public byte byAblility4;
    public Int16 sValue4;
}//end class revItemExchangeSlot

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemExchange
{

    public Int32 dwMoney;
    /// <summary>
    /// Same byte-then-list pairing as the send packet.
    /// </summary>
    public byte byExchangeCount;

    public List<revItemExchangeSlot> revItemExchangeSlotList = new List<revItemExchangeSlot>();	//user header
}//end class revPck_ItemExchange

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemExchangeCheck
{

    public Int32 dwSid;
    public byte byState;
}//end class revPck_ItemExchangeCheck
