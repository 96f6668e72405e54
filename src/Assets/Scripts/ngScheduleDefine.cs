public class MainQuestSheduleInfo
{
    public string szName = string.Empty;
    public string szStat = string.Empty;
}
