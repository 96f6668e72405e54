/*
 * Keeps one month's record per family: the abilities and family point at the start of the month,
 * plus the gold and items gained since then. The record is saved as XML in PlayerPrefs.
 * CurrentMonthData either loads the saved record or takes a snapshot of the live values and saves
 * it. GetMonthDelta subtracts that snapshot from the live values. AddGold and AddItem first call
 * Sync, so that even a fresh instance picks up the saved record, and then save the whole object
 * again.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

// 월간 정산 기록: 달 초의 능력치와 가족 포인트, 한 달 동안 받은 골드(수입, 지출)와 아이템. 가족별로 PlayerPrefs 에 저장한다.
public class MonthData
{
    /// <summary>
    /// One item entry: Type holds the item ID and Value holds the running count summed by AddItem.
    /// </summary>
    public class DataValue
    {
        public int Type;
        public int Value;
    }

    /// <summary>
    /// Indexed by the AbilityType constants, so abilities[AbilityType.Strength] is the
    /// start-of-month strength that the Last* properties read back.
    /// </summary>
    public int[] abilities = new int[AbilityType.AbilityCount];
    public int LastFamilyPoint;
    public int income;
    /// <summary>
    /// AddGold adds negative amounts here unchanged, so expense is zero or below; for example,
    /// AddGold(-300) and then AddGold(-200) leave it at -500.
    /// </summary>
    public int expense;
    public List<DataValue> listItem = new List<DataValue>();

    /// <summary>
    /// Private, so XmlSerializer neither writes nor restores it; it only marks whether this
    /// instance already mirrors the saved record.
    /// </summary>
    bool bLoaded;

    public int LastStamina { get { return abilities[AbilityType.Stamina]; } }
    public int LastStrength { get { return abilities[AbilityType.Strength]; } }
    public int LastIntelligence { get { return abilities[AbilityType.Intelligence]; } }
    public int LastGrace { get { return abilities[AbilityType.Grace]; } }
    public int LastCharm { get { return abilities[AbilityType.Charm]; } }
    public int LastMorality { get { return abilities[AbilityType.Morality]; } }
    public int LastFaith { get { return abilities[AbilityType.Faith]; } }
    public int LastDestiny { get { return abilities[AbilityType.Destiny]; } }
    public int LastSensitivity { get { return abilities[AbilityType.Sensitivity]; } }
    public int LastStress { get { return abilities[AbilityType.Stress]; } }
    public int LastAttackskill { get { return abilities[AbilityType.Attackskill]; } }
    public int LastAttackpower { get { return abilities[AbilityType.Attackpower]; } }
    public int LastDefence { get { return abilities[AbilityType.Defence]; } }
    public int LastMagicskill { get { return abilities[AbilityType.Magicskill]; } }
    public int LastMagicpower { get { return abilities[AbilityType.Magicpower]; } }
    public int LastMagicdefence { get { return abilities[AbilityType.Magicdefence]; } }
    public int LastManner { get { return abilities[AbilityType.Manner]; } }
    public int LastArt { get { return abilities[AbilityType.Art]; } }
    public int LastSpeech { get { return abilities[AbilityType.Speech]; } }
    public int LastCook { get { return abilities[AbilityType.Cook]; } }
    public int LastCleaning { get { return abilities[AbilityType.Cleaning]; } }
    public int LastPersonality { get { return abilities[AbilityType.Personality]; } }
    public int LastMotherhood { get { return abilities[AbilityType.Motherhood]; } }

    /// <summary>
    /// The family key is appended, so each family has its own record under a separate PlayerPrefs
    /// entry.
    /// </summary>
    static string Key
    {
        get { return "MonthData" + Managers.FamilyData.GetFamilyKey(); }
    }

    public static bool HasKey()
    {
        return PlayerPrefs.HasKey(Key);
    }

    /// <summary>
    /// A missing or empty entry leaves data exactly as it was passed in, and Sync relies on this to
    /// detect "no record" through a null that stays null.
    /// </summary>
    public static void Load(ref MonthData data)
    {
        string str = PlayerPrefs.GetString(Key, string.Empty);
        if (str == string.Empty)
            return;

        XmlSerializer sr = new XmlSerializer(typeof(MonthData));
        using (StringReader srFile = new StringReader(str))
        {
            data = (MonthData)sr.Deserialize(srFile);
        }
        // Set by hand after deserializing, because the private flag always comes back false.
        data.bLoaded = true;
    }

    /// <summary>
    /// Replaces the caller's reference with an unloaded instance; later AddGold or AddItem calls
    /// find no key and drop their input until CurrentMonthData starts a new month.
    /// </summary>
    public static void Clear(ref MonthData data)
    {
        PlayerPrefs.DeleteKey(Key);
        PlayerPrefs.Save();
        data = new MonthData();
    }

    // 이번 달 기록이 없으면 지금의 능력치와 가족 포인트로 시작한다.
    public static void CurrentMonthData(ref MonthData data)
    {
        if (HasKey())
        {
            Load(ref data);
            return;
        }

        // No saved record exists, so the current ability values and family point become the
        // month's baseline, and that baseline is saved at once.
        data = new MonthData();
        Ability ability = Managers.FamilyData.child.ability;
        for (int i = 0; i < data.abilities.Length; ++i)
            data.abilities[i] = GetValue(ability, i);
        data.LastFamilyPoint = (int)Managers.FamilyData.familyPoint;
        data.bLoaded = true;
        data.Save();
    }

    /// <summary>
    /// A null ability value counts as 0.
    /// </summary>
    static int GetValue(Ability ability, int type)
    {
        object value = ability.GetAbility(type);
        return value != null ? Convert.ToInt32(value) : 0;
    }

    // 달 초부터 지금까지의 능력치, 가족 포인트 변화
    public MonthData GetMonthDelta()
    {
        // Only abilities and LastFamilyPoint are filled in; income, expense and listItem stay
        // empty. Example: a start strength of 50 and a live strength of 62 give a delta of 12.
        MonthData delta = new MonthData();
        Ability ability = Managers.FamilyData.child.ability;
        for (int i = 0; i < abilities.Length; ++i)
            delta.abilities[i] = GetValue(ability, i) - abilities[i];
        delta.LastFamilyPoint = (int)Managers.FamilyData.familyPoint - LastFamilyPoint;
        return delta;
    }

    public void AddGold(int gold)
    {
        // If no month has been started, the gold is not recorded at all.
        if (!Sync())
            return;

        if (gold >= 0)
            income += gold;
        else
            expense += gold;
        Save();
    }

    public void AddItem(int itemID, int count)
    {
        if (!Sync())
            return;

        // Counts for the same item ID are merged into one entry; a negative count lowers the
        // total.
        DataValue item = listItem.Find(data => data.Type == itemID);
        if (item == null)
        {
            item = new DataValue();
            item.Type = itemID;
            listItem.Add(item);
        }
        item.Value += count;
        Save();
    }

    // 이 달의 저장된 기록을 읽어 온다 (달을 시작하지 않았으면 false).
    bool Sync()
    {
        if (bLoaded)
            return true;

        MonthData saved = null;
        Load(ref saved);
        if (saved == null)
            return false;

        abilities = saved.abilities;
        LastFamilyPoint = saved.LastFamilyPoint;
        income = saved.income;
        expense = saved.expense;
        listItem = saved.listItem;
        bLoaded = true;
        return true;
    }

    void Save()
    {
        // Only public fields are serialized; the Last* properties have getters only and are
        // skipped.
        XmlSerializer xs = new XmlSerializer(typeof(MonthData));
        StringBuilder sb = new StringBuilder();

        using (XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb)))
        {
            xs.Serialize(writer, this);
            PlayerPrefs.SetString(Key, sb.ToString());
            PlayerPrefs.Save();
        }
    }
}
