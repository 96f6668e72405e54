/*
 * A result byte, then two strings, each sized by the byte before it.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_EndingUpdateReadFlag
{
	public byte byResult;
	public byte byDeactiveLen;
	public string szDeactive;
	public byte byActiveLen;
	public string szActive;
}
