/*
 * Outgoing slot byte, then an account string after a length byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_PetHelpCheck
{
	public byte bySlot;
	public byte byLen;
	public string szAccount;
}
