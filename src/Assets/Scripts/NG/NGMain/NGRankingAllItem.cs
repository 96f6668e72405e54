/*
 * One row of the all-player ranking. SetData takes a zero-based position, shows it one-based, sets
 * the profile picture (the cached one, or a placeholder replaced when the async fetch calls back)
 * and formats the accrued score. Rows for the local user get btnEnable set to false.
 */
using UnityEngine;

public class NGRankingAllItem : MonoBehaviour 
{
	public UILabel labelRank;
	public UITexture texImage;
	public UILabel labelScore;
	
	public UIImageButton btnMessage;
	public UIEventListener listenerMessage;
	
	int index;
	FriendData friendData;
	bool btnEnable = true;
	
	void Start () 
	{
		listenerMessage.onClick = OnClickMessage;
	}
	
	public static bool IsMyData(string sid)
	{
		if(Managers.FamilyData.Userid == sid)
			return true;
		else
			return false;

	}
	
	void OnClickMessage(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
	}
	
	public void SetData(int idx, FriendData fd)
	{
		// idx 0 becomes rank 1 and the object name "Item 1".
		index = idx+1;
		friendData = fd;
		
		name = "Item " + index;
		labelRank.text = index.ToString ();

		if(KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
		{
			texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
		}
		else
		{
			texImage.mainTexture = KakaoManager.Instance.tempImg;
			// The callback receives the user ID and reads the now-available image for it.
			KakaoManager.Instance.GetProfileImg(friendData.szUserID, (string param) => {
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}
		
		gameObject.SetActive(true);
		
		// The pattern groups thousands and always shows at least one digit, so 1234567 gives
		// "1,234,567" and 0 gives "0" (the separator depends on the current culture).
		labelScore.text = string.Format("{0:###,###,##0}", friendData.dwAccrueScore);
		
		// IsMyData compares the row's ID with Managers.FamilyData.Userid.
		btnEnable = !IsMyData(friendData.szUserID);
	}
}
