/*
 * Appends the client log to ClientLog.txt under persistentDataPath. funcConsole has the shape of a
 * Unity log callback and passes only errors, exceptions and asserts on; SetLog writes any tagged
 * line. Nothing is written until some LogManager has been constructed, because that is what sets
 * the file path.
 */
using UnityEngine;
using System;
using System.IO;

// 클라이언트 로그: 콘솔의 에러와 SetLog 로 남긴 기록을 persistentDataPath 의 ClientLog.txt 에 쓴다.
public class LogManager
{
	private static object lockLog = new object();
	private static string szLogFile = null;

	public LogManager()
	{
		lock (lockLog)
		{
			if (szLogFile == null)
				szLogFile = AssetBundleHelper.persistentDataPath + "/ClientLog.txt";
		}
	}

	public static void funcConsole(string message, string stackTrace, LogType type)
	{
		if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
			Write(type.ToString(), message + "\n" + stackTrace);
	}

	public void SetLog(string szTag, string szLog)
	{
		Write(szTag, szLog);
	}

	private static void Write(string szTag, string szLog)
	{
		lock (lockLog)
		{
			if (szLogFile == null)
				return;

			try
			{
				// Each line reads "[HH:mm:ss] tag : text"; IOException is swallowed, so a failed
				// append does not reach the caller.
				File.AppendAllText(szLogFile, string.Format("[{0}] {1} : {2}\n", DateTime.Now.ToString("HH:mm:ss"), szTag, szLog));
			}
			catch (IOException)
			{
			}
		}
	}
}
