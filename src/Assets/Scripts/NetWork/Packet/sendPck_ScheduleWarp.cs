/*
 * Outgoing packet with a single Int32 index.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ScheduleWarp
{
	public Int32 dwIndex;
}
