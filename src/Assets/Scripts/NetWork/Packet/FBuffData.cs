/*
 * An item id and a count, then four option-byte and Int32-value pairs, 28 bytes in all;
 * revPck_FBuffList holds exactly two of these.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class FBuffData
{
	public Int32 dwItemID;
	public Int32 dwRemainCount;
	public byte byOption1;
	public Int32 nValue1;
	public byte byOption2;
	public Int32 nValue2;
	public byte byOption3;
	public Int32 nValue3;
	public byte byOption4;
	public Int32 nValue4;
}
