using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_PetInventory
{
    /// <summary>
    /// This count is an Int16, not a byte, so it reaches 32767; it sits just before EquipList.
    /// </summary>
    public Int16 sItemCount;	//user header

    public List<EquipItem> EquipList = new List<EquipItem>();
}//end class revPck_PetInventory

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_Inventory
{
    /// <summary>
    /// Gold comes first here; the pet inventory has no gold field.
    /// </summary>
    public Int32 dwGold;
    public Int16 sItemCount;	//user header

    public List<EquipItem> EquipList = new List<EquipItem>();
}//end class revPck_Inventory
