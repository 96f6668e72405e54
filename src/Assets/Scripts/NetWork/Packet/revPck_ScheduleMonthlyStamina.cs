/*
 * Holds a single Int32 value.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_ScheduleMonthlyStamina
{
	public Int32 nValue;
}
