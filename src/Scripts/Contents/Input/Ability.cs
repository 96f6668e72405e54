/*
 * Stores ability values by type id as boxed numbers. Each type is marked as a 16-bit word, except
 * Breast, Hip, Height and Weight, which are 32-bit dwords. AddAbility changes only values already
 * stored through SetAbility, and the static helpers pass through to AbilityType and StringDefine.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ability
{
    public int dwAbilityCount = 0;
    Dictionary<int, object> Abilitylist = new Dictionary<int, object>();
    Dictionary<int, string> datatype = new Dictionary<int, string>();
    int[] dwordtype = { AbilityType.Breast, AbilityType.Hip, AbilityType.Height, AbilityType.Weight };

    public Ability()
    {
        for (int i = 0; i < AbilityType.AbilityCount; i++)
            datatype[i] = "word";
        for (int i = 0; i < dwordtype.Length; i++)
            datatype[dwordtype[i]] = "dword";
    }

    public void SetAbility(int type, object oValue)
    {
        this.Abilitylist[type] = oValue;
    }

    public object GetAbility(int type)
    {
        object result;
        if (this.Abilitylist.TryGetValue(type, out result))
        {
            return result;
        }
        return null;
    }

    public void AddAbility(int type, short addValue)
    {
        if (!this.Abilitylist.ContainsKey(type))
        {
            return;
        }
        // Unboxing needs the exact stored type: a word entry must hold a short and a dword entry
        // an int, or the cast throws InvalidCastException.
        string text = this.datatype[type];
        switch (text)
        {
        case "word":
            // The sum is cast back to short so the entry keeps its stored type.
            this.Abilitylist[type] = (short)((short)this.Abilitylist[type] + addValue);
            return;
        case "dword":
            this.Abilitylist[type] = (int)this.Abilitylist[type] + (int)addValue;
            return;
        }
    }

    public bool IsAbilityDword(int type)
    {
        if (!this.datatype.ContainsKey(type))
        {
            return false;
        }
        return this.datatype[type] == "dword";
    }

    public static string GetAbilityString(int type)
    {
        // Ability names are at string id 10000 plus the type; for example, Strength (2) reads id
        // 10002.
        return StringDefine.Get(type + 10000);
    }

    public static string GetLimitAbilityString(int type)
    {
        return AbilityType.GetLimitAbilityString(type);
    }

    public static int GetAbilityAddOnType(int type)
    {
        return AbilityType.GetAbilityAddOnType(type);
    }

    public static int GetAbilityLimit(int type)
    {
        return AbilityType.GetAbilityLimit(type);
    }
}
