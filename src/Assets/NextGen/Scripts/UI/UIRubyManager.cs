/*
 * Shows a message box with a localized string and, when the player confirms with the okey result,
 * opens the shop on its Ruby tab. The two methods differ only in the string they show and in
 * whether they record a window in goCurrent.
 */
using UnityEngine;

public class UIRubyManager
{
	GameObject goCurrent;

	public void RefillRuby()
	{
		goCurrent = null;
		// Any result other than okey closes the box without opening the shop.
		NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1059), NGMessageBox.eMessageBoxType.okey, (param)=>
			{	
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					UIManager.Inst.ngShop.Show( NGShop.eShopTab.Ruby );
				}
			});
	}

	public void RefillRubyCount(GameObject window, int refillCount)
	{
		this.goCurrent = window;
		NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1058), NGMessageBox.eMessageBoxType.okey, (param)=>
			{	
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					UIManager.Inst.ngShop.Show( NGShop.eShopTab.Ruby );
				}
			});
	}
}
