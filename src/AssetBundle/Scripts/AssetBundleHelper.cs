/*
 * Maps hair indices to bundle names and back. It also exposes Unity's persistent and temporary
 * cache folders as static properties.
 */
using UnityEngine;

public class AssetBundleHelper : MonoBehaviour
{
    private const byte MAX_HAIR_COUNT = 50;

    public static string persistentDataPath { get { return Application.persistentDataPath; } }

    public static string temporaryCachePath { get { return Application.temporaryCachePath; } }

    public static string GetHairBundleName(int nIdx)
    {
        // Index 0 and any index of 50 or more map to the fallback name; e.g. 7 gives
        // hair_0007_00_00.
        if (nIdx == 0 || nIdx >= MAX_HAIR_COUNT)
            return "hair_9999_00_00";

        return string.Format("hair_{0:D4}_00_00", nIdx);
    }

    public static byte GetHairIndexByName(string szHairName)
    {
        szHairName = szHairName.ToLower();
        // Prefixes are tested from 0 upward, so a name that matches none returns 0, the same as
        // hair_0000.
        for (byte cnt = 0; cnt < MAX_HAIR_COUNT; ++cnt)
        {
            if (szHairName.StartsWith(string.Format("hair_{0:D4}", cnt)))
                return cnt;
        }

        return 0;
    }

}
