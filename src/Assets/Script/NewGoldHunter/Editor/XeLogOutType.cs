/// <summary>
/// Where a log line goes: tool, file, or both.
/// </summary>
public enum XeLogOutType
{
    eTool,
    eFile,
    eToolNFile
}
