/*
 * Holds the fields of a character-load reply: an error code, a family name with its length byte,
 * parent fields, a list of Daughter records and two ending arrays. Both classes only hold data and
 * have no methods. Sequential layout keeps the fields in the order they are declared.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class Daughter
{
    public byte byRoomNum;
    public Int32 sUID;
    public byte byNameLength;
	public string strName;
    public Int16 sZoneID;
    public Int16 sRoomID;
    public byte byDaughterAge;
    public Int32 nEndingIndex;
    public byte byDeathState;
}//end class Daughter

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_Characterload
{
    public Int16 sError;			//user header
    public byte byIsFamily;			//user header
    public byte byFamilyNameLength;			//user header
	public string strFamilyName;	//category data

    public byte parentAge;
    public byte parentM;
    public byte parentD;
    public byte bySlot1;
    public byte bySex;

    public byte byCharNum;

    public List<Daughter> DaughterList = new List<Daughter>();
    
    public byte byGStarAccount;
    /// <summary>
    /// Both ending arrays start as eight zero-filled entries, so valid indexes run from 0 to 7.
    /// </summary>
    public Int32[] endingIndex = new Int32[8];
	public Int32[] endingIndex2 = new Int32[8];
	public Int32 dwUCID;
    public byte byEndingCheck;
}//end class revPck_Characterload
