/*
 * Account string after a length byte, then a count byte and a PetHelp list.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_PetLoadPetHelp
{
	public byte byLen;
	public string szAccount;
	public byte byCount;
	public List<PetHelp> listPetHelp = new List<PetHelp>();
}
