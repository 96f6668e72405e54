/*
 * Holds the game's external link addresses as static strings and opens one of them through Unity's
 * Application.OpenURL. OpenURL maps an eURLData value to one of these fields, appends a
 * caller-supplied suffix, and returns without opening anything when the result is empty. The
 * fields are public, static and not readonly, so an assignment anywhere changes what later calls
 * open.
 */
using UnityEngine;

/// <summary>
/// URL
/// </summary>
public class URLData
{
	#region URLData

	// ダウンロードコードを使用したダウンロードURL
	public static string urlGoogleDownload		= "market://details?id=com.example.game";
	public static string urlNaverDownload		= "";

	public static string urlItunesDownload		= "https://itunes.apple.com/jp/app/example-app/id000000000?l=en&mt=8";

	// 規約
	public static string urlAgreement			= "http://pm.game.example/kiyaku.html";

	// 導入時クロスプロモーション
	public static string urlIntroMarketing		= "http://pmmobile.game.example/PM/PRINCESS_popup_new.php?version={0}&link={1}";

	// ルーム内イベント告知
	public static string urlRoomEvent			= "http://pmmobile.game.example/PM/gamebanner/xml/PRINCESS_notice_android.html";

	// クーポン登録
	public static string urlCoupon				= "http://pmmobile.game.example/PM/coupon/coupon.page";
	
	// 公式HPのURL
	public static string urlHomepage				= "";	
	
	// お知らせ用のURL
	public static string urlNotice					= "http://pmmobile.game.example/PM/gamebanner/xml/urlNotice.xml";

	// Facebook用のURL
	public static string urlFacebook				= "";
	
	// 遊び方用のURL
	public static string urlMenual				= "";
	
	// マーケティング用URLのXMLリンク先
	public static string urlIntroMarketingXML	= "http://pmmobile.game.example/PM/gamebanner/xml/urlIntroMarketingXML.xml";
	
	// イベント用のURL
	public static string urlEvent				= "http://pmmobile.game.example/PM/gamebanner/xml/urlEvent.xml";
	
	public static string urlSpecialPurchase			= "";
	
	// お問い合わせ
	public static string urlQnA				= "http://csweb.game.example/mobile/princess/question.page";
	
	// レビュー
	public static string urlReviewGoogle			= "market://details?id=com.example.game";
	/// <summary>
	/// Empty here, so a review request on the Naver store opens something only when urlAdd is
	/// non-empty.
	/// </summary>
	public static string urlReviewNaver			= "";
	public static string urlReviewApple			= "https://itunes.apple.com/jp/app/example-app/id000000000?l=en&mt=8";	

	#endregion
	
	/// <summary>
	/// URL開く関数
	/// </summary>
	public static void OpenURL(eURLData urlData, string urlAdd)
	{
		// Starting empty means an eURLData value with no case below leaves url empty.
		var url = string.Empty;

		switch(urlData)
		{
			case eURLData.urlCoupon:
			{
				url = urlCoupon;
				break;
			}
			case eURLData.urlHomepage:
			{
				url = urlHomepage;
				break;
			}
			case eURLData.urlNotice:
			{
				url = urlNotice;
				break;
			}
			case eURLData.urlFacebook:
			{
				url = urlFacebook;
				break;
			}
			case eURLData.urlMenual:
			{
				url = urlMenual;
				break;
			}
			case eURLData.urlEvent:
			{
				url = urlEvent;
				break;
			}
			case eURLData.urlQnA:
			{
				url = urlQnA;
				break;
			}
			
			case eURLData.urlReview:
			{
				     // Chooses the review link from the current store id; a store other than these
				     // two leaves url empty.
				     if(SectManager.eStoreID == STORE_ID.eSI_AndroidMarket)	{ url = urlReviewGoogle; }
				else if(SectManager.eStoreID == STORE_ID.eSI_AOS_Naver)		{ url = urlReviewNaver; }
					
				break;
			}
		}
		
		// URLを開くパラメータを追加したい場合はurlAddから追加する
		url += urlAdd;
		
		// Returns only when the selected base and urlAdd are both empty; for example, an empty
		// urlHomepage plus urlAdd "?a=1" gives "?a=1", which is still opened.
		if(url == string.Empty) return;
		
		// URLを開く
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			// Windowsエディタ用
			Application.OpenURL(url);
		}
		else
		{
			// Both branches make the same call, so the platform check does not change which
			// address is opened.
			Application.OpenURL(url);
		}
	}
}
