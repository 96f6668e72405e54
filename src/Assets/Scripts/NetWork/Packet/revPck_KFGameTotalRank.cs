/*
 * An Int32 count and a list of KFTotalRanking entries; the count is kept apart from the list size.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_KFGameTotalRank
{
	public Int32 dwCount;
	public List<KFTotalRanking> KFTotalRankingList = new List<KFTotalRanking>();
}
