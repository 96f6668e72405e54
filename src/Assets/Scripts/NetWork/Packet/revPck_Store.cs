using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Send side: two Int32 IDs, then a type byte.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class sendPck_StoreOpen
{
    public Int32 dwSid;     //user header
    public Int32 dwNpcid;    //user header
    public byte byType;    //user header
}//end class sendPck_StoreOpen


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class StoreItem
{
    public byte byIndex;     //user header
    public Int32 dwItemID;    //user header
    public Int16 count;    //user header
}//end class StoreItem

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revdPck_StoreOpen
{
    public byte byType;     //user header
    /// <summary>
    /// One byte, so at most 255 entries; it sits just before soreItemList.
    /// </summary>
    public byte byCount;    //user header

    public List<StoreItem> soreItemList = new List<StoreItem>();
}//end class revdPck_StoreOpen


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revdPck_StoreBuyResult
{
    public byte byResult;     //user header
}//end class revdPck_StoreBuyResult


/// <summary>
/// Store type, item ID and count for a single purchase.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class sendPck_StoreTranBuy
{
    public byte byStoreType;
    public Int32 dwItemID;
    public Int16 wCount;
}//end class 


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class StoreSellItem
{
    public byte byStorageType;
    public byte byIndex;
    public Int16 wCount;
}//end class


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class sendPck_StoreTranSell
{
    /// <summary>
    /// One byte, so at most 255 entries in storeSellList.
    /// </summary>
    public byte byCount;
    public List<StoreSellItem> storeSellList = new List<StoreSellItem>();
}//end class 

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revdPck_StoreTranPresent
{
    public byte byResult;
}
