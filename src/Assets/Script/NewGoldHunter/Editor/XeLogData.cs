/// <summary>
/// One log line with its type and output target.
/// </summary>
public class XeLogData
{
    public string szLog;
    public XeLogType xeLogType;
    public XeLogOutType xeLogOutType;
}
