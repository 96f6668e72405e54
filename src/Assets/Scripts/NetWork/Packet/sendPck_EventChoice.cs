/*
 * Outgoing Int32 event index followed by a choice byte.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_EventChoice
{
	public Int32 dwEventIndex;
	public byte byChoice;
}
