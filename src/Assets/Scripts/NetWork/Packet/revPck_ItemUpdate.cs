using System;
using System.Runtime.InteropServices;

/// <summary>
/// Same item fields as revPck_ItemEquip from sItemCount on, except byItemState sits between
/// sItemCount and byLevel; keep that position when mirroring changes.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemUpdate
{
    public byte byType;
    public Int16 sSlot;
    public Int32 dwItemID;
    public Int16 sItemCount;
    public byte byItemState;
    public byte byLevel;
    public Int32 dwExp;

    public Int32 dwPosEnchant;
    /// <summary>
    /// Four index/value pairs, each a byte followed by a signed Int16.
    /// </summary>
    public byte byAbilIndex1;
    public Int16 sAblity1;
    public byte byAbilIndex2;
    public Int16 sAblity2;
    public byte byAbilIndex3;
    public Int16 sAblity3;
    public byte byAbilIndex4;
    public Int16 sAblity4;
    public byte byValue;
    public Int32 dwWallColor;
}//end class revPck_ItemUpdate



[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemMoney
{
    /// <summary>
    /// The Int32 money comes first, then the type byte.
    /// </summary>
    public Int32 nMoney;
    public byte byType;
}//end class revPck_ItemMoney


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemDropResult
{
    public Int32 nMoney;
    public Int32 nItem;
    public byte byInvenState;
}//end class revPck_ItemDropResult

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemBreak
{
    public Int16 sSlot;
    public Int32 nItemID;
    public Int16 sItemCount;
    public byte byType;

}//end class revPck_ItemBreak

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemGambleCoin
{
    public Int32 nCoin;
}//end class revPck_ItemGambleCoin

/// <summary>
/// Gamble type and item ID come first, then the result, then three neck levels and three ring
/// levels in that order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemGamble
{

    public byte byGambleType;	//user header
    public Int32 nItemID;

    public byte bySuccess;
    public byte byNeckLevel2;
    public byte byNeckLevel3;
    public byte byNeckLevel4;
    public byte byRingLevel2;
    public byte byRingLevel3;
    public byte byRingLevel4;
}//end class revPck_ItemGamble



[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemRulletCoin
{
    public Int32 nCoin;
}//end class revPck_ItemRulletCoin

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemRullet
{

    public byte byResult;

}//end class revPck_ItemRullet


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemRuby
{
    public int nRubyCount;
}//end class revPck_ItemRuby


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemMaxInven
{
    public Int32 nMaxInvenCount;
}//end class revPck_ItemMaxInven


/// <summary>
/// This count is an Int16, while revPck_ItemMaxInven carries an Int32 count.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemMaxEndingSlot
{
    public Int16 sMaxEndingSlotCount;
}//end class revPck_ItemMaxEndingSlot



[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemAddMaxInvenSlot
{
    public byte byResult;
}//end class revPck_ItemAddMaxInvenSlot



[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemAddMaxEndingSlot
{
    public byte byResult;
}//end class revPck_ItemAddMaxEndingSlot

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemAutoUse
{
    /// <summary>
    /// Declared int, the same 32-bit width as the Int32 item IDs in the other packets.
    /// </summary>
    public int dwItemID;

}//end class revPck_ItemAutoUse


/// <summary>
/// Six bytes first (result, hair, colours, tattoo), then five int custom values, with nFaceType
/// last.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemChangeFace
{
    public byte byResult;
    public byte byHairType;	//user header
    public byte byHairColor;
    public byte byEyeColor;
    public byte bySkinColor;
    public byte byTatooType;

    public int nCustomEyeShadow; 
    public int nCustomEyelashes; 
    public int nCustomBrush; 
    public int nCustomLib;         
    public int nFaceType;     
}//end class revPck_ItemChangeFace

/// <summary>
/// Slot and item ID first, then the success byte, then the inventory type byte.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemChangeOption
{
    public Int16 sSlot;
    public Int32 dwItemID;
    public byte bySuccess;  	
    public byte byInvenType;
}//end class revPck_ItemChangeOption

/// <summary>
/// Coin purchase results are single bytes, one class each for gamble and rullet coins.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemBuyGambleCoin
{
    public byte bySuccess;
}//end class revPck_ItemBuyGambleCoin

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemBuyRulletCoin
{
    public byte bySuccess;
}//end class revPck_ItemBuyRulletCoin
