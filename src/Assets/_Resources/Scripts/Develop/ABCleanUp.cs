using System.IO;
using System.Collections.Generic;

// 받아 둔 에셋번들을 listInfo 의 것으로 다시 받아 덮어쓴다.
public class ABCleanUp
{
    public enum CleanLevel
    {
        eExistFile,     // 받아 둔(있는) 번들 파일만 다시 받는다
    }

    public static void Clean(CleanLevel level, OnEndCallback func)
    {
        List<ABVersion> paths = new List<ABVersion>();

        foreach (ABVersion ab in AssetBundleManager.Instance.GetAssetbundleAllPath())
        {
            if (level == CleanLevel.eExistFile && !File.Exists(AssetBundleHelper.persistentDataPath + "/" + ab.szURL))
                continue;

            paths.Add(ab);
        }

        AssetBundleManager.Instance.StartReDownLoadbundle(paths, func);
    }
}
