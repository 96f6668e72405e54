/*
 * The title's width is a two-byte Int16, while the account's width is a single byte.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revFriendReqTitle
{
	public byte byAccountLen;
	public string strAccount;
	public Int16 wTitleLen;
	public string strTitle;
}
