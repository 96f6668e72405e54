/*
 * Serializable schedule row keyed by dwID. It carries cost and requirement fields, result ranges,
 * scene, icon and BGM names, equipment ids, timing and reward values, scores, and linked ids.
 * Numbered fields come in fixed-size groups rather than arrays, so the number of entries in each
 * group is set by the class.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class SCHEDULE_TABLE
    {
        public uint dwID;
        public string szName;
        public byte byclass;
        public byte bytype;
        public ushort wcost;
        public byte byreqage;
        /// <summary>
        /// Two requirement slots, each an ability byte paired with a ushort value of the same
        /// number.
        /// </summary>
        public byte byreqability1;
        public ushort wreqvalue1;
        public byte byreqability2;
        public ushort wreqvalue2;
        public byte byreqcounter;
        public Int32 schedulevalue1;
        public Int32 schedulevalue2;
        public Int32 schedulevalue3;
        public Int32 schedulevalue4;
        public byte byrefuse;
        /// <summary>
        /// Six ability slots, each a byte with an Int32 minimum and maximum of the same number. The
        /// class itself does not keep the minimum at or below the maximum.
        /// </summary>
        public byte byability1;
        public Int32 nminvalue1;
        public Int32 nmaxvalue1;
        public byte byability2;
        public Int32 nminvalue2;
        public Int32 nmaxvalue2;
        public byte byability3;
        public Int32 nminvalue3;
        public Int32 nmaxvalue3;
        public byte byability4;
        public Int32 nminvalue4;
        public Int32 nmaxvalue4;
        public byte byability5;
        public Int32 nminvalue5;
        public Int32 nmaxvalue5;
        public byte byability6;
        public Int32 nminvalue6;
        public Int32 nmaxvalue6;
        public string szScene;
        public string szIcon;
        public Int32 nDressID;
        /// <summary>
        /// These item ids are signed Int32, unlike the unsigned ids elsewhere in the row, so they
        /// can hold negative values.
        /// </summary>
        public Int32 nRHandItemID;
        public Int32 nLHandItemID;
        public ushort wNPCID;
        public byte byMiniType;
        public float fGameTime;
        public byte bygoldg;
        public byte bypointg;
        public ushort wsuccesssize;
        public ushort woncereward;
        public uint dwaminig;
        public ushort wagetsize;
        public uint dwbminig;
        public ushort wbgetsize;
        public uint dwforceofspirit;
        public ushort wcgetsize;
        public string szBGM;
        public byte byTiarra;
        public byte byRankPoint;
        public ushort wWinScore;
        public ushort wFailScore;
        /// <summary>
        /// Six linked uint ids, followed by three buff slots that pair bySpCBuff01 to 03 with
        /// nspCBuff01 to 03 by number.
        /// </summary>
        public uint dwScheduleC01;
        public uint dwScheduleC02;
        public uint dwScheduleC03;
        public uint dwScheduleC04;
        public uint dwScheduleC05;
        public uint dwScheduleC06;
        public byte bySpCBuff01;
        public byte bySpCBuff02;
        public byte bySpCBuff03;
        public Int32 nspCBuff01;
        public Int32 nspCBuff02;
        public Int32 nspCBuff03;
        public string sScTip;
        public SCHEDULE_TABLE()
        {
        }
    }

}
