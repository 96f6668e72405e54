/*
 * Holds festival reward data as plain classes: _FestivalReward is one named option with a type and
 * value, and _FestivalRewardInfo groups options under an index and score, starting with index -1,
 * score 0 and an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class _FestivalReward
{
    public string szName;
    public int    byOpttyp;
    public int    byOptVal;
    public _FestivalReward(string _szName, int _byOpttyp, int _byOptVal)
    {
        szName  = _szName;
        byOpttyp = _byOpttyp;
        byOptVal = _byOptVal;
    }
}

public class _FestivalRewardInfo
{
    public int      wIndex;
    public int      wScroe;
    public List<_FestivalReward>  lstOptions;

    public _FestivalRewardInfo()
    {
        wIndex = -1;
        wScroe = 0;
        lstOptions = new List<_FestivalReward>();
    }
}
