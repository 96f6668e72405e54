/*
 * Declares serializable row classes, one per data table, each a flat set of public fields with no
 * constructors or properties, so callers fill and read the fields directly. Repeated slots are
 * written out as numbered fields rather than arrays, which fixes how many entries a row can hold.
 * Several tables repeat another table's field list exactly but stay distinct types.
 * EVENTCONDITION_TABLE is the one class with logic: two predicates that sort its bFieldEvent byte
 * against the start-type enum declared in CsRandomEventManager.
 */
using System;
using GameTableStruct;

namespace GameTableStruct
{
    /// <summary>
    /// Dialogue row keyed by dwID with a text, animation and sound triple, plus a second triple in
    /// the fields suffixed 1517. The class only stores both triples and has no logic that picks
    /// between them.
    /// </summary>
    [System.Serializable]
    public class CONVERSATION_TABLE
    {
        public uint     dwID;
        public string   szType;
        /// <summary>
        /// wRange1 and wRange2 are ushort, so each lies in 0 to 65535. Nothing in the class keeps
        /// wRange1 at or below wRange2.
        /// </summary>
        public ushort   wRange1;
        public ushort   wRange2;
        public string   szText;
        public string   szAnimation;
        public string   szSound;
        public string   szText1517;         //15세이용가이상 보고 대사.
        public string   szAnimation1517;    //15세이용가이상 보고 대사.
        public string   szSound1517;        //15세이용가이상 보고 대사.
    }
    
    /// <summary>
    /// Ending row keyed by wEndIndex. It carries three condition blocks, each headed by a byte
    /// condition code: block one holds two uint values and blocks two and three hold eighteen each.
    /// </summary>
    [System.Serializable]
    public class PMO_ENDING_TABLE
    {
        public ushort   wEndIndex;
        public string   szName;
        /// <summary>
        /// The same three uint slots, with the same names, also appear in ENDINGGROUP_TABLE.
        /// </summary>
        public uint     dwReWorkIndex01;
        public uint     dwReWorkIndex02;
        public uint     dwReWorkIndex03;
        public byte     bJobType;

        public byte     bCondition01;
        public uint     nCon01Value01;
        public uint     nCon01Value02;

        /// <summary>
        /// The eighteen numbered uint fields below give this block a fixed capacity. A row needing
        /// a nineteenth value needs a new field, and any slot that is never assigned stays 0.
        /// </summary>
        public byte     bCondition02;
        public uint     nCon02Value01;
        public uint     nCon02Value02;
        public uint     nCon02Value03;
        public uint     nCon02Value04;
        public uint     nCon02Value05;
        public uint     nCon02Value06;
        public uint     nCon02Value07;
        public uint     nCon02Value08;
        public uint     nCon02Value09;
        public uint     nCon02Value10;
        public uint     nCon02Value11;
        public uint     nCon02Value12;
        public uint     nCon02Value13;
        public uint     nCon02Value14;
        public uint     nCon02Value15;
        public uint     nCon02Value16;
        public uint     nCon02Value17;
        public uint     nCon02Value18;
        
        /// <summary>
        /// Same shape as condition block two: one byte code followed by eighteen numbered uint
        /// values.
        /// </summary>
        public byte     bCondition03;
        public uint     nCon03Value01;
        public uint     nCon03Value02;
        public uint     nCon03Value03;
        public uint     nCon03Value04;
        public uint     nCon03Value05;
        public uint     nCon03Value06;
        public uint     nCon03Value07;
        public uint     nCon03Value08;
        public uint     nCon03Value09;
        public uint     nCon03Value10;
        public uint     nCon03Value11;
        public uint     nCon03Value12;
        public uint     nCon03Value13;
        public uint     nCon03Value14;
        public uint     nCon03Value15;
        public uint     nCon03Value16;
        public uint     nCon03Value17;
        public uint     nCon03Value18;

        /// <summary>
        /// Its range runs from -2147483648 to 2147483647, and it is the only signed numeric field
        /// in this class; every other number here is a byte, ushort or uint.
        /// </summary>
        public int      iFinalPoint;        // Point값이 -가 될 수 있도록....

        public byte     bFamilyCustom;
        public byte     bCustomValue;
        public string   szEndingDialogType;
        public byte     bJobRank;
        public byte EGroup; // 결혼관련
        public string szEl;
        public byte     bEndingGradeType;       //엔딩등급 타입
        /// <summary>
        /// As ushort this bonus is capped at 65535, and it cannot go negative the way iFinalPoint
        /// can.
        /// </summary>
        public ushort   wfisrtendingbonus;      //엔딩보너스 기본값
        public ushort   wcallingwedding;        //엔딩시 결혼가능여부
        public string   szInfo;                 //엔딩을 띄웠을때 설명
        public uint   dAlbumSellReward;         // 앨범을 판매했을 경우 리워드
    }

    /// <summary>
    /// Star-sign row with two byte month/day pairs followed by one byte per attribute. The pairs
    /// are not checked as calendar dates, so a byte such as 31 in bMonth01 is accepted as is.
    /// </summary>
    [System.Serializable]
    public class CREATE_STARSIGN_TABLE
    {
        public uint dwID;
        public string szName;
        public string szStarName;
        public byte bMonth01;
        public byte bDay01;
        public byte bMonth02;
        public byte bDay02;
        /// <summary>
        /// Each attribute is an unsigned byte from 0 to 255, so no negative modifier fits here,
        /// unlike the int values in BLOODTYPE_TABLE. ENDINGABILITY_TABLE lists the same attributes
        /// as ushort, but with no stress field.
        /// </summary>
        public byte bStamina;
        public byte bStrength;
        public byte bInt;
        public byte bGrace;
        public byte bCharm;
        public byte bMorality;
        public byte bFaith;
        public byte bDestiny;
        public byte bSensitivity;
        public byte bStres;
        public byte bAttackskill;
        public byte bAttackpower;
        public byte bDefence;
        public byte bMagicskill;
        public byte bMagicpower;
        public byte bMagicdefence;
        public byte bWarriorpoint;
        public byte bMagicpoint;
        public byte bSocialpoint;
        public byte bHousepoint;
        public byte bManner;
        public byte bArt;
        public byte bSpeech;
        public byte bCook;
        public byte bCleaning;
        public byte bPersonality;
        /// <summary>
        /// Like every string field in this file, these hold null on a fresh instance until they are
        /// assigned.
        /// </summary>
        public string szDescription;
        public string szMent;
        public string szFace;
    }

