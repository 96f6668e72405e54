/*
 * Runs a purchase-offer popup. OpenPurchase and OpenSpecialPurchase set the offer type and start
 * LoadEvent on UIManager. LoadEvent fetches the popup data and image, puts the image into the
 * texture, then shows the panel. The two buttons act on the current type, and hiding the panel
 * destroys the loaded texture.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialPurchase : MonoBehaviour
{
	public enum Type
	{
		None = 0,
		First, 
		FirstMonth,
		Special,
		Event,
	}

	public UILabel labelGiveUp;
	public GameObject objGiveUp;
	public GameObject objPurchase;
	public UITexture texture;
	
	private int dwPayIndex;
	private int nPayPriceKRW;
	/// <summary>
	/// Set by the Open methods before the load starts; Show, both click handlers and the give-up
	/// label all branch on it.
	/// </summary>
	private Type type = Type.None;
	private string szProductID = string.Empty;

	/// <summary>
	/// Item ids offered with the first-purchase popup; only the first entry is read here.
	/// </summary>
	public static List<int> listSale = new List<int>();
	
	void Awake()
	{
		UIEventListener.Get(objGiveUp).onClick = funcGiveUpClick;
		UIEventListener.Get(objPurchase).onClick = funcPurchaseClick;
		dwPayIndex = 0;
		szProductID = string.Empty;
		nPayPriceKRW = 0;
		type = Type.None;
	}
	
	public void Show(bool bActive)
	{
        gameObject.SetActive(bActive);

		if(bActive == true)
		{
			switch(type)
			{
			case Type.First:
			case Type.FirstMonth:
			case Type.Event:
				labelGiveUp.text = StringDefine.Get(72);
                break;

			case Type.Special:
				labelGiveUp.text = StringDefine.Get(1124);
				break;
			}
			return;
		}

		// Each LoadEvent creates a new Texture2D, so hiding destroys it to release it before the
		// next load.
		if(texture.mainTexture != null)
		{
            DestroyImmediate(texture.mainTexture);
			texture.mainTexture = null;
		}
	}
	
	private void funcGiveUpClick(GameObject obj)
	{
		switch(type)
		{
		case Type.First:
			// Giving up the first-purchase offer still opens the first sale item's info when one
			// is listed.
			if(listSale.Count > 0)
			{
				GameTableStruct.ITEM_TABLE tblItem;
				Managers.table.m_tbl_Item.TryGetValue(listSale[0], out tblItem);
				UIManager.Inst.ngShop.panelItemInfo.SetItemInfo(tblItem);
			}
			Show(false);
			break;

		case Type.FirstMonth:
			Show(false);
			break;

		case Type.Special:
			// A special offer asks for confirmation; OnGiveUpConfirm closes only on okey.
			NGMessageBox.Inst.Open(StringDefine.Get(3500)
				, StringDefine.Get(1125)
				, NGMessageBox.eMessageBoxType.okeycancel
				, OnGiveUpConfirm);
			break;

		case Type.Event:
			Show(false);
			break;
		}
	}

	private void funcPurchaseClick(GameObject obj)
	{
		// When in-app billing is disabled, a message is shown and no offer type proceeds.
		if(KakaoManager.Instance.bIsDisableIAB == true)
		{
			UIManager.Inst.ngMessageBox.Open(string.Empty, StringDefine.Get(186), NGMessageBox.eMessageBoxType.okey, null);				
			return;
		}
		
		switch(type)
		{
		case Type.First:
			if(UIManager.Inst.ngShop.IsOpenGiftTab() == false)
				UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
			GameTableStruct.ITEM_TABLE tblItem;
			Managers.table.m_tbl_Item.TryGetValue(5000031, out tblItem);
			UIManager.Inst.ngShop.panelItemInfo.SetItemInfo(tblItem);
			Show(false);
			break;

		case Type.FirstMonth:
			if(UIManager.Inst.ngShop.IsOpenGiftTab() == false)
				UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
			Show(false);
			break;

		case Type.Special:
			// The special path needs a product id found by OpenSpecialPurchase; the panel stays
			// open while the purchase runs.
			if(szProductID == string.Empty)
				break;
			
            if (Application.platform == RuntimePlatform.WindowsEditor
                || SectManager.eNationID != 0)
				PanelItemInfo.TestPurchaseSucceededEvent(szProductID);
			else
			{
				if (SectManager.eStoreID == STORE_ID.eSI_AOS_GoogleMarket) // 구글 일본
				{
					GoogleIAB.purchaseProduct(szProductID);
				}
				else if (SectManager.eStoreID == STORE_ID.eSI_AOS_Naver) // 네이버 한국				
				{
					NIAPUnityPlugin.instance.requestPayment(szProductID, nPayPriceKRW, "naverpayment");
				}
			}
			break;

		case Type.Event:
			Show(false);
			break;
		}
	}

	public void OpenPurchase() // 최초결제
	{
		if(Managers.FamilyData.byFirstPurchase == 0)
		{
			DateTime dt;
			// Only a nonzero day count from GetDay shows the popup, and the stored time is
			// rewritten to now first, so the next check measures from this showing.
			int nDays = UICommon.GetDay("PMMFirstPurchase_lastTime", out dt);
			if(nDays != 0)
			{
				UICommon.SetDay("PMMFirstPurchase_lastTime", DateTime.Now);
				type = Type.First;
				UIManager.Inst.StartCoroutine(LoadEvent((int)type, texture, string.Empty));
			}
			return;
		}
	}

	public void OpenEventPurchase() // 이벤트 결제(현재 없음)
	{
	}

	public void OpenSpecialPurchase() // 스페셜 결제
	{
		if(Managers.FamilyData.bySpecialPurchaseStep == 0)
			return;
		// The pay index is 200 plus the step, so step 3 gives 203 and image filter "01". Indexes
		// 205 and 206 give "02" and "03"; others use no filter.
		dwPayIndex = 200 + Managers.FamilyData.bySpecialPurchaseStep;
		szProductID = string.Empty;
		nPayPriceKRW = 0;
		if (SectManager.eStoreID == 0)
		{
			GameTableStruct.PAY_AOS_TABLE tblPay;
			if (Managers.table.m_tbl_Pay.TryGetValue(dwPayIndex, out tblPay))
			{
				szProductID = tblPay.sProductID;
			}
		}
		else if (SectManager.eStoreID == STORE_ID.eSI_AOS_Naver)
		{
			GameTableStruct.PAY_NAVER_TABLE tblPay;
			if (Managers.table.m_tbl_PayNaver.TryGetValue(dwPayIndex, out tblPay))
			{
				szProductID = tblPay.sProductID;
				nPayPriceKRW = (int)tblPay.dPayPriceKRW;
			}
		}

		String filter = string.Empty;
		switch(dwPayIndex)
		{
		case 203:
			filter = "01";
			break;
		case 205:
			filter = "02";
			break;
		case 206:
			filter = "03";
			break;
		}

        type = Type.Special;
		UIManager.Inst.StartCoroutine(LoadEvent((int)type, texture, filter));
		// The step is cleared once loading starts, so later calls return at once until the step is
		// set again.
		Managers.FamilyData.bySpecialPurchaseStep = 0;
	}

	/// <summary>
	/// Static coroutine, so it reaches the panel through UIManager.Inst.ngSpecialPurchase instead
	/// of an instance.
	/// </summary>
	public static IEnumerator LoadEvent(int type, UITexture texture, string filter)
	{
		XmlClass.PopupData data = null;
		yield return Managers.ServState.StartCoroutine(MarketingPopupLoader.GetCoroutine(type, (param) => { data = param as XmlClass.PopupData; }, Managers.EventManager, filter));

		WWW www = null;
		Exception exception = null;
		XmlClass.Popup popup;
		// Only the first popup entry is used; with an empty list nothing is shown.
		using(var iter = data.listPopup.GetEnumerator())
		{
			if(iter.MoveNext())
			{
				popup = iter.Current;
				yield return Managers.ServState.StartCoroutine(DownloadCache.LoadCache(Convert.ToString(popup.Image), (param1, param2) => 
				{ 
					www = param1; 
					exception = param2; 
				}, false));
				string[] sArray = null;
				byte[] bytes = null;
				if(exception == null)
					bytes = www.bytes;
				else
					Debug.LogError("Error StartCoroutine UIManager.LoadPopup[1] www : [" + www.error + "]");
				// The 4×4 size is only a starting size; loading image bytes resizes the texture.
				Texture2D t =	new Texture2D(4, 4);
				if(bytes != null)
					t.LoadImage(bytes);
				else
				{
					// If the cached download yields no bytes, the image is fetched again from the
					// event URL, using the last segment of its name split by '/' or '_' depending
					// on the server.
					if(ServerConstants.serverIP == "203.0.113.10") // 일본테스트
						sArray = popup.Image.Split('/');
					else
						sArray = popup.Image.Split('_');
					if(sArray.Length > 0)
					{
						www = new WWW(string.Format("{0}/{1}/{2}"
							, ServerConstants.eventDownloadURLBase
							, StringDefine.Get(StringIndex.EVENTADDRESSPATH)
							, "promotion/images/popup/" + sArray[sArray.Length - 1]));
						yield return www;
						if(www.error != null)
							Debug.LogError("Error StartCoroutine UIManager.LoadPopup[2] www : [" + www.error + "]");
						www.LoadImageIntoTexture(t);
					}
				}
				texture.mainTexture = t;
				// The panel is shown only after the texture is assigned.
				UIManager.Inst.ngSpecialPurchase.Show(true);
			}
		}
	}

	private void OnGiveUpConfirm(NGMessageBox.eMessageBoxType param)
	{
		if(param == NGMessageBox.eMessageBoxType.okey)
			Show(false);
	}
}
