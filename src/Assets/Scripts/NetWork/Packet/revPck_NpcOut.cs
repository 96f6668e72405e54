/*
 * Holds a single Int32 identifier.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_NpcOut
{
	public Int32 dwSid;
}
