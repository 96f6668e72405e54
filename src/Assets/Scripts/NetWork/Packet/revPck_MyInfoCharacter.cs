/*
 * Holds the player's own character data as one flat record. It covers VIP and ruby counters, store
 * and achievement arrays, parent and child profile fields, position, equipped items and a long run
 * of appearance, currency, flag and animation fields. The class has no methods, and sequential
 * layout keeps the fields in declaration order. Each string field has a byte field just before it
 * whose name ends in Length. The equipment list comes right after the Int16 itemcount.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_MyInfoCharacter
{
    //1 Section
    public Int32 sid;
    public byte byVIPLevel;
    public Int32 nRubyConsume;
    public Int32 nRubyPayment;
    public byte[] storeLimit = new byte[10];
    /// <summary>
    /// Both achievement arrays have 100 entries and start zero-filled, so valid indexes run from 0
    /// to 99.
    /// </summary>
    public byte[] achieveLevel = new byte[100];
    public Int32[] achieveData = new Int32[100];

    public Int32 ucid;            //Character UID

    public byte parentNameLength;
    public string parentName;
    public byte childNameLength;
    public string childName;
    public byte parentAge;
    public byte parentM;
    public byte parentD;
    public byte childM;
    public byte childD;
    public byte growupM;
    public byte growupD;
    public byte blood;
    public byte horoscope;
    public byte childAge;
    public byte faceType;
    public byte hairType;
    public byte hairColor;
    public byte skinColor;
    public byte eyeColor;
    public int endingid;
    public Int16 zoneid;
    public Int16 roomid;
    public float fx;
    public float fy;
    public float fz;
    /// <summary>
    /// itemcount is separate from EquipList, which tracks its own size. The list is created empty,
    /// so it is never null after construction.
    /// </summary>
    public Int16 itemcount;	//Equip count

    public List<EquipItem> EquipList = new List<EquipItem>();
    

    public byte byBreastType;
    public byte byHipType;
    public byte byDietType;
    public Int32 nMoneyDate;
    public Int32 nCommunicationDate;
    public Int32 nPreachingDate;
    public Int32 nManConnectionDate;
    public Int16 sPierroCount;
    public byte byPenetrate;
    public Int32 ufid;
    public Int32 dwRuby;
    public float fFamilyPoint;
    public float fSociality;

    public byte byFamilyRanking;
    public Int32 nMaxInvenSlot;

    public Int32 dwDonationDate;
    public byte byGambleCoin;   
    public byte byRulletCoin;
    public byte bySex;

    public Int16 sEndingSlotCount;
    public Int16 endingDaughterCount;
    public Int32 dwUseRuby1;
    public Int32 dwUseRuby2;
    public Int32 dwUseTiara1;
    public Int32 dwUseTiara2;
    public Int32 dwEventSociality;
    public byte byGpsFlag;

    public byte  byBreastUpCnt;
    public Int32 dwMailCount;
    public byte byTiaraFlag;
    public byte byGpsSearch;
    /// <summary>
    /// This field is Int16, so it can hold values up to 32767 rather than the 255 a byte allows.
    /// </summary>
    public Int16 byInviteCount;
    public byte byHopeSelect;
    public byte byNeckRate2;
    public byte byNeckRate3;
    public byte byNeckRate4;
    public byte byRingRate2;
    public byte byRingRate3;
    public byte byRingRate4;

    public Int16 wBoxCount;
    public byte byAdminFlag;
    public Int32 nTargetEnding;

    /// <summary>
    /// The length is stored in a byte, so it can only record values from 0 to 255.
    /// </summary>
    public byte byCFamilyNameLength;
	public string szCFamilyName;
	
	public byte byTatooType;
    public byte byPetInvenSlot;
    public byte byPrefer;
    public Int32 dwEndingIndex;

    public byte byAccountLength;
    public string szAccount;
    public byte byEquipPetSlot;

    public Int32 dwBreakAgeFlag;
    public byte byScheduleDoingFlag;
    public byte byTutorialStep;
    public byte byKakaoMsgState;
    public Int32 nCustomEyeShadow;
    public Int32 nCustomEyelashes;

    public Int32 nCustomBrush;
    public Int32 nCustomLib;
    /// <summary>
    /// The slot count byte is followed by exactly five repeat bytes, so no more than five slots
    /// have a field of their own.
    /// </summary>
    public byte byAniRepeatSlotCnt;
    public byte byAniRepeat1;
    public byte byAniRepeat2;
    public byte byAniRepeat3;
    public byte byAniRepeat4;
    public byte byAniRepeat5;
    public Int32 nFaceType;
    public byte byAniRepeatPlayFlag;
    public byte byGroupDance;
    public float fPosX;
}//end class revPck_MyInfoCharacter
