/*
 * Serializable calendar row: a uint index with year, month, day and week-of-day fields.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class CALENDAR_TABLE
    {
	    public uint dwIndex;
	    public ushort wYear;
	    public byte byMonth;
	    public byte byDay;
	    public byte byWeekOfDay;
	    public CALENDAR_TABLE() 
	    {
	    }
    }
}
