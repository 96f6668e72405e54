/*
 * Counts distinct item ids. Once ten are recorded, the next call clears the loader's object cache
 * instead of adding its id, and sets a flag so that Update then calls Resources.UnloadUnusedAssets
 * once.
 */
using System.Collections.Generic;

public class MemoryClear {
	
	static HashSet<int> sResourceCheckCon = new HashSet<int>();
	
	static bool bUnloadResource = false;
	
	public static void LoadItem(int item)
	{
		if(sResourceCheckCon.Count >= 10)
		{
			AssetBundleManager.ObjectLoader.CacheClear();
			sResourceCheckCon.Clear();
			
			bUnloadResource = true;
		}
		else
		{
			sResourceCheckCon.Add(item);
		}
	}
	
	public static void Update()
	{
		if(bUnloadResource)
		{
			bUnloadResource = false;
			UnityEngine.Resources.UnloadUnusedAssets();
		}
	}
}
