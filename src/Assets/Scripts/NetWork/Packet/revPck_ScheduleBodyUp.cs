/*
 * Five Int32 values: an ID, then current and previous height and weight.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_ScheduleBodyUp
{
	public Int32 dwSID;
	public Int32 dwHeight;
	public Int32 dwWeight;
	public Int32 dwLastHeight;
	public Int32 dwLastWeight;
}
