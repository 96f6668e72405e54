/*
 * Pairs an animation name with the clip that PlayAnimation resolves for it.
 */
using UnityEngine;

public class RotAnimInfo
{
    public AnimationClip aClip;
    public string szName;

    public RotAnimInfo(string szName)
    {
        this.szName = szName;
    }
}
