/*
 * Count byte and a list of InviteDaughterInfo entries; the count is not derived from the list.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_InviteDaughterList
{
	public byte byCount;
	public List<InviteDaughterInfo> InviteList = new List<InviteDaughterInfo>();
}
