/*
 * Tracks asset bundle versions on the client, stored as "version|name" lines in version_list.dat
 * under the persistent data path. PrepareData loads that file into dicABVersion. CheckPathList
 * then compares each bundle with the version and size AssetBundleManager reports, and queues stale
 * or unknown bundles into pathList. SetVersion edits the dictionary, and WriteVersionInfo rewrites
 * the whole file from it, while AppendVersionInfo adds one line straight to the file. Close, which
 * the finalizer also runs if it was never called, deletes the file and empties the collections.
 */
#define ASSETBUNDLE_MODE


using System.IO;
using System.Collections.Generic;


/// <summary>
/// Per-bundle record: PrepareData fills only name and version, while AddPathInfo also sets size.
/// </summary>
public class ABVersion
{
    public string       szName              = null;
    public string       szURL               = null;
    public int          nVersion            = 0;
    public long         size                = 0;
}

public class AssetbundleVersion
{

    public Dictionary<string, ABVersion>        dicABVersion               = new Dictionary<string, ABVersion>();
    public List<string>                         patchListAddr              = new List<string>();
    public HashSet<string>                      patchFileList              = new HashSet<string>();

    public List<ABVersion>                      pathList                   = new List<ABVersion>();
    public List<AssetBundlePatchList>           patchList                  = new List<AssetBundlePatchList>();

    bool _close = false;

	public AssetbundleVersion()
	{
    }

    /// <summary>
    /// The finalizer deletes version_list.dat too, because it goes through Close.
    /// </summary>
    ~AssetbundleVersion()
    {
        if (_close == false)
        {
            Close();
        }
    }


	public void AddPatchListAddr(string url)
	{
		patchListAddr.Add(url);
	}


	/// <summary>
	/// Each line, blank ones included, becomes one set entry, so a repeated line is stored once.
	/// </summary>
	public void ParsePatchList(string text)
    {
        StringReader TP = new StringReader(text);
        string line = TP.ReadLine();
        while (line != null)
        {
            patchFileList.Add(line);
            line = TP.ReadLine();
        }
        TP.Close();
        TP.Dispose();

    }
    

    public void PrepareData()
    {
        string path = AssetBundleHelper.persistentDataPath + "/version_list.dat";
        // OpenOrCreate leaves an empty file when none exists, so a first run loads nothing instead
        // of throwing.
        FileStream fs = new FileStream(path, FileMode.OpenOrCreate);
        StreamReader sr = new StreamReader(fs);
        string temp = sr.ReadLine();
        // Reading stops at end of file or at the first empty line, and any lines after a blank one
        // are ignored.
        while (!string.IsNullOrEmpty(temp))
        {
            string[] data = temp.Split('|');
            // If a name appears more than once, the first line wins. A version that fails to parse
            // is stored as 0.
            if (dicABVersion.ContainsKey(data[1]) == false)
            {
                int ver = 0;
                int.TryParse(data[0], out ver);
                ABVersion info = new ABVersion();
                info.nVersion = ver;
                info.szName = data[1];
                dicABVersion.Add(info.szName, info);
            }
            temp = sr.ReadLine();
        }

        sr.Close();
        sr.Dispose();
        fs.Close();
        fs.Dispose();
    }

    public int GetVersion(string name)
    {
        ABVersion info;
        // A bundle with no recorded version reports 0, so any positive current version counts as
        // newer.
        return dicABVersion.TryGetValue(name, out info) ? info.nVersion : 0;
    }

    /// <summary>
    /// Changes only the in-memory dictionary, and WriteVersionInfo must run to persist it.
    /// </summary>
    public void SetVersion(string name, int version)
    {
        ABVersion info;
        if (!dicABVersion.TryGetValue(name, out info))
        {
            info = new ABVersion();
            info.szName = name;
            dicABVersion.Add(name, info);
        }
        info.nVersion = version;
    }

    /// <summary>
    /// Example: stored 3 and current 5 removes the entry and adds (5, path, size) to pathList.
    /// Stored 5 and current 5 does nothing. An unknown path is always queued with its current
    /// version and size.
    /// </summary>
    public void CheckPathList(string path)
    {
        ABVersion info;
        if (dicABVersion.TryGetValue(path, out info))
        {
            int curVersion = AssetBundleManager.Instance.GetVersion(path);

            if (info.nVersion < curVersion)
            {
                long size = AssetBundleManager.Instance.GetSize(path);
                dicABVersion.Remove(path);
                AddPathInfo(curVersion, path, size);
            }
        }
        else
        {
            int curVersion = AssetBundleManager.Instance.GetVersion(path);
            long size = AssetBundleManager.Instance.GetSize(path);
            AddPathInfo(curVersion, path, size);
        }
    }

    private void AddPathInfo(int version, string name, long size)
    {
        ABVersion info = new ABVersion();
        info.nVersion = version;
        info.szName = name;
        info.size = size;
        pathList.Add(info);
    }

    public void WriteVersionInfo()
    {
        try
        {
            string path = AssetBundleHelper.persistentDataPath + "/version_list.dat";
            // FileMode.Create truncates, so the file ends up holding exactly the dictionary's
            // entries. Any IO exception is swallowed below.
            FileStream fs = new FileStream(path, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);

            foreach (var item in dicABVersion.Values)
            {
                string temp = string.Format("{0}|{1}", item.nVersion, item.szName);
                sw.WriteLine(temp);
            }

            sw.Flush();
            sw.Close();
            sw.Dispose();

            fs.Close();
            fs.Dispose();
        }
        catch
        {

        }
    }

    /// <summary>
    /// Writes one line without touching dicABVersion. Because PrepareData keeps the first line per
    /// name, an appended line for a name already in the file is ignored on reload.
    /// </summary>
    public void AppendVersionInfo(int version, string name)
    {
        string path = AssetBundleHelper.persistentDataPath + "/version_list.dat";
        FileStream fs = new FileStream(path, FileMode.Append);
        StreamWriter sw = new StreamWriter(fs);
        string temp = string.Format("{0}|{1}", version, name);
        sw.WriteLine(temp);

        sw.Flush();
        sw.Close();
        sw.Dispose();

        fs.Close();
        fs.Dispose();
    }

    public void Close()
    {
        try
        {
            string path = AssetBundleHelper.persistentDataPath + "/version_list.dat";
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch
        {
        }

        patchFileList.Clear();
        patchListAddr.Clear();
        dicABVersion.Clear();
        pathList.Clear();

        // After this, the nulled dictionary and list make GetVersion, SetVersion, CheckPathList
        // and WriteVersionInfo throw NullReferenceException.
        dicABVersion = null;
        pathList = null;

        _close = true;

    }
}
