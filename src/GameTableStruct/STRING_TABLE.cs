/*
 * Serializable row mapping a uint id to one text string.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class STRING_TABLE
    {
	    public uint dwID;
	    public string szText;
	    public STRING_TABLE() 
	    {
	    }
    }
}
