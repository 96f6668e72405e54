/*
 * An invite byte, then two strings (account, then name), each sized by the byte just before it.
 * Next come five appearance bytes, twelve Int32 fields and five animation repeat bytes. Each
 * length byte must stay directly ahead of its string.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class InviteDaughterFeature
{
	public byte byInviteNum;
	public byte byAccountLen;
	public string strAccount;
	public byte byNameLen;
	public string strName;
	public byte byHairType;
	public byte byHairColor;
	public byte byEyeColor;
	public byte bySkinColor;
	public byte byTatoo;
	public Int32 nCustomEyeShadow;
	public Int32 nCustomEyelashes;
	public Int32 nCustomBrush;
	public Int32 nCustomLib;
	public Int32 nFaceType;
	public Int32 dress;
	public Int32 underwear;
	public Int32 glasses;
	public Int32 cap;
	public Int32 dwHeight;
	public Int32 dwWeight;
	public Int32 dwBreast;
	public byte byAniRepeat1;
	public byte byAniRepeat2;
	public byte byAniRepeat3;
	public byte byAniRepeat4;
	public byte byAniRepeat5;
}
