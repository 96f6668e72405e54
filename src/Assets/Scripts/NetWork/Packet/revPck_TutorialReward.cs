/*
 * Two byte amounts followed by an Int32 money value.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_TutorialReward
{
	public byte byRuby;
	public byte byTiara;
	public Int32 dwMoney;
}
