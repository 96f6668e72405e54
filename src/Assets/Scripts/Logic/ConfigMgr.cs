/*
 * Stores simple settings as "key|value" lines in pmoconfig.config and reads two optional flag
 * files into static fields. Every Get or Set call rereads the whole file through GetValues, and
 * the setters then rewrite it in full through SaveValues, so nothing is cached between calls.
 * ReadAdminSession and ReadForcedServerLogin parse their own files and delete the file when
 * reading it sets no flag.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public class ConfigMgr
{
	private static string configFileName = "pmoconfig.config";
	private static string AdminLoginFileName = "AdminLogin.config";
    private static string ForcedServLoginFileName = "ForcedServerLogin.config";
	
	public static bool bIgnoreWebNotice = false;
	
	public static bool bForcedServerLogin = false;
	public static string szForcedSessionServIP = string.Empty;
	public static int iForcedSessionServPort = 0;
	public static int iForcedGameServVersion = 0;
	
	/// <summary>
	/// Returns defaultValue when the key is absent. Each call opens and reads the config file.
	/// </summary>
	public static string GetString(string szKey, string defaultValue)
	{
		Dictionary<string, string> dicValues = GetValues();
		if( dicValues != null )
		{
			string szValue;
			if( dicValues.TryGetValue(szKey, out szValue) )
				return szValue;
		}
		return defaultValue;
	}
	
	
	/// <summary>
	/// A key or value containing '|' is written, but on the next read that line splits into more
	/// than two parts and is dropped.
	/// </summary>
	public static void SetString(string szKey, string szValue)
	{
		Dictionary<string, string> dicValues = GetValues();
		if( dicValues != null )
		{
			if( dicValues.ContainsKey(szKey) )
				dicValues[szKey] = szValue;
			else
				dicValues.Add(szKey, szValue);
		}
		else
		{
			dicValues = new Dictionary<string, string>();
			dicValues.Add(szKey, szValue);
		}
        
		SaveValues(dicValues);
	}
	
	
	/// <summary>
	/// Falls back to defaultValue both when the key is missing and when the stored text is not an
	/// int, for example "abc".
	/// </summary>
	public static int GetInt(string szKey, int defaultValue)
	{
		Dictionary<string, string> dicValues = GetValues();
		if( dicValues != null )
		{
			string szValue;
			int nValue;
			if( dicValues.TryGetValue(szKey, out szValue) )
			{
				if( int.TryParse(szValue, out nValue) )
					return nValue;
			}
		}
		return defaultValue;
	}
	
	
	public static void SetInt(string szKey, int nValue)
	{
		Dictionary<string, string> dicValues = GetValues();
		if( dicValues != null )
		{
			if( dicValues.ContainsKey(szKey) )
				dicValues[szKey] = nValue.ToString();
			else
				dicValues.Add(szKey, nValue.ToString());
		}
		else
		{
			dicValues = new Dictionary<string, string>();
			dicValues.Add(szKey, nValue.ToString());
		}
        
		SaveValues(dicValues);
	}
	
	
	
	private static void SaveValues(Dictionary<string, string> dicValues)
	{
		if( dicValues != null )
		{
			// FileMode.Create truncates, so the file is replaced by exactly the dictionary passed
			// in.
			FileStream fs = new FileStream(AssetBundleHelper.persistentDataPath + "/" + configFileName, FileMode.Create, FileAccess.Write);
			StreamWriter sw = new StreamWriter(fs);
			
			foreach(KeyValuePair <string, string> kvp in dicValues)
			{
				sw.WriteLine(string.Format("{0}|{1}", kvp.Key, kvp.Value));
			}
			
			sw.Flush();
			sw.Close();
			sw.Dispose();
			fs.Close();
			fs.Dispose();
		}
		else
		{
		}
	}
	
	
	private static Dictionary<string, string> GetValues()
	{
		Dictionary<string, string> dicValues = new Dictionary<string, string>();
		// OpenOrCreate creates an empty file on first use, so the result is an empty dictionary
		// rather than an exception.
		FileStream fs = new FileStream(AssetBundleHelper.persistentDataPath + "/" + configFileName, FileMode.OpenOrCreate, FileAccess.Read);
		StreamReader sr = new StreamReader(fs);
		string szTemp = sr.ReadLine();
		while( szTemp != null )
		{
			string[] str = szTemp.Split('|');
			// Only lines with exactly one '|' are kept: "a|b" loads, while "a|b|c" and "a" are
			// skipped.
			if( str.Length == 2 ) 
			{
				// For a repeated key, the first line read wins.
				if( !dicValues.ContainsKey(str[0]) )
					dicValues.Add(str[0],str[1]);
				else
					{}
			}
			else
			{
				
			}
			szTemp = sr.ReadLine();
		}
		sr.Close();
		sr.Dispose();
		fs.Close();
		fs.Dispose();
        return dicValues;
	}
	
	/// <summary>
	/// Only the first line is read. Only the exact line "AdminLogin|IgnoreNotice" sets
	/// bIgnoreWebNotice, and any other content leads to the file being deleted.
	/// </summary>
	public static void ReadAdminSession()
	{
		FileStream fs = new FileStream(AssetBundleHelper.persistentDataPath + "/" + AdminLoginFileName, FileMode.OpenOrCreate, FileAccess.Read);
		StreamReader sr = new StreamReader(fs);
		bIgnoreWebNotice = false;
		if( sr == null )
		{
			if( fs != null )
			{
				fs.Close();
				fs.Dispose();
				File.Delete(AssetBundleHelper.persistentDataPath + "/" + AdminLoginFileName);
			}
			if( File.Exists(AssetBundleHelper.persistentDataPath + "/" + AdminLoginFileName) )
			{
				File.Delete(AssetBundleHelper.persistentDataPath + "/" + AdminLoginFileName);
			}
			return;
		}
		string szTemp = sr.ReadLine();
		if( szTemp != null )
		{
            string[] str = szTemp.Split('|');
			if( str.Length == 2 ) 
			{
				if( str[0] == "AdminLogin" )
				{
					if( str[1] == "IgnoreNotice" )
					{
						bIgnoreWebNotice = true;
					}
				}
			}
		}
		sr.Close();
		sr.Dispose();
		fs.Close();
		fs.Dispose();
		if( bIgnoreWebNotice == false )
			File.Delete(AssetBundleHelper.persistentDataPath + "/" + AdminLoginFileName);
	}
	
	/// <summary>
	/// Each recognised key sets bForcedServerLogin. Example: "SessionServerPort|9000" sets the port
	/// to 9000. int.Parse throws FormatException on a non-numeric port or version.
	/// </summary>
	public static void ReadForcedServerLogin()
	{
		FileStream fs = new FileStream(AssetBundleHelper.persistentDataPath + "/" + ForcedServLoginFileName, FileMode.OpenOrCreate, FileAccess.Read);
		StreamReader sr = new StreamReader(fs);
		// bForcedServerLogin is not reset here, so in this code it only ever changes from false to
		// true.
		szForcedSessionServIP = string.Empty;
		iForcedSessionServPort = 0;
		iForcedGameServVersion = 0;
		if( sr == null )
		{
			if( fs != null )
			{
				fs.Close();
				fs.Dispose();
				File.Delete(AssetBundleHelper.persistentDataPath + "/" + ForcedServLoginFileName);
			}
			if( File.Exists(AssetBundleHelper.persistentDataPath + "/" + ForcedServLoginFileName) )
			{
				File.Delete(AssetBundleHelper.persistentDataPath + "/" + ForcedServLoginFileName);
			}
			return;
		}
		string szTemp = sr.ReadLine();
        while( szTemp != null )
		{
            string[] str = szTemp.Split('|');
			if( str.Length == 2 ) 
			{
				if( str[0] == "SessionServerIP" )
				{
					szForcedSessionServIP = str[1];
					bForcedServerLogin = true;
				}
				else if( str[0] == "SessionServerPort" )
				{
					iForcedSessionServPort = int.Parse(str[1]);
					bForcedServerLogin = true;
				}
				else if( str[0] == "GameServerVersion" )
				{
					iForcedGameServVersion = int.Parse(str[1]);
					bForcedServerLogin = true;
				}
			}
			szTemp = sr.ReadLine();
		}
		sr.Close();
		sr.Dispose();
		fs.Close();
		fs.Dispose();
		// The file is kept only if some recognised key set the flag.
		if( bForcedServerLogin == false )
			File.Delete(AssetBundleHelper.persistentDataPath + "/" + ForcedServLoginFileName);
	}
}
