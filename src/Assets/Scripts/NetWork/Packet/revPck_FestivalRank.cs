/*
 * bySelEvent and byCount bytes, then FestivalRankInfo entries of four Int32 values, 16 bytes each;
 * three entries give 2+48 = 50 bytes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_FestivalRank
{
	public byte bySelEvent;
	public byte byCount;
	public List<FestivalRankInfo> festivalRankList = new List<FestivalRankInfo>();

	[StructLayout(LayoutKind.Sequential)]
	public class FestivalRankInfo
	{
		public Int32 dwSid;
		public Int32 nTechniqueScore;
		public Int32 nArtScore;
		public Int32 nFinalScore;
	}
}
