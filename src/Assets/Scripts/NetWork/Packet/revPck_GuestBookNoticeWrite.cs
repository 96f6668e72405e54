/*
 * Sequential layout: a result byte, a length byte, then the notice string.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_GuestBookNoticeWrite
{
	public byte byResult;
	public byte byNoticeLen;
	public string szNotice;
}
