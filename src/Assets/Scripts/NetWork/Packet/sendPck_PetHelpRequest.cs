/*
 * Outgoing account string placed after a length byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_PetHelpRequest
{
	public byte byLen;
	public string szAccount;
}
