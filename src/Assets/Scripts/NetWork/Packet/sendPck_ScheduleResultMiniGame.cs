/*
 * Outgoing two Int16 amounts followed by three byte counts.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ScheduleResultMiniGame
{
	public Int16 wMoney;
	public Int16 wFamilyPoint;
	public byte byBoxCount1;
	public byte byBoxCount2;
	public byte byEggItemCount;
}
