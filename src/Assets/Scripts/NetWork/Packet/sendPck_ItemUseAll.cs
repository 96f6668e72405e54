using System.Runtime.InteropServices;

/// <summary>
/// A single type byte; the class holds nothing else.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class sendPck_ItemUseAll
{
    public byte byType;
}//end class sendPck_ItemUseAll
