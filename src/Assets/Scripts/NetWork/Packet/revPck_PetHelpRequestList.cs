/*
 * Count byte and a list of PetHelpRequest entries, kept separately in this class.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_PetHelpRequestList
{
	public byte byCount;
	public List<PetHelpRequest> listPetHelpRequest = new List<PetHelpRequest>();
}
