/*
 * Result byte, a length byte, then an account string.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_PetHelpRequest
{
	public byte byResult;
	public byte byLen;
	public string szAccount;
}
