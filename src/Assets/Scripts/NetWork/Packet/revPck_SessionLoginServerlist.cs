/*
 * Describes the server list in two levels. revPck_SessionLoginServerlist holds a list of
 * ServerGroup entries, and each group holds a list of Serverlist entries with a name, user count,
 * capacity and service byte. Both lists are created empty with their owner, and each has a count
 * field declared before it. The name-length fields here are Int16, not byte.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class ServerGroup
{
    public Int16 servergroupid;
    public Int16 servergroupnameLength;
    public string servergroupname;
    public int servercount;
    public List<Serverlist> arServerlist = new List<Serverlist>(); 
}//end class ServerGroup

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class Serverlist
{
    public Int16 serverid;
    public Int16 servernameLength;
    public string servername;
    public Int32 usercount;
    public Int32 maxuser;
    public byte service;
}//end class Serverlist

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_SessionLoginServerlist
{
    public byte strPCroomInfo;
    public byte strEventInfo;
    public Int16 PCroomIDLength;
	public string strPCroomID;

    public Int16 nGroupCount;
    
    
    public List<ServerGroup> arGroup = new List<ServerGroup>();
    
    public byte byMaintenance;
}//end class revPck_SessionLoginServerlist