    /// <summary>
    /// Footstep row keyed by a byte, which allows at most 256 distinct ids. It holds exactly four
    /// numbered footstep sound names, with no list for more.
    /// </summary>
    [System.Serializable]
    public class FOOTSTEP_TABLE
    {
        public byte bID;
        public string szName;
        public string szSoundName;
        public string szFootstepSoundName1;
        public string szFootstepSoundName2;
        public string szFootstepSoundName3;
        public string szFootstepSoundName4;
        public string szFxEffectName;
    }

    /// <summary>
    /// Name lookup row whose dwID is declared int, so it accepts negative values. Most other id
    /// fields in this file are unsigned, and CONANI_TABLE also uses int.
    /// </summary>
    [System.Serializable]
    public class DIALOGTYPE_TABLE
    {
        public int dwID;
        public string szName;
    }

    /// <summary>
    /// Word row pairing a uint id with a byte category and the word text.
    /// </summary>
    [System.Serializable]
    public class WORD_TABLE
    {
        public uint dwID;
        public byte bType;
        public string szWord;
    }

    /// <summary>
    /// Per-NPC friendship row. byPCAbilityValue is a byte (0 to 255), while nAbilityValue1,
    /// nAbilityValue2 and nReqAbilityValue are signed int, so only those three can hold negative
    /// amounts.
    /// </summary>
    [System.Serializable]
    public class FRIENDSHIP_TABLE
    {
        /// <summary>
        /// wMaxPC and wAccumulatePC are ushort, so any total kept in them stops at 65535. In C#,
        /// adding two ushort values yields an int, which has to be cast back to store it.
        /// </summary>
        public ushort wNPCID;
        public ushort wMaxPC;
        public ushort wAccumulatePC;
        public byte byPCAbilityIndex;
        public byte byPCAbilityValue;
        public byte byAbilityIndex1;
        public int nAbilityValue1;
        public byte byAbilityIndex2;
        public int nAbilityValue2;        
        public byte byReqAbilityIndex;
        public int nReqAbilityValue;
        public byte byFsslotNumber;
        /// <summary>
        /// szGood and szBad are also present in LOVE_TABLE with the same string type.
        /// </summary>
        public string szGood;
        public string szBad;                
        public string szFirst;
        public string szMax;
    }
    
    /// <summary>
    /// Scripted dialogue line row. wNpcID ties the line to a speaker id, and fDelay is a float, so
    /// fractional delays such as 0.5 can be stored.
    /// </summary>
    [System.Serializable]
    public class ENDINGDIALOG_TABLE
    {
        public uint     dwID;
        public string   szType;
        public ushort   wRange1;
        public ushort   wRange2;
        public string   szDataType;
        public ushort   wNpcID;
        public string   szText;
        public float    fDelay;        
        public string	szAnimation;
        public string   szSound;
    }

    /// <summary>
    /// Field-for-field the same as ENDINGDIALOG_TABLE, but a separate class. C# will not assign one
    /// to the other, so converting between them means copying every field.
    /// </summary>
    [System.Serializable]
    public class WEDDINGDIALOG_TABLE
    {
        public uint     dwID;
        public string   szType;
        public ushort   wRange1;
        public ushort   wRange2;
        public string   szDataType;
        public ushort   wNpcID;
        public string   szText;
        public float    fDelay;        
        public string	szAnimation;
        public string   szSound;
    }
    

    /// <summary>
    /// Dialogue row for event lines. listAnswer and funcAnswer are single strings rather than
    /// collections, and the class does no splitting of their contents.
    /// </summary>
    [System.Serializable]
    public class EVENT_DIALOG_TABLE
    {
        public uint     dwID;
        public string   szType;
        public string   szDataType;
        public ushort   wNpcID;
        public string   szText;
        public float    fDelay;        
        public string   listAnswer;
        public string   funcAnswer;
      
        public string   szAnimation;
        public string   szSound;
    }

    /// <summary>
    /// The same ten fields, names and types as EVENT_DIALOG_TABLE, declared as a distinct type.
    /// </summary>
    [System.Serializable]
    public class ENCOUNT_DIALOG_TABLE
    {
        public uint     dwID;               
        public string   szType;
        public string   szDataType;
        public ushort   wNpcID;
        public string   szText;
        public float    fDelay;        
        public string   listAnswer;
        public string   funcAnswer;

        public string	szAnimation;
        public string   szSound;
    }

    /// <summary>
    /// The same ten fields again as EVENT_DIALOG_TABLE and ENCOUNT_DIALOG_TABLE, held as another
    /// separate type.
    /// </summary>
    [System.Serializable]
    public class PERSONALDIALOG_TABLE
    {

        public uint     dwID;               
        public string   szType;
        public string   szDataType;
        public ushort   wNpcID;
        public string   szText;
        public float    fDelay;
        public string   listAnswer;
        public string   funcAnswer;

        public string   szAnimation;
        public string   szSound;
    }

    /// <summary>
    /// Same layout as ENDINGDIALOG_TABLE minus szAnimation: range pair, data type, speaker id,
    /// text, delay and sound.
    /// </summary>
    [System.Serializable]
    public class LETTER_TABLE
    {
        public uint     dwID;               
        public string   szType;
        public ushort   wRange1;
        public ushort   wRange2;
        public string   szDataType;
        public ushort   wNpcID;
        public string   szText;
        public float    fDelay;
        public string   szSound;
    }

