/*
 * The body is only a one-byte result.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_ChangeAppearance
{
	public byte byResult;
}
