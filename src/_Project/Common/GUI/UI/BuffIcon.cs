/*
 * Holds the display data for one buff icon, and BuffIconComparer sorts entries by ascending
 * buffType, with equal types comparing as 0. One constructor casts its third argument to int for
 * the type and marks the entry with dwBuffID -1. The other derives the type from a buff table ID
 * and fills usage and tooltip from TableHelper.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuffIconComparer : IComparer<buffData>
{
    public int Compare(buffData type1, buffData type2)
    {
        if (type1.buffType > type2.buffType)
            return 1;

        if (type1.buffType == type2.buffType)
            return 0;

        return -1;
    }
}

public class buffData
{
    public int dwBuffID;
    public int data;
    public int max;
    public int buffType;
    public byte buffUsage;
    public string szToolTip;

    public buffData(int data, int max, BuffIcon buffType)
    {
        // -1 means no table ID; usage and tooltip stay unset for this entry.
        dwBuffID = -1;
        this.data = data;
        this.max = max;
        this.buffType = (int)buffType;
    }

    public buffData(int data, int dwBuffID)
    {
        this.dwBuffID = dwBuffID;
        this.data = data;
        // Offset by 5, so ID 3 becomes type 8, and any entry with type below 5 sorts before table
        // buffs with non-negative IDs.
        this.buffType = ConvertBuffIndex(dwBuffID);
        this.buffUsage = TableHelper.GetBuffUsage(dwBuffID);
        this.szToolTip = TableHelper.GetBuffIconToolTip(dwBuffID);
    }

    private int ConvertBuffIndex(int dwBuff)
    {
        return 5 + dwBuff;
    }
}
