/*
 * Outgoing packet with a single Int32 event index.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_EventEnd
{
	public Int32 dwEventIndex;
}
