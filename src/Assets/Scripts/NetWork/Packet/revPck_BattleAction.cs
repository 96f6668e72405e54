using System;
using System.Runtime.InteropServices;

// 공격 결과 (SubID = 공격 종류): 맞았는지, 치명타, 맞은 쪽의 피해, 공격 뒤 양쪽 상태
[StructLayout(LayoutKind.Sequential)]
public class revPck_BattleAction
{
	public byte byTurnIndex;
	public byte byHit;
	public byte byCritical;
	public Int32 nDamage;
	public BattleInfo[] battleArr = new BattleInfo[2];
}
