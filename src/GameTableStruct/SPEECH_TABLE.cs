/*
 * Serializable speech row: id, a terms string, two ushort range bounds, and text with face
 * animation and voice names.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class SPEECH_TABLE
    {
	    public uint dwID;
	    public string szTerms;
	    public ushort wRange1;
	    public ushort wRange2;
	    public string szText;
	    public string szFaceAni;
	    public string szVoice;
	    public SPEECH_TABLE() 
	    {
	    }
    }

}
