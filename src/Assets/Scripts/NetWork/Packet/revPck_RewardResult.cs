/*
 * Result byte and Int32 slot, then four pairs, each a byte index followed by an Int32 value.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_RewardResult
{
	public byte byResult;
	public Int32 nSlot;
	public byte byAbilIndex1;
	public Int32 nAblity1;
	public byte byAbilIndex2;
	public Int32 nAblity2;
	public byte byAbilIndex3;
	public Int32 nAblity3;
	public byte byAbilIndex4;
	public Int32 nAblity4;
}
