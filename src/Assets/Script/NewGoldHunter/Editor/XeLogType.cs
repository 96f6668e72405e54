/// <summary>
/// Marks a log entry as a normal log or an error.
/// </summary>
public enum XeLogType
{
    eLog,
    eError
}
