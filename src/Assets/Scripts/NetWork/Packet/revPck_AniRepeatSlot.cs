/*
 * A result byte and a slot count byte, two bytes in all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_AniRepeatSlot
{
	public byte byResult;
	public byte bySlotCount;
}
