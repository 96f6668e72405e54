/// <summary>
/// Time of day split into hour, minute and second fields.
/// </summary>
public class XeValueTime
{
    public int iHour;
    public int iMinute;
    public int iSecond;
}
