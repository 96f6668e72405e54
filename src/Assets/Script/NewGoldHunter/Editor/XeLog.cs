/*
 * Static logger that writes to two text files, XeLOG.txt and XeLOG_Error.txt, under
 * Application.dataPath/XeLog. Start stores the default log and output types, clears both queues
 * and opens the writers. Messages either go out at once through Log or wait in a queue, added with
 * AddLog or AddLogData, until OutputLog runs. End drains the queues, and then Close writes end
 * markers and releases the writers. Log writes a line only when the writer for its type is open
 * and the output type is eFile or eToolNFile.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class XeLog
{
    /// <summary>
    /// Entries here take the current default types at the moment OutputLog runs, not when they were
    /// added.
    /// </summary>
    private static List<string> xeLogList = new List<string>();
    /// <summary>
    /// Entries here keep the types that were fixed when they were added.
    /// </summary>
    private static List<XeLogData> xeLogDataList = new List<XeLogData>();
    private static StreamWriter LogWriter;
    private static StreamWriter LogWriterError;

    private static string szDirectory;
    private static string szLogPathFile;
    private static string szLogErrorPathFile;

    private static XeLogType xeCurLogType;
    private static XeLogOutType xeCurLogOutType;

    public static void Start(XeLogType xeLogType, XeLogOutType xeLogOutType)
    {
        SetCurLogType(xeLogType, xeLogOutType);
        xeLogList.Clear();
        xeLogDataList.Clear();
        // Open skips any writer that is already open, so calling Start twice keeps the existing
        // files.
        Open();
    }

    public static void End()
    {
        // Draining must happen before Close, because Log silently drops lines once the writers are
        // null.
        OutputLog();
        Close();
    }

    public static void OutputLog()
    {
        // All plain entries are written before all typed entries, whatever order they were added
        // in.
        for (int i = 0; i < xeLogList.Count; i++)
        {
            Log(xeLogList[i], xeCurLogType, xeCurLogOutType);
        }

        xeLogList.Clear();

        for (int i = 0; i < xeLogDataList.Count; i++)
        {
            Log(xeLogDataList[i].szLog, xeLogDataList[i].xeLogType, xeLogDataList[i].xeLogOutType);
        }

        xeLogDataList.Clear();
    }

    private static void SetCurLogType(XeLogType xeLogType, XeLogOutType xeLogOutType)
    {
        xeCurLogType = xeLogType;
        xeCurLogOutType = xeLogOutType;
    }

    public static void AddLog(string szLog)
    {
        xeLogList.Add(szLog);
    }
    public static void AddLogData(string szLog)
    {
        XeLogData xeData = new XeLogData();
        xeData.szLog = szLog;
        xeData.xeLogType = xeCurLogType;
        xeData.xeLogOutType = xeCurLogOutType;
        xeLogDataList.Add(xeData);
    }
    public static void AddLogData(string szLog, XeLogType xeLogType, XeLogOutType xeLogOutType)
    {
        XeLogData xeData = new XeLogData();
        xeData.szLog = szLog;
        xeData.xeLogType = xeLogType;
        xeData.xeLogOutType = xeLogOutType;
        xeLogDataList.Add(xeData);
    }

    public static void Open()
    {
        szDirectory = Application.dataPath + "/XeLog";
        szLogPathFile = szDirectory + "/XeLOG.txt";
        szLogErrorPathFile = szDirectory + "/XeLOG_Error.txt";

        if (!Directory.Exists(szDirectory))
        {
            Directory.CreateDirectory(szDirectory);
        }

        if (LogWriter == null)
        {
            // Append creates the file if it is absent. Above 20,480,000 bytes the file is reopened
            // with Create, so a 25,000,000-byte log starts over empty.
            FileStream fs = new FileStream(szLogPathFile, FileMode.Append);

            if (fs.Length > 20480000)
            {
                fs.Close();
                fs = new FileStream(szLogPathFile, FileMode.Create, FileAccess.Write);
            }

            LogWriter = new StreamWriter(fs);
            LogWriter.WriteLine(" *****************START****************  " + System.DateTime.Now.ToString());
        }

        if (LogWriterError == null)
        {
            FileStream fs = new FileStream(szLogErrorPathFile, FileMode.Append);

            if (fs.Length > 20480000)
            {
                fs.Close();
                fs = new FileStream(szLogErrorPathFile, FileMode.Create, FileAccess.Write);
            }

            LogWriterError = new StreamWriter(fs);
            LogWriterError.WriteLine(" *****************START****************  " + System.DateTime.Now.ToString());
        }
    }

    public static void Close()
    {
        Log(" *****************CLOSE**************** ", XeLogType.eLog, XeLogOutType.eFile);
        Log(" *****************CLOSE**************** ", XeLogType.eError, XeLogOutType.eFile);

        if (LogWriter != null)
        {
            LogWriter.Flush();
            LogWriter.Close();
            LogWriter.Dispose();
            // Reset to null so that a later Open creates a fresh writer.
            LogWriter = null;
        }

        if (LogWriterError != null)
        {
            LogWriterError.Flush();
            LogWriterError.Close();
            LogWriterError.Dispose();
            LogWriterError = null;
        }
    }

    /// <summary>
    /// With the default eTool output type nothing is written, since only eFile and eToolNFile reach
    /// the files.
    /// </summary>
    public static void Log(string szMsg, XeLogType eType = XeLogType.eLog, XeLogOutType eOutType = XeLogOutType.eTool)
    {
        if (eType == XeLogType.eLog)
        {
            if (LogWriter != null)
            {
                if (eOutType == XeLogOutType.eFile || eOutType == XeLogOutType.eToolNFile)
                {
                    // File 출력
                    LogWriter.WriteLine(szMsg);
                    // Flushed after every line so the file stays current if the process ends
                    // abruptly.
                    LogWriter.Flush();
                }
            }
        }
        else if (eType == XeLogType.eError)
        {
            if (LogWriterError != null)
            {
                if (eOutType == XeLogOutType.eFile || eOutType == XeLogOutType.eToolNFile)
                {
                    // File 출력
                    LogWriterError.WriteLine(szMsg);
                    LogWriterError.Flush();
                }
            }
        }
    }
}
