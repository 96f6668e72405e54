/*
 * Count byte plus a list of PckGuestBookText; nothing here ties the two together.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_GuestBookTextList
{
	public byte byCount;
	public List<PckGuestBookText> listGuestBookText = new List<PckGuestBookText>();
}
