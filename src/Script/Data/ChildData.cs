/*
 * Holds one daughter's state as public fields that other code fills and reads, plus a few values
 * derived from them. Ability values are read through GetValue, which turns a missing entry into 0,
 * so Waist and BodyType always work on integers. The string helpers turn stored codes for blood,
 * horoscope, diet, hope and ending job type into display text through StringDefine, TableHelper
 * and the ending table. Diet, hope and ending job codes that are out of range or not found give an
 * empty string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 딸 데이터: 이름, 나이, 생일, 능력치, 상태, 버프, 엔딩 점수, 월간 정산 기록.
public class ChildData
{
    public int ucid;
    public string name = string.Empty;
    public byte age;
    /// <summary>
    /// Default dates used until real values are set; AddDate moves curDate forward one day per
    /// call.
    /// </summary>
    public DateTime birthday = new DateTime(1200, 1, 1);
    public DateTime curDate = new DateTime(1210, 1, 1);
    public byte blood;
    public byte horoscope;

    public byte hairType;
    public byte hairColor;
    public byte skinColor;
    public byte eyeColor;
    public byte TatooType;
    public int nCustomEyeShadow;
    public int nCustomEyelashes;
    public int nCustomBrush;
    public int nCustomLib;
    public int nCustomFace;
    public int nCustomEyeBrowClr;

    public Ability ability = new Ability();
    public Ability abilityBase = new Ability();
    public List<buffData> buffList = new List<buffData>();
    public InvitedDaughters roomInvite = new InvitedDaughters();
    /// <summary>
    /// Monthly change records grouped by MonthlyStatType.
    /// </summary>
    public Dictionary<MonthlyStatType, List<MonthlyStat>> monthlyStatContainer = new Dictionary<MonthlyStatType, List<MonthlyStat>>();
    public MonthData monthData = new MonthData();
    public Vector3 position;

    public byte Disease;
    public byte Misdeed;
    public byte Love;
    public byte byHopeSelect;
    public byte byDietType;
    public byte byBreastUpCnt;
    public short actingPower;
    public int dwHP;
    public int dwMP;
    public int dwMaxHP;
    public int dwMaxMP;
    public int pierroCount;

    public byte[] byAniRepeat = new byte[5];
    public byte byAniRepeatSlotCount;
    public bool bAniRepeatPlayFlag;
    public bool bGroupDanceFlag;

    public byte festivalType;
    public byte festivalTypeRival;
    public int festivalRivalID;

    public DateTime communicationDate;
    public DateTime moneyDate;
    public DateTime preachingDate;
    public DateTime manConnectionDate;
    public bool bCommunication;
    public bool bPocketMoney;
    public bool bPreaching;
    public bool bManConnection;
    public bool bAgeUpDirty;
    public bool bRouletteMode;
    public bool bRewardPackageItem;
    public int nRewardPackageCount;

    public int endingid;
    public int weddingid;
    public int targetEndingid;
    public int nBasicScore;
    public int nWeddingScore;
    public int nJobScore;
    public int nSuccessScore;
    public int nTotalScore;
    public int nFirstEndingScore;
    public int nDaughterScore;
    public int nItemEndingScore;
    /// <summary>
    /// Holds one detail score per ABILITY entry, sized by ABILITY.MAX.
    /// </summary>
    public int[] nDetailscore = new int[(int)ABILITY.MAX];

    int GetValue(int type)
    {
        object value = ability.GetAbility(type);
        // A missing ability reads as 0.
        return value != null ? Convert.ToInt32(value) : 0;
    }

    // 허리(cm): 키의 0.38 배를 비만도(몸무게 / 표준 체중)로 늘리고 줄인다.
    public int Waist
    {
        get
        {
            // Height and weight are stored scaled: height / 100 and weight / 1000 give the values
            // used here.
            float height = GetValue(AbilityType.Height) * 0.01f;
            float weight = GetValue(AbilityType.Weight) * 0.001f;
            // A height of 100 or less would make the standard weight zero or negative, so it
            // returns 0.
            if (height <= 100.0f)
                return 0;
            // Example: height 15000 and weight 45000 give 150 and 45; the standard weight is (150
            // - 100) * 0.85 = 42.5, so 150 * 0.38 * 45 / 42.5 ≈ 60.35, truncated to 60.
            return (int)(height * 0.38f * (weight / ((height - 100.0f) * 0.85f)));
        }
    }

    public void AddDate()
    {
        curDate = curDate.AddDays(1);
    }

    public string BloodName()
    {
        return StringDefine.BloodName(blood);
    }

    public string HoroscopeName()
    {
        return TableHelper.HoroscopeName(horoscope);
    }

    // 키 구간의 몸무게 범위로 마름(213), 보통(214), 비만(215)
    public string BodyType()
    {
        int height = GetValue(AbilityType.Height);
        // Any scale state other than thin or fat reads as normal.
        switch (TableHelper.GetScaleState(TableHelper.GetHeightIndex(height), GetValue(AbilityType.Weight)))
        {
            case CharacterScale.SCALE_STATE.eThin:
                return StringDefine.Get(213);
            case CharacterScale.SCALE_STATE.eFat:
                return StringDefine.Get(215);
        }
        return StringDefine.Get(214);
    }

    // 식습관 (DietType 1 ~ 4, 문자열 4011 ~ 4014)
    public string GetDietType()
    {
        // Codes outside DietType.Normal to DietType.Diet give an empty string; inside the range,
        // code 2 maps to string 4012.
        if (byDietType < (byte)DietType.Normal || byDietType > (byte)DietType.Diet)
            return string.Empty;
        return StringDefine.Get(4010 + byDietType);
    }

    // 소질 (직업 종류 1 ~ 4: 전사, 마법, 사교, 가사 평가)
    static string GetJobTypeName(int jobType)
    {
        if (jobType < 1 || jobType > 4)
            return string.Empty;
        // Depends on the four estimate abilities being consecutive: 1 gives WarriorEstimate, and 4
        // gives WarriorEstimate + 3.
        return Ability.GetAbilityString(AbilityType.WarriorEstimate + jobType - 1);
    }

    public string GetHopeSelect()
    {
        return GetJobTypeName(byHopeSelect);
    }

    public string GetJobTypeFromPMOEndingID(int endingID)
    {
        GameTableStruct.PMO_ENDING_TABLE tbl = null;
        // An ending id not found in the table gives an empty string.
        if (Managers.table.m_tbl_Ending.TryGetValue(endingID, out tbl))
            return GetJobTypeName(tbl.bJobType);
        return string.Empty;
    }

    public string GetJobNameFromPMOEndingID(int endingID)
    {
        return TableHelper.GetEndingJobName(endingID);
    }
}
