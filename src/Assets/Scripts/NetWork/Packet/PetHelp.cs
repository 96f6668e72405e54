/*
 * Two bytes, then byLen, which sizes the account string.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class PetHelp
{
	public byte bySlot;
	public byte byCheck;
	public byte byLen;
	public string szAccount;
}
