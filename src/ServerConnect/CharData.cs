/*
 * Plain data holder for a character's name, position, appearance strings and color and
 * customization values, with no behavior.
 */
using UnityEngine;

public class CharData
{
    public string szName;
    public Vector3 vPos;
    public string szBody;
    public string szFace;
    public string szHair;
    public byte bySkinClr;
    public byte byRimClr;
    public byte byEyeClr;
    public byte byHairClr;
    public byte byTatoo;

    public int nCustomEyeShadow;
    public int nCustomEyelashes;
    public int nCustomBrush;
    public int nCustomLib;
    public int nCustomFace;
    public int nCustomEyeBrowClr;
}
