/*
 * An index byte, then the schedule before and after as Int32 values, 9 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_DoNextSchedule
{
	public byte byIndex;
	public Int32 dwScheduleBefore;
	public Int32 dwScheduleAfter;
}
