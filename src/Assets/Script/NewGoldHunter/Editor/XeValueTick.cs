/// <summary>
/// A tagged tick measurement, holding its start and elapsed ticks.
/// </summary>
public class XeValueTick
{
    public string szTag;
    public long lStartTicks;
    public long lDuringTicks;
}
