/*
 * Polls NGStatus every frame. When acting power changes, it relabels the count (MAX at the cap, or
 * an x-count with a replayed scale tween above it). It also lights the first that-many of five
 * tiara sprites and greys the rest.
 */
using UnityEngine;

public class RemainTiara : MonoBehaviour
{
	public UILabel labelCount;
	int ActingPower = 0;
	public UISprite[] spriteTiara = new UISprite[5];
	
	void Update()
	{
		if(ActingPower != NGStatus.ActingPower)
		{
			ActingPower = NGStatus.ActingPower;
			
			if(NGStatus.ActingPower == NGStatus.MaxActingPower)
			{
				labelCount.text = "MAX";
			}
			else if(NGStatus.ActingPower > NGStatus.MaxActingPower)
			{
				labelCount.text = "x" + NGStatus.ActingPower;
				TweenScale tweenScale = labelCount.GetComponent<TweenScale>();
				if(tweenScale != null)
				{
					tweenScale.ResetToBeginning();
					tweenScale.PlayForward();
				}
			}
			
			for(int i=0; i<5; ++i)
			{
				if(NGStatus.ActingPower > i)
				{
					spriteTiara[i].color = Color.white;
				}
				else
				{
					spriteTiara[i].color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
				}
			}
		}
		
		if(NGStatus.ActingPower < NGStatus.MaxActingPower && NGStatus.RemainSec > 0)
		{
			// Below the cap with time remaining, the label shows an mm:ss countdown every frame,
			// so 125 s reads 02:05.
			labelCount.text = string.Format("{0:0#}:{1:0#}", (int)NGStatus.RemainSec/60, (int)NGStatus.RemainSec%60);
		}
	}	
}
