/*
 * A single Int32 event index, 4 bytes.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_EventFirstLogin
{
	public Int32 dwEventIndex;
}
