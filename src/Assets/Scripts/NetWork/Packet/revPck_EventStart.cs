/*
 * The event index and NPC id as two Int32 values, 8 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_EventStart
{
	public Int32 dwEventIndex;
	public Int32 dwNPCID;
}
