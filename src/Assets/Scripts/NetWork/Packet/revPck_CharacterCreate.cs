using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout keeps this declared order; each length byte sits just before its string.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_CharacterCreate
{
    public int nUID;					//user header
    public byte byFamilyNameLength;		//user header
	public string strFamilyName;	// data

    public byte byNameLength;			//user header
	public string strName;	// data
}//end class revPck_CharacterCreate
