/*
 * Fills a reward icon, name and amount; the amount is digit-grouped, so 1234567 shows as 1,234,567
 * under comma grouping.
 */
using UnityEngine;

public class RewardImage : MonoBehaviour
{
	public UISprite spriteImage;
	public UILabel labelName;
	public UILabel labelValue;
	
	public void Set(RewardInfo rewardInfo)
	{
		spriteImage.spriteName = rewardInfo.spriteName;
		labelName.text = rewardInfo.szText;
		labelValue.text = string.Format ("{0:###,###,##0}", rewardInfo.dwValue);
	}
}