    /// <summary>
    /// Field-for-field identical to LETTER_TABLE, kept as its own class.
    /// </summary>
    [System.Serializable]
    public class HOROSCOPEDIALOG_TABLE
    {
        public uint     dwID;               
        public string   szType;
        public ushort   wRange1;
        public ushort   wRange2;
        public string   szDataType;
        public ushort   wNpcID;
        public string   szText;
        public float    fDelay;
        public string   szSound;
    }

    /// <summary>
    /// Wedding row with one byte condition type and fifteen numbered ushort values. A row can
    /// therefore carry at most fifteen values, each up to 65535.
    /// </summary>
    [System.Serializable]
    public class WEDDING_TABLE
    {
        public byte bWeddingIndex;
        public string szWeddingName;
        public byte bWeddingConditionType;
        public ushort wWeddingTypeValue01;
        public ushort wWeddingTypeValue02;
        public ushort wWeddingTypeValue03;
        public ushort wWeddingTypeValue04;
        public ushort wWeddingTypeValue05;
        public ushort wWeddingTypeValue06;
        public ushort wWeddingTypeValue07;
        public ushort wWeddingTypeValue08;
        public ushort wWeddingTypeValue09;
        public ushort wWeddingTypeValue10;
        public ushort wWeddingTypeValue11;
        public ushort wWeddingTypeValue12;
        public ushort wWeddingTypeValue13;
        public ushort wWeddingTypeValue14;
        public ushort wWeddingTypeValue15;
        /// <summary>
        /// The only signed field in this class, so it is the one place where a negative wedding
        /// point can be stored.
        /// </summary>
        public int nWeddingPoint;
        public string szWeddingType;
        public string szWeddingInfo;

    }

    /// <summary>
    /// Customizing row with colour and texture data; byType and byIndex are both bytes, each
    /// limited to 0 to 255.
    /// </summary>
    [System.Serializable]
    public class CUSTOMIZING_TABLE
    {
        public uint dwID;
        public string szName;
        /// <summary>
        /// This one statement declares twelve public floats as four R, G, B groups (fR/fG/fB, then
        /// suffixes 2, 3 and 4). Any group left unassigned reads as 0, 0, 0.
        /// </summary>
        public float fR, fG, fB, fR2, fG2, fB2, fR3, fG3, fB3, fR4, fG4, fB4;
        public byte byType;
        public byte byIndex;
        public string szTexture1;
        public string szTexture2;
    }

    /// <summary>
    /// Body-type row of min/max bounds. Height and bust are ushort, while weight is a signed int,
    /// so only the weight bounds can go below zero. The class does not check that a min is at or
    /// below its max.
    /// </summary>
    [System.Serializable]
    public class BODYTYPE_TABLE
    {
        public ushort wID;
        public ushort wMinHeight;
        public ushort wMaxHeight;
        public int nMinWeight;
        public int nMaxWeight;
        public ushort wMinBust;
        public ushort wMaxBust;                       
    }

    /// <summary>
    /// Affection row keyed by dwIndex and wNPCID. The six nValue fields are signed int in two
    /// groups of three, suffixed 14 and 15.
    /// </summary>
    [System.Serializable]
    public class LOVE_TABLE
    {
        public uint dwIndex;
        public ushort wNPCID;
        public string szComment;
        public int nValue14_1;
        public int nValue14_2;
        public int nValue14_3;
        public int nValue15_1;
        public int nValue15_2;
        public int nValue15_3;
        /// <summary>
        /// byAreaType is a byte code stored next to szAreaName; the class does not relate the two.
        /// </summary>
        public byte byAreaType;
        public string szAreaName;
        public uint dwReqEvent;
        public string szGood;
        public string szBad;
        public string szSelect;
        public string szSelectDetail;
    }
    
    /// <summary>
    /// Blood-type row with three ability/value pairs. The values are int, so an ability can be
    /// lowered as well as raised, which CREATE_STARSIGN_TABLE bytes cannot express.
    /// </summary>
    [System.Serializable]
    public class BLOODTYPE_TABLE
    {
        public byte bID;
        public string szName;
        public byte bAbility1;
        public int nValue1;
        public byte bAbility2;
        public int nValue2;
        public byte bAbility3;
        public int nValue3;       
        public string szMent;
    }
    
    /// <summary>
    /// Festival speech row keyed by a ushort id; the speaker is another ushort in wNpcID.
    /// </summary>
    [System.Serializable]
    public class FESTIVALSPEECH_TABLE
    {
        public ushort wID;
        public byte byType;
        public ushort wNpcID;
        public string szSpeechType;
        public string szText;      
        public string szFaceAni;
        public string szVoice;       
    }

    /// <summary>
    /// Store listing row linking a store id to an item index and count, with OS and tab filters as
    /// bytes.
    /// </summary>
    [System.Serializable]
    public class STORE_TABLE
    {
        public uint dwStoreId;
        public uint dwItemIndex;
        public uint dwItemCount;
        public byte bItemTapType;
        public byte byOSType;
        /// <summary>
        /// The date is kept as separate wYear, byMonth and byDay fields rather than a DateTime, so
        /// impossible dates such as month 13 can be stored. Passing such values to new
        /// DateTime(year, month, day) throws ArgumentOutOfRangeException.
        /// </summary>
        public ushort wYear;
        public byte byMonth;
        public byte byDay;
        public byte byShowPeriod;
    }

