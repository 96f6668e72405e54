using System.Runtime.InteropServices;

/// <summary>
/// The whole class is this single one-byte state value.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_CharacterVersion
{
    public byte byState;
}//end class revPck_CharacterVersion
