/*
 * A 4-byte index, then a one-byte length that sizes the name string.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class CollectionItem
{
	public Int32 dwEndingIndex;
	public byte byNameLen;
	public string szName;
}
