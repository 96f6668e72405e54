/*
 * Outgoing account string after a length byte, then a slot byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_PetHelp
{
	public byte byLen;
	public string szAccount;
	public byte bySlot;
}