    /// <summary>
    /// Event placement row for one zone. fMinX, fMinZ, fMaxX and fMaxZ bound a rectangle on the X–Z
    /// plane with no height component, and nothing here checks that each min is below its max.
    /// </summary>
    [System.Serializable]
    public class EVENTS_TABLE
    {
        public uint dwIndex;
        public uint dwEventType1;          // Key Index   (Type ?) 
        public uint dwEventType2;          // npc/Monster (Value)                
        public ushort wZoneID;
        public float fMinX;
        public float fMinZ;
        public float fMaxX;
        public float fMaxZ;
     }
    
    /// <summary>
    /// Gamble row with two parallel sets of price, rate and drop id, prefixed N and R, plus one
    /// icon id each for neck and ring.
    /// </summary>
    [System.Serializable]
    public class GAMBLE_TABLE
    {
        public byte bGambleID;
        public uint dNgbPrice;
        public uint dRgbPrice;
        public ushort wNRate1;
        public ushort wRRate1;
        public uint dNDropID;
        public uint dRDropID;
        public uint dwNeckIconID;
        public uint dwRingIconID;
    }
    
    /// <summary>
    /// Roulette reward row. dDlReward and dDlRewardCount are uint; the rate wDlRate1 is ushort, so
    /// it cannot exceed 65535.
    /// </summary>
    [System.Serializable]
    public class RULLET_TABLE
    {
        public byte bDolimID;
        public string sDlRewardName;
        public byte bDlRewardType;
        public uint dDlReward;
        public uint dDlRewardCount;
        public ushort wDlRate1;
    }
    
    /// <summary>
    /// Buff row with five numbered effect type/value pairs, so a buff carries at most five effects.
    /// The values are signed int, so an effect can be negative.
    /// </summary>
    [System.Serializable]
    public class BUFF_TABLE
    {
         public uint dwBuffID;
         public string szBuffName;
         public byte bBuffType;
         /// <summary>
         /// bBuffCount and bBuffCountType are bytes, so the count tops out at 255.
         /// </summary>
         public byte bBuffCount;
         public byte bBuffCountType;
         public byte bBuffEffectType1;
         public int iBuffEffectValue1;
         public byte bBuffEffectType2;
         public int iBuffEffectValue2;
         public byte bBuffEffectType3;
         public int iBuffEffectValue3;
         public byte bBuffEffectType4;
         public int iBuffEffectValue4;
         public byte bBuffEffectType5;
         public int iBuffEffectValue5;
         public string szBuffIcon;
         public string szBuffIconExplan;
     }
    
    /// <summary>
    /// Family row whose dwFamilyResultMin and dwFamilyResultMax bound a uint range. The class does
    /// not keep min at or below max.
    /// </summary>
    [System.Serializable]
    public class PMO_FAMILY_TABLE
    {    
    	public byte bFamilyIndex;
    	public string szFamilyName;
    	public uint dwFamilyResultMin;
    	public uint dwFamilyResultMax;
    	/// <summary>
    	/// Salary is a uint, so it cannot be negative and tops out at 4294967295.
    	/// </summary>
    	public uint dwFamilySalary;

    	public byte bFamilyresultupReward; // 결혼부분 추가
    	public byte bJobGrade;
    	public byte bEduGrade;
    	public byte bBestFriend;
    	public uint dwMapId;
    	public byte bSuccessCooperationStats;
    	public byte bBattleCooperationStats;
		public byte bFamilyResultPoint;
		public uint dFamilyBox;        // 가계도 미니게임 구입시 소비 루비
		public ushort wFamilyAbilityMax; // 가계도 미니게임 어빌리티 초과 한계점
	}

    /// <summary>
    /// Payment product row. Its price is held twice: wPayPrice as a float and dPayPriceKRW as a
    /// uint.
    /// </summary>
    [System.Serializable]
    public class PAY_AOS_TABLE
    {
        public ushort wPayID;
        public string sProductID;
        public byte bPayType;
        public string sPayName;
        public uint dPayCount;
        public uint dPayIconID;
        /// <summary>
        /// This field is a float, whatever its prefix suggests. Binary float cannot hold most
        /// decimal prices exactly; 0.99f is stored as about 0.9900000095, so exact price matches
        /// should not rely on float equality.
        /// </summary>
        public float wPayPrice;
        public uint dPayPriceKRW;
        public string sBonus;
    }

    /// <summary>
    /// Same nine fields, names and types as PAY_AOS_TABLE, kept as a distinct type.
    /// </summary>
    [System.Serializable]
    public class PAY_IOS_TABLE
    {
        public ushort wPayID;
        public string sProductID;
        public byte bPayType;
        public string sPayName;
        public uint dPayCount;
        public uint dPayIconID;
        public float wPayPrice;
        public uint dPayPriceKRW;
        public string sBonus;

    }

    /// <summary>
    /// Also identical in layout to PAY_AOS_TABLE, including the float wPayPrice.
    /// </summary>
    [System.Serializable]
    public class PAY_NAVER_TABLE
    {
        public ushort wPayID;
        public string sProductID;
        public byte bPayType;
        public string sPayName;
        public uint dPayCount;
        public uint dPayIconID;
        public float wPayPrice;
        public uint dPayPriceKRW;
        public string sBonus;

    }

    /// <summary>
    /// Quest row carrying two uint indexes (dServerIndex and dwIndex), three start-condition slots,
    /// five attain blocks and three drop blocks. Each count is fixed by the numbered fields.
    /// </summary>
    [System.Serializable]
    public class QUEST_TABLE
    {
        public uint    dServerIndex;
        public uint    dwIndex; 
        public string szName;
		public byte    bCompletion;         // 자동/수동 완료  
       
