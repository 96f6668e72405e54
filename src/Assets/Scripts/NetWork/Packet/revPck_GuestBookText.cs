/*
 * Result byte followed by one PckGuestBookText instance, created with the object.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_GuestBookText
{
	public byte byResult;
	public PckGuestBookText guestBookText = new PckGuestBookText();
}
