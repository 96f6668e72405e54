/*
 * An Int32 count and a list of KFLastRanking entries; the count is kept apart from the list size.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_KFLastRank
{
	public Int32 dwCount;
	public List<KFLastRanking> KFLastRankingList = new List<KFLastRanking>();
}