        /// <summary>
        /// bStartCnt is a byte count stored beside exactly three start slots. Nothing in the class
        /// keeps it at three or below.
        /// </summary>
        public byte    bStartCnt;        
        public byte    bQuestType;
        public byte    bQuestStartType01;
        /// <summary>
        /// Each start slot is a byte type, a uint ability index and a value. The value field is
        /// uint despite its w prefix, so it holds more than 65535.
        /// </summary>
        public uint    dValueability01; // 어빌리티 인덱스
        public uint    wQuestValue01;    
        public byte    bQuestStartType02;
        public uint    dValueability02; // 어빌리티 인덱스
        public uint    wQuestValue02;        
        public byte    bQuestStartType03;
        public uint    dValueability03; // 어빌리티 인덱스
        public uint    wQuestValue03;
 	    /// <summary>
 	    /// An attain block is a name, a byte type, a uint Value01 and a ushort Value02 (both
 	    /// despite their b prefix), an explanation string and a byte shortcut code.
 	    /// </summary>
 	    public string sAttainName01;
        public byte bAttainType01;
        public uint bAttainType01Value01;
        public ushort bAttainType01Value02;
 	    public string sExplainPurpose01;
 	    public byte bQuestShortcut01;         

        public string     sAttainName02;
        public byte       bAttainType02;
        public uint     bAttainType02Value01;
        public ushort     bAttainType02Value02;
        public string    sExplainPurpose02;
 	    public byte bQuestShortcut02; 

        public string    sAttainName03;
        public byte      bAttainType03;
        public uint    bAttainType03Value01;
        public ushort    bAttainType03Value02;
        public string    sExplainPurpose03;
 	    public byte bQuestShortcut03; 
    
    	public string sAttainName04;
        public byte bAttainType04;
        public uint bAttainType04Value01;
        public ushort bAttainType04Value02;
 	    public string sExplainPurpose04;
   	    public byte bQuestShortcut04;         
   	    
   	    public string sAttainName05;
        public byte bAttainType05;
        public uint bAttainType05Value01;
        public ushort bAttainType05Value02;
 	    public string sExplainPurpose05;
   	    public byte bQuestShortcut05;         
  
         /// <summary>
         /// bDropCnt sits beside three drop blocks. Each block is a byte type, a uint value, a uint
         /// min/max pair and a ushort rate.
         /// </summary>
         public byte bDropCnt;
         public byte bDropType01;         
      	 public uint dDropValue01;    
      	 public uint dDropMin01;    
      	 public uint dDropMax01;  
        public ushort   nRate1;       

         public byte bDropType02;         
      	 public uint dDropValue02;    
      	 public uint dDropMin02;    
      	 public uint dDropMax02;  
        public ushort   nRate2;       

           
         public byte bDropType03;         
      	 public uint dDropValue03;    
      	 public uint dDropMin03;    
      	 public uint dDropMax03;  
        public ushort   nRate3;       

     }

    /// <summary>
    /// Warp destination row: zone id, position as floats fX and fZ, a ushort direction, and two
    /// byte codes.
    /// </summary>
    [System.Serializable]
    public class WARP_TABLE
    {
        public ushort   nWarpIndex;
        public ushort   nWarpZoneID;
        public float   fX;
        public float   fZ;
        public ushort  wDirection;
        public byte    byGoHomeType;       // 메디슨에서 돌아가야 하는 워프 타입.
        public byte     byFloor;          // 옆 동네
    }

    /// <summary>
    /// Field map row. Its start point is stored as fMapStartX and fMapStartY, while WARP_TABLE
    /// names its position fields fX and fZ.
    /// </summary>
    [System.Serializable]
    public class FIELDMAP_TABLE
    {
        public uint dwMapID;
        public string szMapName;
        public ushort nMapStartZone;
        public float fMapStartX;
        public float fMapStartY;
        /// <summary>
        /// The gating values that follow are mostly bytes, so each is limited to 0 to 255.
        /// </summary>
        public byte bAge;
        public byte bTiara;
        public byte bGradeType;
        public byte bRube;
        public byte bFamily;
        public byte bRankPoint;
        public ushort wDirection;
        public byte bMapGroup;
        public byte bEndType;
        public string szFieldBossIcon;
        public byte bAddZonekarma;
    }
    
    /// <summary>
    /// Timed event row. wStartMin and wEndMin are ushort, so each is at most 65535.
    /// </summary>
    [System.Serializable]
    public class NORMALEVENT_TABLE
    {
        public ushort wEventId;
        public string szEventName;
        public ushort wStartMin;
        public ushort wEndMin;
        public byte bOsSelect;
        public byte bEventType1;
        public byte bEventType2;
        public ushort bEventCount2;
        /// <summary>
        /// Three reward triples follow, each a type, a reward id and a count, all uint.
        /// </summary>
        public uint dERType1;
        public uint dEReword1;
        public uint dERCount1;
        public uint dERType2;
        public uint dEReword2;
        public uint dERCount2;
        public uint dERType3;
        public uint dEReword3;
        public uint dERCount3;
        /// <summary>
        /// Declared uint despite the b prefix, so it is not limited to a byte range.
        /// </summary>
        public uint bAccrue;
        public string szEInfo;
    }
    
    /// <summary>
    /// Small mapping row from a signed int id and a byte condition type to a signed int animation
    /// id.
    /// </summary>
    [System.Serializable]
    public class CONANI_TABLE
    {
        public int dwID;
        public byte byCondituinType;
        public int dwAniID;
    }
    
    /// <summary>
    /// Auto-schedule row with ability bounds. The min, max and average are signed int and can be
    /// negative; nothing here orders them.
    /// </summary>
    [System.Serializable]
    public class AUTOSCHEDULE_TABLE
    {
        public uint dIndex;
        public byte bItemClassType;
        public byte bAgeCount;
        public byte bAbilityType;
        public int dAbilityValueMin;
        public int dAbilityBalueMax;
        public int dAverageValue;
     }
    
    /// <summary>
    /// Banned-name row pairing a ushort id with the banned text and a byte flag, nBanad.
    /// </summary>
    [System.Serializable]
    public class BANNED_NAME_TABLE
    {
        public ushort nID;
        public string szBanned;
        public byte nBanad;
    }
    
