/*
 * Two Int32 rank values, then the same strings, emblem byte and two scores as KFLastRanking, then
 * a final Int32 total.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class KFTotalRanking
{
	public Int32 dwRealRank;
	public Int32 dwRank;
	public byte byKakaoIdLen;
	public string strKakaoId;
	public byte byFamilyNameLen;
	public string strFamilyName;
	public byte byNameGirl1Len;
	public string strNameGirl1;
	public byte byNameGirl2Len;
	public string strNameGirl2;
	public byte wEmblem;
	public Int32 dwScore1;
	public Int32 dwScore2;
	public Int32 dwTotalScore;
}
