/*
 * Loads assets through ABResource one request at a time, driven from the MonoBehaviour Update.
 * LoadObject answers from dicCachedObject when it can, or else adds a LoadCommand to
 * loadCommandQueue, merging callers that ask for the same name into one command. Update starts the
 * StartDownAndLoad coroutine for the head of the queue whenever _curLoading is null. The coroutine
 * polls until the resource is done, calls every waiting callback, caches plain objects, closes the
 * resource and clears _curLoading so the next command can start. A separate reference-counted
 * ABResource cache backs DownloadABResource and DelABResource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public delegate void LoadCompleted(object assetBundle, object param);

public class _Command
{
	public string szABName = null;
	public LoadCompleted funcLoadCompleted;
	public object param = null;
	public _Command(LoadCompleted func, object param, string szABName)
	{
		this.szABName = szABName;
		this.funcLoadCompleted = func;
		this.param = param;
	}
}
public class LoadCommand
{
	public string          szName;
	public ABResource      abRes = null;
	public bool            bBundleAB = false;
	public List<_Command>  CommandList = new List<_Command>();
}
public class refCountedABResource
{
	public ABResource abRes;
	public int cnt;
}

public class ObjectLoad : MonoBehaviour {


    public class _cachedObject
    {
        public string szName;
        public object res = null;
        public float fLastAccessTime = 0;
    }

    /// <summary>
    /// Orders by last access time ascending, so sorting puts the least recently used entry first.
    /// </summary>
    public class CachedObjectComparer : IComparer<_cachedObject>
    {
        public int Compare(_cachedObject info1, _cachedObject info2)
        {
            if (info1.fLastAccessTime > info2.fLastAccessTime)
                return 1;
            
            if (info1.fLastAccessTime == info2.fLastAccessTime)
                return 0;

            return -1;
        }
    }

    List<LoadCommand> loadCommandQueue = new List<LoadCommand>();
    Dictionary<string, _cachedObject> dicCachedObject = new Dictionary<string, _cachedObject>();
    Dictionary<string, refCountedABResource> dicCachedABResource = new Dictionary<string, refCountedABResource>();
	
    LoadCommand _curLoading = null;

    int MaxCacheSize = 20;
    int ResizeCahe = 5;


    public void Clear()
    {
        dicCachedObject.Clear();
    }

    public void CacheClear()
    {
        dicCachedObject.Clear();
    }

    /// <summary>
    /// Keyed by bundle name, so several asset names in one bundle share one ABResource. Each call
    /// adds one reference that a DelABResource call must release. Example: two calls give cnt 2.
    /// </summary>
    public ABResource DownloadABResource(string name)
    {
        refCountedABResource abRes;
        string abName = AssetBundleManager.Instance.GetAssetBundleName(name);
		
        if (dicCachedABResource.TryGetValue(abName, out abRes))
        {
            abRes.cnt++;
            return abRes.abRes;
        }

        abRes = new refCountedABResource();
        abRes.abRes = new ABResource(abName);
		abRes.cnt++;
        dicCachedABResource.Add(abName, abRes);
        return abRes.abRes;
    }
	
    /// <summary>
    /// The ABResource is closed and dropped only when the count reaches 0. Unknown names are
    /// ignored.
    /// </summary>
    public void DelABResource(string name)
    {
        refCountedABResource abRes;
        string abName = AssetBundleManager.Instance.GetAssetBundleName(name);

        if (dicCachedABResource.TryGetValue(abName, out abRes))
        {
            abRes.cnt-- ;
			if(abRes.cnt == 0)
			{
				abRes.abRes.Close();
				dicCachedABResource.Remove(abName);
			}
        }
    }
	

    /// <summary>
    /// The command being loaded stays in the queue until it finishes, so this stays false for the
    /// whole load.
    /// </summary>
    public bool IsLoadCompleted()
    {
        return loadCommandQueue.Count == 0;
    }

    // Use this for initialization
    void Start()
    { 
    }

    // Update is called once per frame
    void Update()
    {
        if( loadCommandQueue.Count > 0 )
        {
            if( _curLoading == null )
            {
                _curLoading = loadCommandQueue[0];
                StartCoroutine(StartDownAndLoad());
            }
        }
    }

    public bool IsLoadingObject(string name)
    {
        LoadCommand foundCommand = loadCommandQueue.Find(
         delegate(LoadCommand _com)
         {
             if (_com.szName == name)
                 return true;
             return false;
         }
         );

        return (foundCommand != null);
    }

    public void LoadObject(string name, LoadCompleted func, object param = null)
    {
		LoadObject(name, null, func, param, false);
    }

	public void LoadBundleObject(string name, LoadCompleted func, object param)
	{
		LoadObject(name, null, func, param, true);
	}

	/// <summary>
	/// On a cache hit the callback runs synchronously, and the access time is refreshed only when
	/// func is non-null. Otherwise the callback runs on a later frame. The cache is looked up under
	/// abName when it is given, but completed loads are stored under name.
	/// </summary>
	public void LoadObject(string name, string abName, LoadCompleted func, object param, bool bABBundle)
	{
		_cachedObject cachedObj;
		string ABName = abName!=null ? abName : name;
		if (dicCachedObject.TryGetValue(ABName, out cachedObj))
		{
			if (func != null)
			{
				cachedObj.fLastAccessTime = Time.time;
				func(cachedObj.res, param);
			}
		}
		else
		{
			LoadCommand foundCommand = loadCommandQueue.Find(
			delegate(LoadCommand _com)
			{
				if (_com.szName == name)
					return true;
				return false;
			}
			);

			if (foundCommand == null)
			{
				foundCommand = new LoadCommand();
				foundCommand.szName = name;
				foundCommand.bBundleAB = bABBundle;
				if (abName != null)
				{
					foundCommand.abRes = new ABResource(abName, true);
				}
				else
				{
					foundCommand.abRes = new ABResource(name);
				}
				foundCommand.CommandList.Add(new _Command(func, param, abName));
				loadCommandQueue.Add(foundCommand);
			}
			else
			{
				// A merged request adds only its callback. The first request's bABBundle and
				// abName decide how the asset is loaded.
				foundCommand.CommandList.Add(new _Command(func, param, abName));
			}
		}
	}
    public void RemoveObject(string cachedObjName)
    {
        if (dicCachedObject.ContainsKey(cachedObjName))
        {
            dicCachedObject.Remove(cachedObjName);
        }
    }


    IEnumerator StartDownAndLoad()
    {
        while (_curLoading != null)
        {
			if(_curLoading.abRes.IsDone())
			{

				// The command leaves the queue before its callbacks run, so a callback that
				// requests the same name enqueues a fresh command.
				loadCommandQueue.Remove(_curLoading);
	
				LoadCommand cmd = _curLoading;
	
				_curLoading = null;
				
				object onLoadedObj;
				
				// On failure every callback receives null, and nothing is cached.
				if(cmd.abRes.bEx)
				{
					onLoadedObj = null;
				}
				else
				{
					if(cmd.bBundleAB)
					{
						onLoadedObj = cmd.abRes;
					}
					else
					{
						onLoadedObj = cmd.abRes.GetObject();
					}
				}
  
				foreach (_Command _cmd in cmd.CommandList)
				{
					if (_cmd.funcLoadCompleted != null)
						_cmd.funcLoadCompleted(onLoadedObj, _cmd.param);
				}
  
				// Bundle requests are not cached: only objects from successful non-bundle loads go
				// into dicCachedObject, and only the first copy under a name is kept.
				if(!cmd.abRes.bEx && !cmd.bBundleAB)
				{
					if (!dicCachedObject.ContainsKey(cmd.szName))
					{
						_cachedObject cachedOBJ = new _cachedObject();
						cachedOBJ.res = onLoadedObj;
						cachedOBJ.fLastAccessTime = Time.time;
						cachedOBJ.szName = cmd.szName;
						dicCachedObject.Add(cmd.szName, cachedOBJ);
					}
				}
  
				cmd.abRes.Close();
				cmd.CommandList.Clear();
				cmd = null;
				// Handles one command per coroutine. Update picks up the next queued command on a
				// later frame.
				yield break;
			}

            // Waits one frame between IsDone polls.
            yield return null;
        }
    }
}
