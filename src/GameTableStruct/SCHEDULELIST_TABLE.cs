/*
 * Serializable schedule list row: a uint id and name, a type byte with two sub-type bytes, an icon
 * name and text.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class SCHEDULELIST_TABLE
    {
        public uint dwID;
        public string szName;
        public byte bySchedleType;
        public byte bySubType;
        public byte bySubType2;
        public string szIconName;
        public string szText;
        public SCHEDULELIST_TABLE()
        {
        }
    }

}
