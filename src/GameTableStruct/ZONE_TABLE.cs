/*
 * Serializable zone row: a ushort zone id and name, type bytes, room count, scene, minimap,
 * loading image and BGM names, a float X/Y/Z position with direction, a second id, and a float X/Z
 * pair with an accuracy byte.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class ZONE_TABLE
    {
	    public ushort zoneid;
	    public string szname;
	    public byte byIndunType;
	    public ushort wRoomCount;
	    public byte byMachineID;
	    public byte byZoneType;
	    public string szSceneFile;
	    public string szMapMini;
        public string szLoadingImage;
	    public string szBGM;
	    public ushort wLevelID;
	    public byte bySummonType;
	    public float fX;
	    public float fY;
	    public float fZ;
	    public ushort wDirection;
	    public ushort wID;
	    public float fmX;
	    public float fmZ;
	    public byte byAccuracy;
	    public ZONE_TABLE() 
	    {
	    }
    }
}
