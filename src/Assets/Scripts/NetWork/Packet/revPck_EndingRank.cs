/*
 * byLast and byCount bytes, then the EndingRank list, which has no count of its own.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_EndingRank
{
	public byte byLast;
	public byte byCount;
	public List<EndingRank> listEndingRank = new List<EndingRank>();
}
