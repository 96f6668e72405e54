/*
 * Outgoing three Int32 schedule values in declaration order.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_MonthlySchedule
{
	public Int32 dwSchedule1;
	public Int32 dwSchedule2;
	public Int32 dwSchedule3;
}
