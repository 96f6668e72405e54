/*
 * Serializable placement row: zone and NPC ids, a float X/Y/Z position, ushort direction, float
 * scale, separate byte R, G and B values each 0 to 255, a scene name, and five numbered MOB id
 * slots.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class NPC_POS_TABLE
    {
	    public ushort wID;
	    public ushort wZoneID;
	    public ushort wNPCID;
	    public float fX;
	    public float fY;
	    public float fZ;
	    public ushort wDirection;
	    public float fScale;
	    public byte bCorR;
	    public byte bCorG;
	    public byte bCorB;
	    public string szScene;
	    public byte bMOBType;
	    public ushort wMOBID01;
	    public ushort wMOBID02;
	    public ushort wMOBID03;
	    public ushort wMOBID04;
	    public ushort wMOBID05;
	    public NPC_POS_TABLE() 
	    {
	    }
    }
}
