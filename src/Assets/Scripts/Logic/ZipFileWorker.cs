/*
 * Extracts a list of zip archives into the persistent data folder on a worker thread through
 * Loom's IThreadWorkerObject interface. The constructor sets a starting index in result.
 * ExecuteThreadedWork extracts archives in list order from that index, advancing only when
 * UnZipFiles succeeds and retrying after one second otherwise, until the list ends or
 * AbortThreadedWork sets isAborted. Progress text goes to AssetBundleManager.UnZipMessage through
 * the main thread and is cleared when the work ends.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Frankfort.Threading;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class ZipFileWorker : IThreadWorkerObject
{
	private bool isAborted;
	private int result;
	private bool isSleepInactive;
	private string dataPath = AssetBundleHelper.persistentDataPath;
	private byte[] dataBuf = new byte[4096];
	private List<AssetBundleManager.ZIPFileInfo> _zipFileInfo;
	
	public ZipFileWorker (List<AssetBundleManager.ZIPFileInfo> info,AssetbundleVersion clientVersion, bool sleepInactive)
	{
		isSleepInactive = sleepInactive;
		_zipFileInfo = info;
		// Counts archives whose base name is a tracked version and whose file is missing, and
		// stops at the first tracked archive that is present. Example: A missing, B missing, C
		// present gives result 2, so extraction starts at C. Untracked archives neither count nor
		// stop the scan.
		foreach(var item in _zipFileInfo)
		{
			if(clientVersion.dicABVersion.ContainsKey(Path.GetFileNameWithoutExtension(item.name)))
			{
				if(!File.Exists(item.name))
				{
					++result;
				}
				else
					break;
			}
		}
    }
	
	public void ExecuteThreadedWork() {
		while (_zipFileInfo.Count > result && !isAborted) {
			// When requested, the worker blocks while Unity is inactive or aborts the thread.
			if(isSleepInactive)
				Loom.SleepOrAbortIfUnityInactive();

			AssetBundleManager.ZIPFileInfo info = _zipFileInfo[result];
			if(UnZipFiles(dataPath + "/", info, null, true))
			{
				result++;
			}
			else
			{
				Loom.WaitForSeconds(1f);
                Loom.DispatchToMainThread(delegate
                    {
                        AssetBundleManager.UnZipMessage = string.Empty;
                    },true,true);
			}
		}
        Loom.DispatchToMainThread(delegate
        {
            AssetBundleManager.UnZipMessage = string.Empty;
        },true,true);
	}

	public void AbortThreadedWork() {
		isAborted = true;
	}
	
	public bool UnZipFiles(string unZipTargetFolderPath, AssetBundleManager.ZIPFileInfo _info, string password, bool isDeleteZipFile)
	{
		// A missing archive returns false, which makes the caller wait and retry the same index.
		if(!File.Exists(_info.name))
		{
			return false;
		}
        Loom.DispatchToMainThread(delegate
        {
        }, true, true);
        Loom.DispatchToMainThread(delegate
        {
            AssetBundleManager.UnZipMessage = Path.GetFileNameWithoutExtension(_info.name) + " " + StringDefine.PreString(7);
        }, true, true);
		ZipInputStream  zipInputStream = new ZipInputStream(File.OpenRead(_info.name));
		if (password != null && password != string.Empty)
		{
			zipInputStream.Password = password;
		}
        

		ZipEntry zipEntry;

		int total = _info.cnt;
		int curCnt = 0;

        while ((zipEntry = zipInputStream.GetNextEntry()) != null)
        {

			string szName = zipEntry.Name.Replace("\\","/");
           
            string dirName = Path.GetDirectoryName(szName);
            string fileName = Path.GetFileName(szName);
			
			// A file name without a dot is skipped, and so are directory entries, whose file name
			// is empty.
			if(!fileName.Contains("."))
				continue;

			// Skips entries that resolve outside the target folder, for example "../x.bin".
			if(!IsInsideFolder(unZipTargetFolderPath, unZipTargetFolderPath + szName))
				continue;

			dirName = dirName.Replace("\\", "/");
			DirectoryInfo dirInfo = Directory.CreateDirectory(unZipTargetFolderPath+dirName);

            if (fileName != string.Empty)
            {
                FileStream outStream = File.Create(unZipTargetFolderPath + szName);
                int size = 0;
                while (true)
                {
                    // Copies in chunks of up to 4096 bytes through the shared dataBuf, so one
                    // worker must not run UnZipFiles concurrently.
                    size = zipInputStream.Read(dataBuf, 0, dataBuf.Length);
                    if (size > 0)
                    {
                        outStream.Write(dataBuf, 0, size);
                        outStream.Flush();
                    }
                    else
                        break;

                }
				curCnt++;
                outStream.Close();
                outStream.Dispose();
            }
        }
        zipInputStream.Close();
        zipInputStream.Dispose();
        if (isDeleteZipFile)
        {
            // A failure to delete the archive is ignored, and the extraction still counts as a
            // success.
            try
            {
                File.Delete(_info.name);
            }
            catch
            {
            }
        }
        return true;
	}

	private static bool IsInsideFolder(string folder, string path)
	{
		try
		{
			// Adding a trailing slash keeps "/data/x" from matching "/data/xy/...". The comparison
			// is ordinal, and any path error from GetFullPath counts as outside.
			string basePath = Path.GetFullPath(folder).Replace("\\", "/");
			if (!basePath.EndsWith("/"))
				basePath += "/";
			string fullPath = Path.GetFullPath(path).Replace("\\", "/");
			return fullPath.StartsWith(basePath, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}
}
