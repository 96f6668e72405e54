/*
 * Result and slot bytes, a length byte, then an account string.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_PetHelpCheck
{
	public byte byResult;
	public byte bySlot;
	public byte byLen;
	public string szAccount;
}
