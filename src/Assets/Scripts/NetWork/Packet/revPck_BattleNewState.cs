/*
 * Four state bytes, then the two BattleInfo entries that the battleArr name fixes, 28 bytes in
 * all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_BattleNewState
{
	public byte byBattleType;
	public byte byBattleState;
	public byte byFestivalRound;
	public byte byFestivalState;
	public BattleInfo[] battleArr = new BattleInfo[2];
}
