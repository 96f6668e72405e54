/*
 * A single Int32 NPC id, 4 bytes.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_First_Talk
{
	public Int32 dwNpcID;
}
