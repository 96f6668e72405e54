/*
 * Four Int32 counters in sequential order, then a length byte and a notice string.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_GuestBookVisitorCount
{
	public Int32 dwTotalCount;
	public Int32 dwFriendTodayCount;
	public Int32 dwGuestTodayCount;
	public Int32 dwTotalMessageCount;
	public byte byNoticeLen;
	public string szNotice;
}
