/*
 * Result byte, pet slot byte, then an Int32 item ID.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_PetAddPetFood
{
	public byte byResult;
	public byte byPetSlot;
	public Int32 dwItemID;
}
