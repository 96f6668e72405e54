/*
 * Outgoing packet with a single Int16 slot.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_TentReturn
{
	public Int16 sSlot;
}
