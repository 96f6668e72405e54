/*
 * Serializable NPC and monster row keyed by the ushort wID. Most stat fields are ushort, so each
 * holds 0 to 65535. The three bytes bMagicAttcakRate, bEscapeRate and bCriticalRate hold 0 to 255,
 * while wGoldRate and wDropRate are ushort. Model and face are stored as string names, the height,
 * radius, speed and attack offset are floats, and three numbered function-type bytes sit side by
 * side.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class NPCMOB_TABLE
    {
	    public ushort wID;
	    public string szName;
	    public ushort wMonsterGroup;
	    public ushort wIntelligence;
	    public ushort wBattle;
	    public ushort wAttack;
	    public ushort wDefensive;
	    public ushort wMagic;
	    public ushort wSpell;
	    public ushort wResistance;
	    public ushort wMinHP;
	    public ushort wMaxHP;
	    public ushort wMinMp;
	    public ushort wMaxMP;
	    public ushort wTechPoint;
	    public ushort wArtPoint;
	    public ushort wCookPoint;
	    public ushort wPaintingPoint;
	    public ushort wArt;
	    public ushort wVolition;
	    public byte bMagicAttcakRate;
	    public byte bEscapeRate;
	    public byte bCriticalRate;
	    public ushort wGoldRate;
	    public ushort wDropRate;
	    public ushort wGold;
	    public uint dwDropIndex;
	    public string szModelName;
	    public string szFace;
	    public byte bBattle;
	    public byte bTalkType;
	    public ushort wTalkValue;
	    public byte bAge;
	    public byte bWeaponType;
	    public byte bAmorType;
	    public byte bFunctionType01;
	    public byte bFunctionType02;
	    public byte bFunctionType03;
	    public ushort wStoreIndex;
	    public ushort wDlgType;
	    public byte bBodyType;
	    public float fHeight;
	    public float fRadius;
	    public float fSpeed;
	    public float fAttkOffset;
	    public ushort wExp;
	    public byte bBossType;
	    public uint dwEventID;
	    public NPCMOB_TABLE() 
	    {
	    }
    }

}
