/*
 * byCount, then AlbumInfo entries, each an Int32 ending id and a name sized by the byte before it,
 * so an entry with a 6-byte name takes 11 bytes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_EndingReadAlbum
{
	public byte byCount;
	public List<AlbumInfo> listAlbumInfo = new List<AlbumInfo>();

	[StructLayout(LayoutKind.Sequential)]
	public class AlbumInfo
	{
		public Int32 endingId;
		public byte byNameLen;
		public string daughterName;
	}
}