    /// <summary>
    /// Attendance gift row with two uint probability fields and a checked item. dwCheckItemCount is
    /// a signed int despite its prefix.
    /// </summary>
    [System.Serializable]
    public class ATTEND_GIFT_TABLE
    {
        public uint dwID;
        public byte byAttendanceNumber;
        public uint dwFirstProbability;
        public uint dwAccumulateProbability; 
        public byte byCheckItemType;
        public uint dwItemIndex;
        public int dwCheckItemCount;
        public byte byCheckRulletType;
        public uint dwCheckIcon;
        public string sCheckExplanation;
     }
    
    /// <summary>
    /// Quest-condition row with ten numbered ushort pairs of WprioritizeID and WIndexTybeValue. A
    /// row can hold at most ten pairs.
    /// </summary>
    [System.Serializable]
    public class QUESTCONDITION_TABLE
    {
        public ushort    wEndIndex;
        public string    szName;
        public byte      byJobType;
        public byte      byJobClassType;
        public uint      dwReWorkGroup;
        /// <summary>
        /// Declared string despite the dw prefix, unlike the uint dwReWorkGroup above it.
        /// </summary>
        public string    dwReWorkString;
        public ushort    WprioritizeID01;
        public ushort    WIndexTybeValue01;
        public ushort    WprioritizeID02;
        public ushort    WIndexTybeValue02;
        public ushort    WprioritizeID03;
        public ushort    WIndexTybeValue03;
        public ushort    WprioritizeID04;
        public ushort    WIndexTybeValue04;
        public ushort    WprioritizeID05;
        public ushort    WIndexTybeValue05;
        public ushort    WprioritizeID06;
        public ushort    WIndexTybeValue06;
        public ushort    WprioritizeID07;
        public ushort    WIndexTybeValue07;
        public ushort    WprioritizeID08;
        public ushort    WIndexTybeValue08;
        public ushort    WprioritizeID09;
        public ushort    WIndexTybeValue09;
        public ushort    WprioritizeID10;
        public ushort    WIndexTybeValue10;
        public byte      BArbIndex;
        public string    sHelp;
        public string    sHelp02;
        public string    sHelp03;
		/// <summary>
		/// bActiveType is a byte code; the class attaches no meaning or check to its values.
		/// </summary>
		public byte      bActiveType;
    }
    
    /// <summary>
    /// Ending-group row keyed by a byte, so there are at most 256 groups. It holds the same three
    /// uint rework slots as PMO_ENDING_TABLE.
    /// </summary>
    [System.Serializable]
    public class ENDINGGROUP_TABLE
    {
        public byte    bEndingGroup;
        public string   szName;
        public uint dwReWorkIndex01;
        public uint dwReWorkIndex02;
        public uint dwReWorkIndex03;        
    }

    /// <summary>
    /// Ending ability row with twenty-five byte ability-type slots, then twenty-five named ushort
    /// stat thresholds, then a byte job type.
    /// </summary>
    [System.Serializable]
    public class ENDINGABILITY_TABLE
    {
        public ushort         wEndIndex;
        public string         szName;

        public byte           bAbilityType01;
        public byte           bAbilityType02;
        public byte           bAbilityType03;
        public byte           bAbilityType04;
        public byte           bAbilityType05;
        public byte           bAbilityType06;
        public byte           bAbilityType07;
        public byte           bAbilityType08;
        public byte           bAbilityType09;
        public byte           bAbilityType10;
        public byte           bAbilityType11;
        public byte           bAbilityType12;
        public byte           bAbilityType13;
        public byte           bAbilityType14;
        public byte           bAbilityType15;
        public byte           bAbilityType16;
        public byte           bAbilityType17;
        public byte           bAbilityType18;
        public byte           bAbilityType19;
        public byte           bAbilityType20;
        public byte           bAbilityType21;
        public byte           bAbilityType22;
        public byte           bAbilityType23;
        public byte           bAbilityType24;
        public byte           bAbilityType25;
        /// <summary>
        /// These ushort stats cover each attribute in CREATE_STARSIGN_TABLE except bStres. They are
        /// wider than those bytes, so values above 255 fit here.
        /// </summary>
        public ushort        wStamina;
        public ushort        wStrength;
        public ushort        wIntelligence;
        public ushort        wGrace;
        public ushort        wCharm;
        public ushort        wMorality;
        public ushort        wFaith;
        public ushort        wDestiny;
        public ushort        wSensitivity;
        public ushort        wAttackskill;
        public ushort        wAttackpower;
        public ushort        wDefence;
        public ushort        wMagicskill;
        public ushort        wMagicpower; 
        public ushort        wMagicdefence;
        public ushort        wWarriorEstimate;
        public ushort        wMagicEstimate;
        public ushort        wSocialEstimate;
        public ushort        wHouseworkEstimate;
        public ushort        wManner;
        public ushort        wArt;
        public ushort        wSpeech;
        public ushort        wCook;
        public ushort        wCleaning;
        public ushort        wPersonality;
        public byte           bJobType;
    }
    
    /// <summary>
    /// Pet placement row per scene: a position as three floats, a single float rotation, a uniform
    /// float scale and a byte shadow type.
    /// </summary>
    [System.Serializable]
    public class PET_POS_TABLE
    {
        public ushort nID;
        public string szScene;
        public uint dwID;
        public string szPetName;
        public float fPetPosX;
        public float fPetPosY;
        public float fPetPosZ;
        public float fPetRot;
        public float fScale;
        public byte bShodowType;
    }
    
