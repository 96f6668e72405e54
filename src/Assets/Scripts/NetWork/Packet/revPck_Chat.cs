using System;
using System.Runtime.InteropServices;

/// <summary>
/// All chat classes here share one pattern: a length byte, then its string.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ChatRegion
{
    /// <summary>
    /// Only region chat carries sid, between codepage and the name.
    /// </summary>
    public Int32 codepage;     //user header
    public Int32 sid; //user header
    public byte namelen;   //user header
    public string strName;   //user header
    public byte chatlen;   //user header
    public string strChat;   //user header
}//end class revPck_ChatRegion

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ChatPrivate
{
    public Int32 codepage;     //user header
    public byte namelen;   //user header
    public string strName;   //user header
    public byte chatlen;   //user header
    public string strChat;   //user header
}//end class revPck_ChatPrivate

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ChatNotice
{
    /// <summary>
    /// Notice has no codepage or name, only the chat length and text.
    /// </summary>
    public byte chatlen;   //user header
    public string strChat;   //user header
}//end class revPck_ChatNotice

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ChatShout
{
    public Int32 codepage;     //user header
    public byte namelen;   //user header
    public string strName;   //user header
    public byte chatlen;   //user header
    public string strChat;   //user header
}//end class revPck_ChatShout
