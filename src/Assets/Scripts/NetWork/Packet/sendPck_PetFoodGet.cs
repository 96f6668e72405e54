/*
 * Outgoing slot byte followed by an Int32 ruby amount.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_PetFoodGet
{
	public byte bySlot;
	public Int32 dwUseRuby;
}
