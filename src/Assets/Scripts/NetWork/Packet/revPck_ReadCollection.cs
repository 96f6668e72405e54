/*
 * Count byte and a list of CollectionItem entries; the count is not derived from the list.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_ReadCollection
{
	public byte byCount;
	public List<CollectionItem> listCollection = new List<CollectionItem>();
}
