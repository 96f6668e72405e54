/// <summary>
/// Serializable pair of a start frame and a TR_Base event.
/// </summary>
[System.Serializable]
public class TR_Key
{
	public int startFrame;
	public TR_Base evn;
}
