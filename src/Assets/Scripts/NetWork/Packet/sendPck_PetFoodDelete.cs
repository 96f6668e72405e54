/*
 * Outgoing packet with a single slot byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_PetFoodDelete
{
	public byte bySlot;
}
