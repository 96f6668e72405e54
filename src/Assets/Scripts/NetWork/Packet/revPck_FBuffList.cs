/*
 * Always two FBuffData entries, 56 bytes, because the listFBuffData name fixes the count.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_FBuffList
{
	public FBuffData[] listFBuffData = new FBuffData[2];
}
