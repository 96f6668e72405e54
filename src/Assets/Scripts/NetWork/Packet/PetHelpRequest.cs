/*
 * A single account string, sized by the byte before it.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class PetHelpRequest
{
	public byte byLen;
	public string szAccountID;
}
