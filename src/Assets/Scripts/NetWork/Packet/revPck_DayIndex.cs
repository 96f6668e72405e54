/*
 * Declares the schedule-progress reply and its nested records, plus two small packets for acting
 * power and day index. revPck_ScheduleProgress holds a list of ProgressAblility entries, and each
 * of those holds its own list of ScheduleEvent entries, so one reply nests lists two levels deep.
 * Every list is created empty along with its owner, so code can add to it without a null check.
 * Each list has a byte count field declared just before it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class ScheduleEvent
{
    public Int32 dwEventID;
    public Int32 dwNPCID;
}//end class ScheduleEvent

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class ScheduleBuff
{
    public byte byIndex;
    public Int16 wValue;
}//end class ScheduleBuff

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class ProgressAblility
{
    public Int32 dwDayIndex;
    public Int32 dwActionID;
    public byte byResult;
    public byte byMessage;
    public Int32 nMoney;
    /// <summary>
    /// The six ability slots are stored as separate type and value field pairs, not as an array.
    /// Adding a seventh slot means adding a new pair here, before byEventCount.
    /// </summary>
    public byte byAbilityType1;
    public Int16 sValue1;
    public byte byAbilityType2;
    public Int16 sValue2;
    public byte byAbilityType3;
    public Int16 sValue3;
    public byte byAbilityType4;
    public Int16 sValue4;
    public byte byAbilityType5;
    public Int16 sValue5;
    public byte byAbilityType6;
    public Int16 sValue6;
    public byte byEventCount;

    public List<ScheduleEvent> ScheduleEventList = new List<ScheduleEvent>();
}//end class ProgressAblility

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class ProgressItemAblility
{
    public byte byAbliType;
    public Int16 sValue;
}//end class ProgressItemAblility


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ScheduleProgress
{
    public Int32 nCost;
    public Int32 nDietCost;
    public byte byRealDayCount;
    public byte byDayCount;

    public List<ProgressAblility> ScheduleActList = new List<ProgressAblility>();

    public Int32 nMoney;
    public byte byItemAbilCount;

    public List<ProgressItemAblility> ScheduleItemAbilList = new List<ProgressItemAblility>();

    public byte byAfterScheduleEventCount;
    
    public List<ScheduleEvent> AfterScheduleEventList = new List<ScheduleEvent>();

    public byte byMiniGame;     // 미니게임 유무
    
    public byte byEffectCnt;
    public List<ScheduleBuff> EffectBuffList = new List<ScheduleBuff>();
    
    public byte byRuby;
}//end class revPck_ScheduleProgress


[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ScheduleActPower
{
    /// <summary>
    /// All three acting-power values are Int16, so each stays within -32768 to 32767.
    /// </summary>
    public Int16 wMaxActingPower;
    public Int16 wActingPower;
    public Int16 wRemainSec;
}//end class revPck_ScheduleActPower

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_DayIndex
{
    public Int32 dwDayIndex;
}//end class revPck_DayIndex
