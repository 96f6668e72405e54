/*
 * Loads per-weapon trail geometry from small binary text assets. It reads from an asset bundle
 * when AssetBundleManager.Instance exists and from Resources otherwise.
 */
using System.IO;
using UnityEngine;

public class LocusData
{
    public Vector3 slotDirection ;
    public float startHeight ;
    public float Height ;
}
 
public class WeaponLocusData
{
    static ABResource locusResource= null;
    /// <summary>
    /// Must run before GetLocusData in bundle mode, which reads locusResource.
    /// </summary>
    public static void LocusDataInit()
    {
        locusResource = new ABResource("WeaponLocusData");
    }

    public static LocusData GetLocusData(string name)
    {
        string path = @"Data/Item/Weapon";
        TextAsset txt_res;
        if (AssetBundleManager.Instance)
        {
            txt_res = locusResource.GetObject(name) as TextAsset;
        }
        else
        {
            txt_res = Resources.Load(path + "/" + "WeaponLocusData" + "/" + name) as TextAsset;
        }

        LocusData locusdata = new LocusData();

        // A missing asset gives null, and InitTrace then drops the trail.
        if (txt_res)
        {
            // The asset holds five little-endian floats, 20 bytes: slot direction x, y, z, start
            // height, height; a shorter asset throws.
            BinaryReader r = new BinaryReader(new MemoryStream(txt_res.bytes));
            locusdata.slotDirection.x = r.ReadSingle();
            locusdata.slotDirection.y = r.ReadSingle();
            locusdata.slotDirection.z = r.ReadSingle();
            locusdata.startHeight = r.ReadSingle();
            locusdata.Height = r.ReadSingle();
            r.Close();
        }
        else
            return null;

        return locusdata;
    }
}
