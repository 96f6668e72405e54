/*
 * Draws one ability change as a row. The title sprite follows the ability's group, and the slider
 * shows the value against NGEstimate's maximum. The thumb's width and mirroring show the size and
 * sign of the change.
 */
using UnityEngine;

public class RewardAbility : MonoBehaviour
{
	public UISprite sprTitle;
	public UILabel labelTitle;
	public UILabel labelValue;
	public UILabel labelDelta;
	public UISlider slider;
	public UISprite sliderThumb;
	
	[HideInInspector]
	public int abilityType;
	
	public void Set(RewardInfo rewardInfo)
	{
		if(rewardInfo.type == RewardType.eAbilty)
		{
			labelTitle.text = rewardInfo.szText;
			labelDelta.text = rewardInfo.dwValue.ToString ();
			// The RewardInfo form fills only ability rewards and scales the slider by 20.
			slider.value = rewardInfo.dwValue / 20f;
			sprTitle.spriteName = sprTitle.spriteName;
		}	
	}

	public void Set(int abilityType, int nValue, int nDelta)
	{
		this.abilityType = abilityType;
		labelTitle.text = Ability.GetAbilityString(abilityType);
		switch(abilityType)
		{
		case 11:
		case 12:
		case 13:
			sprTitle.spriteName = "MUI_infobg04";
			break;
		case 14:
		case 15:
		case 16:
			sprTitle.spriteName = "MUI_infobg05";
			break;
		case 21:
		case 22:
		case 23:
			sprTitle.spriteName = "MUI_infobg06";
			break;
		case 24:
		case 25:
		case 26:
			sprTitle.spriteName = "MUI_infobg07";
			break;
		default:
			sprTitle.spriteName = "MUI_infobg03";
			break;
		}
		labelValue.text = nValue.ToString ();
		// The empty third section prints nothing for zero, so 3 gives +3, −3 gives -3 and 0 gives
		// a blank.
		labelDelta.text = string.Format ("{0:+0;-0;}", nDelta);
		if(nDelta >= 0)
		{
			sliderThumb.transform.localScale = new Vector3(1, 1, 1);
			sliderThumb.color = new Color(0f, 0f, 1.0f*255);
		}
		else
		{
			sliderThumb.transform.localScale = new Vector3(-1, 1, 1);
			sliderThumb.color = new Color(1.0f*255, 0f, 0f);
		}
		
		int nMaxValue, nMinValue;
		NGEstimate.AbilityMax(abilityType, out nMaxValue, out nMinValue);
		slider.value = nValue/(float)nMaxValue;
		// The thumb width is the change's share of the bar: a change of 50 with maximum 500 on a
		// 200 px bar gives 20 px.
		sliderThumb.width = (int)(Mathf.Abs(nDelta) / (float)nMaxValue * slider.foregroundWidget.width);
	}
}
