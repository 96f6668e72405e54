/*
 * Serializable player position row: a ushort id, float X/Y/Z position and rotation, a collider
 * byte, and a scene name.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class PLAYERPOS_TABLE
    {
	    public ushort nID;
	    public float fPosX;
	    public float fPosY;
	    public float fPosZ;
	    public float fRot;
        public byte byCollider;
	    public string szScene;
	    public PLAYERPOS_TABLE() 
	    {
	    }
    }
}
