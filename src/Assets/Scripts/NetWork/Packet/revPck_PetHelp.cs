/*
 * Result byte, slot byte, then an Int32 time value.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_PetHelp
{
	public byte byResult;
	public byte bySlot;
	public Int32 dwTime;
}
