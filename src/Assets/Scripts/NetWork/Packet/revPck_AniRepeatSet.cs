/*
 * A result byte and five slot bytes, six bytes in all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_AniRepeatSet
{
	public byte byResult;
	public byte bySlot1;
	public byte bySlot2;
	public byte bySlot3;
	public byte bySlot4;
	public byte bySlot5;
}
