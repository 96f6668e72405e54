/*
 * Two Int16 ids and eight Int32 scores, then DetailScore with ABILITY.MAX Int32 entries. That
 * array has no fixed count by name, so its allocated length alone sets its size.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_Ending
{
	public Int16 wEndingId;
	public Int16 wWeddingId;
	public Int32 nBasicScore;
	public Int32 nWeddingScore;
	public Int32 nJobScore;
	public Int32 nSuccessScore;
	public Int32 nTotalScore;
	public Int32 nFirstEndingScore;
	public Int32 nDaughterScore;
	public Int32 nItemScore;
	public Int32[] DetailScore = new Int32[(int)ABILITY.MAX];
}
