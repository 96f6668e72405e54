/*
 * The body is only the diet type, as one byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_Diet
{
	public byte byDietType;
}
