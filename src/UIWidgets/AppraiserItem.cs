/*
 * Shows one talk bubble. SetTalk picks a dialog line by ranking and, when bType is set, by success
 * or failure. It then resets the label to transparent grey, sizes the background to the text width
 * plus 60, and plays the alpha tween after fDelay seconds.
 */
using UnityEngine;
using System;

public class AppraiserItem : MonoBehaviour
{
	public UILabel labelTalk;
	public TweenAlpha tweenAlpha;
	public UISprite spriteBG;

	void Start()
	{
		tweenAlpha.enabled = false;

		labelTalk.color = UICommon.Color( 64, 64, 64, 0 );
	}

	public void SetTalk( int nRanking, int fDelay, bool bType, bool bsuccess, int speechIdx)
	{
		if( bType )
		{
			string strType;
			string strRanking;
			string strResult;

			strType = "bubble";
			strRanking = Convert.ToString(nRanking);

			if( bsuccess )
				strResult = "_S";
			else
				strResult = "_F";

			string szdiName = strType + strRanking + strResult;

			labelTalk.text = Managers.uiDialog.GetSpeechIdx( 0, szdiName, (int)speechIdx);
		}
		else
		{
			string szdiName1 = "bubble" + Convert.ToString(nRanking);

			labelTalk.text = Managers.uiDialog.GetSpeechIdx( 0, szdiName1, (int)speechIdx);
		}

		tweenAlpha.ResetToBeginning();
		labelTalk.color = UICommon.Color( 64, 64, 64, 0 );
		spriteBG.width = labelTalk.width + 60;

		// Cancelling first means a repeated SetTalk restarts the delay instead of queuing a second
		// Play.
		CancelInvoke("InvokeDelay");
		Invoke( "InvokeDelay", fDelay );
	}
	
	public void InvokeDelay()
	{
		 tweenAlpha.Play();
	}
}
