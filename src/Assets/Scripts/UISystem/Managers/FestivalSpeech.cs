// 축제 대사 한 줄 (FESTIVALSPEECH_TABLE 에서 읽어 UIDialog.speechList 에 둔다)
public class FestivalSpeech
{
	public int wNpcID;
	public string szSpeechType;
	public string szText;
	public string szAnimation;
	public string szVoice;

	public FestivalSpeech(int wNpcID, string szSpeechType, string szText, string szAnimation, string szVoice)
	{
		this.wNpcID = wNpcID;
		this.szSpeechType = szSpeechType;
		this.szText = szText;
		this.szAnimation = szAnimation;
		this.szVoice = szVoice;
	}
}
