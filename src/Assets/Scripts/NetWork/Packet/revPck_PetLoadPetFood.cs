/*
 * Account string after a length byte, then a count byte and a PetFood list.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_PetLoadPetFood
{
	public byte byLen;
	public string szAccount;
	public byte byCount;
	public List<PetFood> listPetFood = new List<PetFood>();
}
