/*
 * Styles one VIP grid row against the player's level. The sprite name is NGStatus.strVIPLevel
 * followed by the row index. The current level is shown at full colour with the enabled mark.
 * Lower levels are dimmed but keep the disabled mark, and higher levels are dimmed with no mark.
 */
using UnityEngine;

public class NGMessageBoxVIPimage : MonoBehaviour
{
	public UISprite				sprVIP;
	public UISprite				sprComplete;
	public UILabel				txtTitle;
	public UILabel				txtMsg;

	string						strVipSuccEnable = "MUI_eventsuccess_VIP01";
	string						strVipSuccDisable = "MUI_eventsuccess_VIP02";

	public void SetVIPComplete(int index, int vip)
	{
		sprVIP.spriteName = NGStatus.strVIPLevel + index.ToString();

		if (index == vip) {
						sprVIP.color = Color.white;
						sprComplete.spriteName = strVipSuccEnable;// "MUI_eventsuccess_VIP01";
			
						txtTitle.color = Color.white;
						txtMsg.color = Color.white;

						sprComplete.gameObject.SetActive (true);
		} else {
			sprVIP.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			sprComplete.spriteName = strVipSuccDisable;// "MUI_eventsuccess_VIP02";
			
			txtTitle.color = new Color(0.7f,0.7f,0.7f);
			txtMsg.color = new Color(0.7f,0.7f,0.7f);

			if(index < vip) 
			{
				sprComplete.gameObject.SetActive(true);
			}
			else 
			{
				sprComplete.gameObject.SetActive(false);
			}
		}
	}
}
