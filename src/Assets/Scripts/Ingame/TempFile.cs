/*
 * Stores and reads byte arrays in the persistent data folder, each under the last path segment of
 * its URL.
 */
using System;
using System.IO;
using UnityEngine;

public static class TempFile
{
	public static void Write(string strFullUrl, byte[] bytes)
	{
		string path = TempFile.PathForDocumentsFile(TempFile.GetFileName(strFullUrl));
		File.WriteAllBytes(path, bytes);
	}

	public static bool Read(string strFullUrl, out byte[] bytes)
	{
		string path = TempFile.PathForDocumentsFile(TempFile.GetFileName(strFullUrl));
		if (File.Exists(path))
		{
			bytes = File.ReadAllBytes(path);
			return true;
		}
		// On a miss, bytes is an empty array, never null, and the method returns false.
		bytes = new byte[0];
		return false;
	}

	public static string PathForDocumentsFile(string filename)
	{
		return AssetBundleHelper.persistentDataPath + "/" + filename;
	}

	public static string GetFileName(string strUrl)
	{
		string result = strUrl;
		// "a/b/c.png" gives "c.png"; a string without '/' is used whole.
		int num = strUrl.LastIndexOf("/");
		if (num != -1)
		{
			result = strUrl.Substring(num + 1);
		}
		return result;
	}
}
