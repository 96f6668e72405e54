/*
 * A one-byte length that sizes the account string, then a 4-byte score.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class EndingRank
{
	public byte byAccountLen;
	public string szAccount;
	public Int32 dwScore;
}
