/*
 * Two item-movement packets, each giving the source and the destination as a type byte, an Int16
 * slot and an Int32 item ID. revPck_ItemEquip adds an sid in front of that pair. After it comes
 * the full state of one item: count, level, experience, enchant, four ability index and value
 * pairs, a value byte and a wall color.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemMove
{
    public byte fromType;
    public Int16 fromSlot;
    public Int32 fromItemID;
    public byte toType;
    public Int16 toSlot;
    public Int32 toItemID;
}//end class revPck_ItemMove

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ItemEquip
{
    public Int32 sid;
    public byte fromType;
    public Int16 fromSlot;
    public Int32 fromItemID;
    public byte toType;
    public Int16 toSlot;
    public Int32 toItemID;

    public Int16 sItemCount;
    public byte byLevel;
    public Int32 dwExp;
    public Int32 dwPosEnchant;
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
}//end class revPck_ItemEquip
