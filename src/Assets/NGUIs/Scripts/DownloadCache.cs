/*
 * Downloads a URL's bytes and optionally keeps a copy in the temporary cache folder, so later
 * calls with bCache read the local file instead of the network.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

// 주소의 파일을 받는다. bCache 면 temporaryCachePath 에 저장해 두고 다음에는 저장본을 읽는다.
public static class DownloadCache
{
	public static IEnumerator LoadCache(string url, Action<WWW, Exception> callback, bool bCache)
	{
		// The cache file is named by the last path segment of the URL, so two URLs ending in the
		// same file name share one cache entry.
		string path = Path.Combine(Application.temporaryCachePath, Path.GetFileName(url));
		bool bCached = bCache && File.Exists(path);

		WWW www = new WWW(bCached ? "file://" + path : url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			callback(www, new Exception(www.error));
			yield break;
		}

		// Only a network fetch that succeeded is written, so a failed download never leaves a
		// cache file behind.
		if (bCache && !bCached)
			File.WriteAllBytes(path, www.bytes);

		callback(www, null);
	}
}
