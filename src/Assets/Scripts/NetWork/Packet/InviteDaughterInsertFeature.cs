/*
 * A result byte followed by a whole InviteDaughterInfo and a whole InviteDaughterFeature, both
 * created at construction so neither is null.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class InviteDaughterInsertFeature
{
	public byte byResult;
	public InviteDaughterInfo info = new InviteDaughterInfo();
	public InviteDaughterFeature feature = new InviteDaughterFeature();
}
