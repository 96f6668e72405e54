/*
 * Outgoing pair of Int32 values: an SID and an NPC ID.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ClickBoxNpc
{
	public Int32 dwSID;
	public Int32 dwNPCID;
}
