using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_SessionLoginGameServer
{
    public byte byServerIndex;	//user header
    /// <summary>
    /// Byte length, so at most 255; it sits right before strIP.
    /// </summary>
    public byte byIPLength;
    public String strIP;
    public Int32 nPort;
}//end class revPck_SessionLoginGameServer
