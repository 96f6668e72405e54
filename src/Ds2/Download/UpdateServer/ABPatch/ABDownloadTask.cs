/*
 * Base class for polled asset bundle tasks: subclasses override Start, Excute and End, which do
 * nothing here, and keep m_State equal to the value Excute returns.
 */
using UnityEngine;

public class ABTaskBase
{
    public enum ABTaskRet
    {
        eReady,
        eComplete,
        eDownLoading,
        eReDownLoad,
        eFailed
    }

    public static string szFolderName = "/Assetbundle";
    protected static int MAX_DOWNLOD_ATTEMP = 15;

    public int m_Version;
    public long m_Size;
    public string m_URL;
    public string m_path;
    public string m_name;
    public ABScheduler m_Owner;
    public ABTaskRet m_State;

    public bool bZipReDownload;
    public int iZipReDownloadCnt;
    public WWW m_CachedWWW;

    public float curDownloadPercent;

    protected int m_ReDownloadCount;
    protected bool m_Cached;
    protected bool bDownloadStart;

    public virtual void Start()
    {
      
    }

    public virtual ABTaskRet Excute()
    {
        return ABTaskRet.eReady;
    }

    public virtual void End()
    {
      
    }

    /// <summary>
    /// True when Unity's cache already holds the bundle at m_URL with version m_Version.
    /// </summary>
    public bool Check()
    {
        return Caching.IsVersionCached(m_URL, m_Version);
    }
}
