/*
 * A slot byte and two Int32 values, 9 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class PetFood
{
	public byte bySlot;
	public Int32 dwTime;
	public Int32 dwExp;
}
