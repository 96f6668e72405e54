/*
 * Int32 bonus, five Int16 counts for grades S to D, then a grade byte, an Int32 ending index and
 * an Int32 score.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_ScheduleEndingGradeCount
{
	public Int32 dwBounsStat;
	public Int16 wCountS;
	public Int16 wCountA;
	public Int16 wCountB;
	public Int16 wCountC;
	public Int16 wCountD;
	public byte byEndingGrade;
	public Int32 dwEndingIndex;
	public Int32 dwScore;
}
