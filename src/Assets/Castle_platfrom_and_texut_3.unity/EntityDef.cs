/*
 * Declares plain data records for characters: an empty EntityDef, an NPC record with private stats
 * and position, and a player record with position, name, appearance indices, four colors and walk
 * and run speeds. A local-player record adds the zone and combat stats to those player fields.
 */
using System;
using UnityEngine;

public class EntityDef
{
}

public class NPC_DATA
{
    private int dwNPCID = 0;
    private int dwTableID = 0;
    private int nHP = 0;
    private int nMP = 0;
    private int nHPMax = 0; // 추가 최대 hp  2007.09.08
    private int nMPMax = 0; // 추가 최대 mp  2007.09.08

    private short sZone = 0;
    private Byte byWalkType = 0;

    private float fPX = 0;
    private float fPZ = 0;
    private float fPY;
    private float fSpeed;
    private Byte byLevel = 0;
    private String strName;
}

public class PLAYER_DATA
{
    public int dwSID;
    public Vector3 Pos;
    public String Name;
    public int nBodyIdx;
    public int nFaceIdx;
    public int nHairIdx;
    public Color mainColor;
	public Color rimColor;
    public Color eyeColor;
    public Color hairColor;
    public float fWalkSpeed;
    public float fRunSpeed;
}

/// <summary>
/// Repeats PLAYER_DATA's fields instead of deriving from it, and adds the zone plus ten 16-bit
/// combat values.
/// </summary>
public class MYSELF_DATA
{
    public int dwSID;
    public Int16 sZone;
    public Vector3 Pos;
    public String Name;
    public int nBodyIdx;
    public int nFaceIdx;
    public int nHairIdx;
    public Color mainColor;
	public Color rimColor;
    public Color eyeColor;
    public Color hairColor;
    public float fWalkSpeed;
    public float fRunSpeed;
    public Int16 sHPMax;
    public Int16 sMPMax;
    public Int16 sMinAttack;
    public Int16 sMaxAttack;
    public Int16 sMinMagicAttack;
    public Int16 sMaxMagicAttack;
    public Int16 sDefense;
    public Int16 sMagicDefense;
    public Int16 sHitValue;
    public Int16 sAvoidanceValue;
}