    /// <summary>
    /// Pet level row. dPetExpMin and dPetExpMax are uint bounds for bPetLv. Despite its d prefix,
    /// dPetMoveType is a byte.
    /// </summary>
    [System.Serializable]
    public class PET_TABLE
    {
        public uint dwID;
        public uint dwPetID;
        public string szName;
        public byte dPetMoveType;
        public string szPetIconNumber;
        public byte bPetLv;
        public uint dPetExpMin;
        public uint dPetExpMax;
        public ushort wBasicOptionType1;
        public ushort wBasicOptionType2;
        public string sPetTouchOgg;
        public string sPetAtlasType;
     }
    
    /// <summary>
    /// Pet compose row: two source pet ids, ten numbered result ids and ten rates with matching
    /// suffixes, plus a uint cost.
    /// </summary>
    [System.Serializable]
    public class PETCOMPOSE_TABLE
    {
        public ushort wcomposeid;
        public uint dcomposepet1;
        public uint dcomposepet2;
        public uint dcomposeid1;
        public uint dcomposeid2;
        public uint dcomposeid3;
        public uint dcomposeid4;
        public uint dcomposeid5;
        public uint dcomposeid6;
        public uint dcomposeid7;
        public uint dcomposeid8;
        public uint dcomposeid9;
        public uint dcomposeid10;

        /// <summary>
        /// Each rate is a ushort. A total of all ten rates can exceed 65535, and in C# the sum of
        /// two ushort values is already an int.
        /// </summary>
        public ushort wcomposerate1;
        public ushort wcomposerate2;
        public ushort wcomposerate3;
        public ushort wcomposerate4;
        public ushort wcomposerate5;
        public ushort wcomposerate6;
        public ushort wcomposerate7;
        public ushort wcomposerate8;
        public ushort wcomposerate9;
        public ushort wcomposerate10;
        public uint dcomposemoney;
     }
    
    /// <summary>
    /// Pet upgrade row. bUpgradeProbability is a byte capped at 255 and wUpgradeMoney a ushort
    /// capped at 65535; the ruby fields are bytes.
    /// </summary>
    [System.Serializable]
    public class PETUPGRADE_TABLE
    {
        public uint dwPetupID;
        public uint dwPetID;
        public byte bUpgradeValue;
        public byte bUpgradeProbability;
        public ushort wUpgradeMoney;
        public ushort wUpOptionType;
        public byte bUpgradeRuby;
        public byte bRubyCount;
        public string sUpgradeString;
     }
    
    /// <summary>
    /// Pet option row with eight numbered option strings and twelve numbered byte type/value pairs.
    /// Each value is 0 to 255 and can never be negative.
    /// </summary>
    [System.Serializable]
    public class PETOPTION_TABLE
    {
        public ushort wID;
        public string szOptionName;
        public byte bStringType;
        public string szOptionString01;
        public string szOptionString02;
        public string szOptionString03;
        public string szOptionString04;
        public string szOptionString05;
        public string szOptionString06;
        public string szOptionString07;
        public string szOptionString08;
        public byte bAOptionType01;
        public byte bAOptionValue01;
        public byte bAOptionType02;
        public byte bAOptionValue02;
        public byte bAOptionType03;
        public byte bAOptionValue03;
        public byte bAOptionType04;
        public byte bAOptionValue04;
        public byte bAOptionType05;
        public byte bAOptionValue05;
        public byte bAOptionType06;
        public byte bAOptionValue06;
        public byte bAOptionType07;
        public byte bAOptionValue07;
        public byte bAOptionType08;
        public byte bAOptionValue08;
        public byte bAOptionType09;
        public byte bAOptionValue09;
        public byte bAOptionType10;
        public byte bAOptionValue10;
        public byte bAOptionType11;
        public byte bAOptionValue11;
        public byte bAOptionType12;
        public byte bAOptionValue12;
     }
    
    /// <summary>
    /// Preference row addressed by dwIndex together with bySubIndex; bySex is a byte code.
    /// </summary>
    [System.Serializable]
    public class PREFER_TABLE
    {
        public uint dwIndex;
        public byte bySubIndex;
        public byte bySex;
        public string szName;
        public string szExplain;
        public string szTexture;
        public string szIcon;
    }
    
    /// <summary>
    /// Egg experience row with both a byte bwID and a uint dwID. wEggExpMin and wEggExpMax are
    /// ushort bounds for bEggLevel.
    /// </summary>
    [System.Serializable]
    public class EGG_EXP_TABLE
    {
        public byte bwID;
        public uint dwID;
        public byte bEggLevel;
        public ushort wEggExpMin;
        public ushort wEggExpMax;
        public uint dwEggIcon1;
        public string szEggIcon2;
     }
    
    /// <summary>
    /// Gasha drop row with twenty uint drop ids and twenty ushort rates whose numeric suffixes
    /// match one to one.
    /// </summary>
    [System.Serializable]
    public class DROPGASHA_TABLE
    {
        public ushort wGashaID;
        public uint dDropID1;
        public uint dDropID2;
        public uint dDropID3;
        public uint dDropID4;
        public uint dDropID5;
        public uint dDropID6;
        public uint dDropID7;
        public uint dDropID8;
        public uint dDropID9;
        public uint dDropID10;
        public uint dDropID11;
        public uint dDropID12;
        public uint dDropID13;
        public uint dDropID14;
        public uint dDropID15;
        public uint dDropID16;
        public uint dDropID17;
        public uint dDropID18;
        public uint dDropID19;
        public uint dDropID20;

        /// <summary>
        /// Rates are ushort, so each entry is at most 65535, and a row can list no more than twenty
        /// candidates.
        /// </summary>
        public ushort wRate1;
        public ushort wRate2;
        public ushort wRate3;
        public ushort wRate4;
        public ushort wRate5;
        public ushort wRate6;
        public ushort wRate7;
        public ushort wRate8;
        public ushort wRate9;
        public ushort wRate10;
        public ushort wRate11;
        public ushort wRate12;
        public ushort wRate13;
        public ushort wRate14;
        public ushort wRate15;
        public ushort wRate16;
        public ushort wRate17;
        public ushort wRate18;
        public ushort wRate19;
        public ushort wRate20;
     }
    
