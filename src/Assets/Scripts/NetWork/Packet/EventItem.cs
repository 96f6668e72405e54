/*
 * Fixed-width entry: the Int32 fields take 4 bytes each, the two Int16 limits take 2 each and the
 * bytes take 1, for 22 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class EventItem
{
	public Int32 dwItemID;
	public byte bCostType;
	public Int32 dwBuyPrice;
	public Int32 dwTermStartDate;
	public Int32 dwTermEndDate;
	public Int16 sSeverLimitCount;
	public Int16 sPrivateLimitMax;
	public byte byPrivateLimitIndex;
}
