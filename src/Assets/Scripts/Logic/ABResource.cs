/*
 * Opens one downloaded asset bundle from the persistent data folder through WWW and hands out its
 * assets. Construction starts the load. Callers poll IsDone until it returns true, check bEx for
 * failure, then use GetObject. Close unloads the bundle and disposes the request.
 */
using UnityEngine;

// 받아 둔 에셋번들 하나(persistentDataPath 의 파일, 경로는 listInfo 의 Path)를 열고 그 안의 에셋을 꺼낸다.
public class ABResource
{
	public bool bEx = false;

	private WWW www = null;
	private AssetBundle bundle = null;
	private string szName = string.Empty;

	// 실패(빈) 리소스
	public ABResource(bool bEx)
	{
		this.bEx = bEx;
	}

	public ABResource(string name) : this(name, false)
	{
	}

	// bPath: name 이 listInfo 의 이름이 아니라 persistentDataPath 아래의 파일 경로일 때
	public ABResource(string name, bool bPath)
	{
		szName = name;

		string path = name;
		if (!bPath)
			path = AssetBundleManager.Instance != null ? AssetBundleManager.Instance.GetAssetURL(name) : string.Empty;

		// A name missing from the list marks the resource failed with no request, so IsDone
		// returns true at once.
		if (string.IsNullOrEmpty(path))
		{
			Debug.LogWarning("AssetBundle is not in the list : " + name);
			bEx = true;
			return;
		}

		www = new WWW("file://" + AssetBundleHelper.persistentDataPath + "/" + path);
	}

	public AssetBundle assetBundle
	{
		get
		{
			// The bundle is taken from a finished, error-free request once and cached for later
			// calls.
			if (bundle == null && www != null && www.error == null)
				bundle = www.assetBundle;
			return bundle;
		}
	}

	public bool IsDone()
	{
		if (www == null)
			return true;

		if (!www.isDone)
			return false;

		if (!bEx && assetBundle == null)
		{
			Debug.LogWarning("AssetBundle load failed : " + szName + " " + www.error);
			bEx = true;
		}
		return true;
	}

	public Object GetObject()
	{
		return assetBundle != null ? assetBundle.mainAsset : null;
	}

	public Object GetObject(string name)
	{
		return assetBundle != null ? assetBundle.Load(name) : null;
	}

	public Object GetObject(string name, System.Type type)
	{
		return assetBundle != null ? assetBundle.Load(name, type) : null;
	}

	public void Close()
	{
		// Unload(false) frees the bundle but keeps assets already loaded from it.
		if (bundle != null)
			bundle.Unload(false);
		bundle = null;

		if (www != null)
			www.Dispose();
		www = null;
	}
}
