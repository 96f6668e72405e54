using UnityEngine;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class ABNormalFileTask : ABTaskBase
{
    /// <summary>
    /// Write한 파일의 버전정보를 저장
    /// Download에 실패한 경우는 버전정보를 갱신하지 않는다.
    /// </summary>
    public AssetbundleVersion versionMgr;

    public ABNormalFileTask() 
    {
    }

    public override void Start()
    {
        m_CachedWWW = new WWW(m_URL);
    }

    /// <summary>
    /// 매Frame 호출하여 다운로드상태, 완료상태 및 실패시 다운로드정보를 갱신한다. 
    /// </summary>
    /// <returns>다운로드 완료: eComplete, 다운로드중: eDownLoading</returns>
	public override ABTaskRet Excute()
	{

		if( null == m_CachedWWW || null != m_CachedWWW.error )
		{

            // A 404 or FileNotFound error sets the counter to the maximum, so the increment below
            // makes the task fail at once instead of retrying.
            if (m_CachedWWW.error.Contains("404") || m_CachedWWW.error.Contains("FileNotFound"))
            {
                m_ReDownloadCount = MAX_DOWNLOD_ATTEMP;
            }

			// Other errors retry; if the limit were 3, calls one and two would return eReDownLoad
			// and call three would return eFailed.
			m_ReDownloadCount++;
			if( MAX_DOWNLOD_ATTEMP <= m_ReDownloadCount)
			{
				m_State = ABTaskRet.eFailed;
			}
			else
			{
				m_State = ABTaskRet.eReDownLoad;
			}
			return m_State;
		}
		

        if (!m_CachedWWW.isDone)
        {
            curDownloadPercent = m_CachedWWW.progress;
            m_State = ABTaskRet.eDownLoading;
        }
        else
        {
			m_State = ABTaskRet.eComplete;
        }

        return m_State;
    }

    /// <summary>
    /// Download 완료, 실패 상태일 경우 정리를 한다. 
    /// </summary>
    public override void End()
    {
        if ( null != m_CachedWWW && null == m_CachedWWW.error)
        {
            string outFilePath = AssetBundleHelper.persistentDataPath + "/" + m_path;
            
            // Missing parent directories are created first; FileMode.Create overwrites any
            // existing file.
            ABFileTask.MakeAssetBundleDirectory(outFilePath);
            FileStream ns = new FileStream(outFilePath, FileMode.Create);

            ns.Write(m_CachedWWW.bytes, 0, m_CachedWWW.bytes.Length);
            ns.Flush();
            ns.Close();
            ns.Dispose();

            // The version is appended only after a successful write.
            if (null != versionMgr)
                versionMgr.AppendVersionInfo(m_Version, m_name);

            m_CachedWWW.Dispose();
        }
    }
}
