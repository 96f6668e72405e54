/*
 * Result byte followed by a slot byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_PetFoodDelete
{
	public byte byResult;
	public byte bySlot;
}
