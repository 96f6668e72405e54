/*
 * Declares packets about other characters in view. revPck_UserIn holds a list of UserIn records,
 * and each record is a full snapshot of one character: names, appearance, movement points,
 * equipment, body measures and condition values. The other classes carry smaller subsets: an sid
 * alone, body and condition values keyed by dwSID and dwUCID, family point values, a single ucid,
 * or nothing at all. None of them has methods, and sequential layout keeps the fields in
 * declaration order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class UserIn
{
    public Int32 sid;
    public Int32 ucid;
    public byte namelen;	//user header
    public String strName;
    public byte daughterlen;	//user header
    public String strDaughter;
    public byte byFaceType;
    public byte byHairType;
    public byte byHairColor;
    public byte bySkinColor;
    public byte byEyeColor;

    public byte byPlayStep;

    public Single fromX;
    public Single fromY;
    public Single fromZ;
    public Single toX;
    public Single toY;
    public Single toZ;
    public Single fSpeed;

    public Int16 sItemCount;
    /// <summary>
    /// The list is created empty for each UserIn, so every entry in UserInList has its own
    /// equipment list.
    /// </summary>
    public List<EquipItem> EquipList = new List<EquipItem>();

    /// <summary>
    /// revPck_CharacterStatusUpdate repeats these eight body and condition fields with the same
    /// types and in the same order.
    /// </summary>
    public Int32 dwBreastType;
    public Int32 dwHipType;
    public Int32 dwHeight;
    public Int32 dwWeight;
    public byte bySick;
    public byte byBad;
    public byte byLove;
    public Int16 sStress;
    public int nEndingIdx;
    public byte byTatooType;
    public Int32 nCustomEyeShadow;
    public Int32 nCustomEyelashes;

    public Int32 nCustomBrush;
    public Int32 nCustomLib;
    public Int32 nFaceType;
    public byte byAniRepeatSlotCnt;
    public byte byAniRepeat1;
    public byte byAniRepeat2;
    public byte byAniRepeat3;
    public byte byAniRepeat4;
    public byte byAniRepeat5;
    public byte byAniRepeatPlayFlag;
    public byte byGroupDance;
    public float fPosX;
}//end class UserIn

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_UserIn
{
    /// <summary>
    /// This count is a byte, so it can express at most 255 users.
    /// </summary>
    public byte byUserCount;

    public List<UserIn> UserInList = new List<UserIn>();
}//end class revPck_UserIn

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_UserOut
{
    public Int32 sid;
}//end class revPck_UserOut


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_CharacterStatusUpdate
{
    public Int32 dwSID;
    public Int32 dwUCID;
    public Int32 dwBreast;
    public Int32 dwHip;
    public Int32 dwHeight; 
    public Int32 dwWeight;
    public byte bySick; 
    public byte byBad; 
    public byte byLove; 
    public Int16 sStress;

}//end class revPck_CharacterStatusUpdate

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_CharacterFamilyPoint
{
    public Single fFamilyPoint;
    public Single fSociality;
    public byte byFamilyRank;
}//end class revPck_CharacterFamilyPoint


/// <summary>
/// This class has no fields, so an instance carries nothing beyond its type.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_CharacterLeave
{
}//end class revPck_CharacterLeave



[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_CharacterReCreate
{
    public Int32 dwUcid;
}//end class revPck_CharacterReCreate
