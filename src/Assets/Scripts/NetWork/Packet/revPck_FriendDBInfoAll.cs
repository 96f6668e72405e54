/*
 * An account string, then 28 equipItem entries, always written whether or not they are filled,
 * because that name has a fixed count. Then come appearance bytes, Int32 body sizes, a name
 * string, twenty-six Int16 stats and further profile fields, ending in a float.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendDBInfoAll
{
	public byte byAccountLen;
	public string strAccount;
	public SimpleItemData[] equipItem = new SimpleItemData[28];
	public byte byHairType;
	public byte byHairColor;
	public byte byEyeColor;
	public byte bySkinColor;
	public Int32 dwHeight;
	public Int32 dwWeight;
	public Int32 dwChest;
	public Int32 dwHip;
	public byte byDNameLen;
	public string szDName;
	public byte byAge;
	public byte byDietType;
	public byte byBodyType;
	public byte byDisease;
	public byte byMonth;
	public byte byDay;
	public byte byCMonth;
	public byte byCDay;
	/// <summary>
	/// wStat has no fixed count by name, so it writes as many Int16 values as the array holds, 52
	/// bytes at the allocated 26.
	/// </summary>
	public Int16[] wStat = new Int16[26];
	public Int32 nCustomEyeShadow;
	public Int32 nCustomEyelashes;
	public Int32 nCustomBrush;
	public Int32 nCustomLib;
	public byte byTatooType;
	public byte byMisdeed;
	public byte byBlood;
	public Int16 wPersonalConnection;
	public Int32 dwTargetEnding;
	public byte byhoroscope;
	public Int32 nFaceType;
	public byte byAniRepeatPlayFlag;
	public byte byGroupDance;
	public float fPosX;
}
