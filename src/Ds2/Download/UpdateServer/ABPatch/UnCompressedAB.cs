/*
 * The constructor starts a WWW load of the file, using the path AssetBundleManager maps the name
 * to, or the name itself. Poll IsDone first; GetAB then reads the bundle once and caches it. Close
 * unloads the bundle while keeping objects already loaded from it, and disposes the request.
 */
using UnityEngine;

// 압축하지 않은 씬 번들(listInfo 의 이름)을 persistentDataPath 에서 연다.
public class UnCompressedAB
{
    private WWW www;
    private AssetBundle bundle;

    public UnCompressedAB(string name)
    {
        string path = AssetBundleManager.Instance.GetAssetURL(name);
        if (string.IsNullOrEmpty(path))
            path = name;

        www = new WWW("file://" + AssetBundleHelper.persistentDataPath + "/" + path);
    }

    public bool IsDone()
    {
        return www == null || www.isDone;
    }

    public AssetBundle GetAB()
    {
        if (bundle == null && www != null && www.error == null)
            bundle = www.assetBundle;
        return bundle;
    }

    public void Close()
    {
        if (bundle != null)
            bundle.Unload(false);
        bundle = null;

        if (www != null)
            www.Dispose();
        www = null;
    }
}
