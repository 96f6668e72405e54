using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class RestMenu
{
    public Int32 dwActionID;
}//end class RestMenu

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_RestMenu
{
    public byte byState;
    /// <summary>
    /// One byte, so at most 255; it sits just before restMenuList.
    /// </summary>
    public byte byCount;

    public List<RestMenu> restMenuList = new List<RestMenu>();
}//end class revPck_RestMenu

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_PierroCount
{
    
    public Int16 sPierroCount;

}//end class revPck_PierroCount
