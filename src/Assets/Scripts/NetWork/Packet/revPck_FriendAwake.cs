/*
 * A result byte, then an account string sized by byLen.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendAwake
{
	public byte byResult;
	public byte byLen;
	public string szAccount;
}
