/*
 * Count byte and a list of InviteDaughterFeature entries, kept separately in this class.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_InviteDaughterFeature
{
	public byte byCount;
	public List<InviteDaughterFeature> InviteList = new List<InviteDaughterFeature>();
}
