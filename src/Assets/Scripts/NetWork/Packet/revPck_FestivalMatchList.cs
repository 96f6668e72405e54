/*
 * byCount, then FestivalMatch entries of an Int32 sid and a byDead byte, 5 bytes each, with no
 * count of their own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_FestivalMatchList
{
	public byte byCount;
	public List<FestivalMatch> festivalMatchList = new List<FestivalMatch>();

	[StructLayout(LayoutKind.Sequential)]
	public class FestivalMatch
	{
		public Int32 dwSid;
		public byte byDead;
	}
}
