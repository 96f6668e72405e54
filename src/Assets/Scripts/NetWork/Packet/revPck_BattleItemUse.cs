/*
 * Exactly two BattleInfo entries, 24 bytes, because battleArr has a fixed count of 2.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_BattleItemUse
{
	public BattleInfo[] battleArr = new BattleInfo[2];
}
