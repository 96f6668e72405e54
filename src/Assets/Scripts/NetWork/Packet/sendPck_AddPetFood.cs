/*
 * Outgoing slot byte, Int32 item ID, then pet slot and inventory type bytes.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_AddPetFood
{
	public byte bySlot;
	public Int32 dwItemID;
	public byte byPetSlot;
	public byte byInvenType;
}
