using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_SessionLoginUserInfo
{
    public byte strOPTsize;	//user header
    public String strOPT;
    public byte strWebOPTsize;	//user header
    public String strWebOPT;
    /// <summary>
    /// This length is an Int16, while the two sizes above are bytes.
    /// </summary>
    public Int16 strCOPTsize;	//user header
    public String strCOPT;
}//end class revPck_SessionLoginUserInfo
