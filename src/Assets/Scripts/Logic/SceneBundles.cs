/*
 * Maps asset paths to scene bundle names by prefix and runs InitData lazily on the first lookup.
 * The first matching prefix in list order wins. InitData only clears the list, so lookups return
 * false with an empty name until entries are added to _sceneBundleData.
 */
using System.Collections.Generic;

public class SceneListData {
	public class SceneBundleData
	{
		public string prefix;
		public string assetBundleName;
		
		public SceneBundleData(string prefix,string assetBundleName)
		{
			this.prefix = prefix;
			this.assetBundleName = assetBundleName;
		}
	}
    public static List<SceneBundleData> _sceneBundleData = new List<SceneBundleData>();
	
	public static bool init = false;
	
    public static void InitData()
    {
        _sceneBundleData.Clear();
		
		init = true;
    }
	
	public static bool IsSceneBundleAndAssetBundleName(string path,out string assetBundleName)
	{
		if(!init)
			InitData();
		foreach(SceneBundleData data in _sceneBundleData)
		{
			if(path.StartsWith(data.prefix))
			{
				assetBundleName = data.assetBundleName;
				return true;
			}
		}
		assetBundleName = string.Empty;
		return false;
	}
}
