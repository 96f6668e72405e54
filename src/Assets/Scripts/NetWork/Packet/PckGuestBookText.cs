/*
 * Id and time as Int32 values, then the writer account and family name strings, a sex byte and a
 * message string, each string sized by the byte before it.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class PckGuestBookText
{
	public Int32 dwID;
	public Int32 dwTime;
	public byte byWriterAccountLen;
	public string szWriterAccount;
	public byte byFamilyNameLen;
	public string szFamilyName;
	public byte bySex;
	public byte byMessageLen;
	public string szMessage;
}
