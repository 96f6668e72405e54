/*
 * Count byte and a list of EventItem entries, kept separately.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_StoreTranOpen
{
	public byte byCount;
	public List<EventItem> eventItemList = new List<EventItem>();
}