    /// <summary>
    /// Item drop row with thirty uint item indexes and thirty ushort rates whose suffixes match one
    /// to one.
    /// </summary>
    [System.Serializable]
    public class DROPITEM_TABLE
    {
        public uint nID;
        public uint nItemIndex1;
        public uint nItemIndex2;
        public uint nItemIndex3;
        public uint nItemIndex4;
        public uint nItemIndex5;
        public uint nItemIndex6;
        public uint nItemIndex7;
        public uint nItemIndex8;
        public uint nItemIndex9;
        public uint nItemIndex10;
        public uint nItemIndex11;
        public uint nItemIndex12;
        public uint nItemIndex13;
        public uint nItemIndex14;
        public uint nItemIndex15;
        public uint nItemIndex16;
        public uint nItemIndex17;
        public uint nItemIndex18;
        public uint nItemIndex19;
        public uint nItemIndex20;
        public uint nItemIndex21;
        public uint nItemIndex22;
        public uint nItemIndex23;
        public uint nItemIndex24;
        public uint nItemIndex25;
        public uint nItemIndex26;
        public uint nItemIndex27;
        public uint nItemIndex28;
        public uint nItemIndex29;
        public uint nItemIndex30;

        /// <summary>
        /// Thirty rates of up to 65535 each can sum to 1966050, far past ushort. Any total must be
        /// kept in int or wider, which C# already yields for ushort addition.
        /// </summary>
        public ushort nRate1;
        public ushort nRate2;
        public ushort nRate3;
        public ushort nRate4;
        public ushort nRate5;
        public ushort nRate6;
        public ushort nRate7;
        public ushort nRate8;
        public ushort nRate9;
        public ushort nRate10;
        public ushort nRate11;
        public ushort nRate12;
        public ushort nRate13;
        public ushort nRate14;
        public ushort nRate15;
        public ushort nRate16;
        public ushort nRate17;
        public ushort nRate18;
        public ushort nRate19;
        public ushort nRate20;
        public ushort nRate21;
        public ushort nRate22;
        public ushort nRate23;
        public ushort nRate24;
        public ushort nRate25;
        public ushort nRate26;
        public ushort nRate27;
        public ushort nRate28;
        public ushort nRate29;
        public ushort nRate30;
     }
    
    /// <summary>
    /// Random event condition row: a byte start type, rate, term and count, and ten numbered NPC
    /// index/rate ushort pairs.
    /// </summary>
    [System.Serializable]
    public class EVENTCONDITION_TABLE
    {
        public uint dwIndex;
        public string szName;
        /// <summary>
        /// dwPreIndex is a uint of the same type as dwIndex.
        /// </summary>
        public uint dwPreIndex;
        public byte bEventStartType;
        public byte bEventRate;
        public byte bEventTerm;
        public byte bEventCount;
        public byte bBattleType;
        public ushort wNpcIndex01;
        public ushort wNpcIndex02;
        public ushort wNpcIndex03;
        public ushort wNpcIndex04;
        public ushort wNpcIndex05;
        public ushort wNpcIndex06;
        public ushort wNpcIndex07;
        public ushort wNpcIndex08;
        public ushort wNpcIndex09;
        public ushort wNpcIndex10;
        public ushort wNpcRate01;
        public ushort wNpcRate02;
        public ushort wNpcRate03;
        public ushort wNpcRate04;
        public ushort wNpcRate05;
        public ushort wNpcRate06;
        public ushort wNpcRate07;
        public ushort wNpcRate08;
        public ushort wNpcRate09;
        public ushort wNpcRate10;
        public ushort wEventZoneID;
		public byte bDropType;         //드롭리워드 타입. 0:아이템드롭 1:물품교환리워드 2:메니큐어
        public string SzDialogType;    // 랜덤 이벤트 시작 시 사용할 대화타입.
        public byte bFieldEvent;        // 전투에서 필드 전투인지 방 전투인지 구분.. 방 전투에만 한가함..


        /// <summary>
        /// True when bFieldEvent equals FIELD or ROOM_FIELD. Each enum member is cast to byte
        /// before the comparison, so a match works only while that member's value fits in a byte.
        /// </summary>
        public bool IsFieldEvent()
        {
            return (bFieldEvent == (byte)CsRandomEventManager.NPCS_STARTTYPE.FIELD || bFieldEvent == (byte)CsRandomEventManager.NPCS_STARTTYPE.ROOM_FIELD);
        }

        /// <summary>
        /// True for ROOM or ROOM_FIELD, so a ROOM_FIELD row answers true to both predicates. A
        /// value matching none of the three members answers false to both, so !IsFieldEvent() does
        /// not imply a room event.
        /// </summary>
        public bool IsRoomEvent()
        {
            return (bFieldEvent == (byte)CsRandomEventManager.NPCS_STARTTYPE.ROOM || bFieldEvent == (byte)CsRandomEventManager.NPCS_STARTTYPE.ROOM_FIELD);
        }
    }
    
    /// <summary>
    /// Rank grade row with five numbered signed int pairs, each listing its max before its min. The
    /// class does not check their order.
    /// </summary>
    [System.Serializable]
    public class RANK_TABLE
    {
        public ushort wGradIndex;
        public string szName;
        public int nMaxRank1;
        public int nMinRank1;
        public int nMaxRank2;
        public int nMinRank2;
        public int nMaxRank3;
        public int nMinRank3;
        public int nMaxRank4;
        public int nMinRank4;
        public int nMaxRank5;
        public int nMinRank5;
        /// <summary>
        /// dwTotalscore is uint and byTotalRatio a byte, so the ratio is a whole number from 0 to
        /// 255.
        /// </summary>
        public uint dwTotalscore;
        public byte byTotalRatio;
    }
}
