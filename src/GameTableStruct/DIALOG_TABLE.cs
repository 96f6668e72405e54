/*
 * Serializable dialog row: id, type strings, NPC id, text with a float delay, answer and function
 * strings, animation and sound names.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class DIALOG_TABLE
    {
	    public uint dwID;
	    public string szType;
	    public string szDataType;
	    public ushort wNpcID;
	    public string szText;
	    public float fDelay;
	    public string listAnswer;
	    public string funcAnswer;
	    public string szAnimation;
	    public string szSound;
	    public DIALOG_TABLE() 
	    {
	    }
    }

}
