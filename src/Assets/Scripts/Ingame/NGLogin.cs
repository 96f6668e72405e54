/*
 * Drives the login screen. It handles the terms-agreement checkbox, which is stored in PlayerPrefs
 * and gates the device-ID login. It opens and closes the inline terms web view. It also runs a
 * multi-step account-migration dialog. For migration, the move-account button opens the ID/code
 * entry box (step 1). OK stores the stripped values and connects. The server's answer to
 * parserCheckMigrate shows either a confirm box (step 2) or an error box (step 3). Confirming
 * sends a migrate packet that binds the entered account to this device's ID. When no
 * AssetBundleManager instance exists yet, LoadAssetList first fetches an XML asset list for a
 * server flag and connects afterwards.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

public class NGLogin : MonoBehaviour
{
	public enum eLoginState
	{
		eJalberixLogo,
		eKakaoLogin,
		eLoginStateMax
	}

	public GameObject[] goLoginState;

	public GameObject goLoginMenu;

	public GameObject goAgreeWeb;

	public UISprite sprAgreeCheck;

	public UISprite sprWebTitleBar;

	public UIEventListener listenerAgreeCheck;

	public UIEventListener listenerAgreeText;

	public UIEventListener listeneruuidLogin;

	public UIEventListener listenergoogleLogin;

	public UIEventListener listenermoveAccount;

	public UIEventListener listenerWebBtnClose;

	/// <summary>
	/// Index 0 is the ID/code entry box, 1 the migration confirm box, and 2 the error box;
	/// setMsgBox toggles them by step.
	/// </summary>
	public GameObject[] goMsg = new GameObject[3];

	public GameObject goMsg1btnOk;

	public GameObject goMsg2btnOk;

	public GameObject goMsg2btnCancel;

	public GameObject goMsg3btnOk;

	public UILabel labelID;

	public UILabel labelFamilyName;

	public UIInput inputID;

	public UIInput inputCODE;

	/// <summary>
	/// Static so the entered ID survives until funcClickMsg2Ok builds the migrate packet after the
	/// server round-trip.
	/// </summary>
	public static string szID = string.Empty;

	public static string szCode = string.Empty;

	public UISprite sprText;

	public UISprite sprTitle;

	public GameObject goNewGame;

	public GameObject goAgreement;

	/// <summary>
	/// eLoginStateMax means no state panel is shown; Show compares against it to decide whether to
	/// redraw.
	/// </summary>
	private NGLogin.eLoginState eCurState = NGLogin.eLoginState.eLoginStateMax;

	private bool bCurActive;

	private bool bAgreeCheck;

	private Vector3 _btnUuidUpPos = new Vector3(0f, -40f, 0f);

	private Vector3 _btnUuidDownPos = new Vector3(0f, -180f, 0f);

	private int iBlankX;

	private int iBlankY;

	private int iScrHeight;

	private int iBarHeight;

	public bool bOpenWeb;

	/// <summary>
	/// Read from the "playrecord" pref. 0 sends the login button to the device-ID login; any other
	/// value uses the social initialisation path.
	/// </summary>
	private int nLoginValue;

	/// <summary>
	/// Stays 0 when the XML attribute is missing or not a number, because int.TryParse writes 0 on
	/// failure.
	/// </summary>
	public static int iMarketReviewSrv;

	private XmlDocument xmlAssetBundlesDoc = new XmlDocument();

	private string webAddr
	{
		get
		{
			// The GPU family is picked by a case-insensitive substring of the device name;
			// anything unmatched falls back to the eMali entry.
			GPUType type;
			if (SystemInfo.graphicsDeviceName.ToLower().Contains("adreno"))
			{
				type = GPUType.eAdreno;
			}
			else if (SystemInfo.graphicsDeviceName.ToLower().Contains("powervr"))
			{
				type = GPUType.ePowerVR;
			}
			else if (SystemInfo.graphicsDeviceName.ToLower().Contains("tegra"))
			{
				type = GPUType.eTegra;
			}
			else
			{
				type = GPUType.eMali;
			}
			// Routes 1 and 2 use a GPU-specific path. Routes 11 and 12 always use the PowerVR
			// path. Any other route yields an empty string.
			switch (AssetBundleManager.iDownloadRouteValue)
			{
			case 1:
				return AssetBundleManager.szDownloadDataRoot + "PrincessMakerAndroid/" + AssetBundleManager.GetAssetbundlePath(type) + "/";
			case 2:
				return AssetBundleManager.szDownloadDataRoot + "PrincessMakerAndroid2/" + AssetBundleManager.GetAssetbundlePath(type) + "/";
			case 11:
				return AssetBundleManager.szDownloadDataRoot + "PrincessMakerIPhone/" + AssetBundleManager.GetAssetbundlePath(GPUType.ePowerVR) + "/";
			case 12:
				return AssetBundleManager.szDownloadDataRoot + "PrincessMakerIPhone2/" + AssetBundleManager.GetAssetbundlePath(GPUType.ePowerVR) + "/";
			}
			return string.Empty;
		}
	}

	private void Awake()
	{
		this.listenerAgreeCheck.onClick = new UIEventListener.VoidDelegate(this.OnClickAgreeCheck);
		this.listenerAgreeText.onClick = new UIEventListener.VoidDelegate(this.OnClickAgreeText);
		this.listeneruuidLogin.onClick = new UIEventListener.VoidDelegate(this.OnClickuuidLogin);
		this.listenergoogleLogin.onClick = new UIEventListener.VoidDelegate(this.OnClickgoogleLogin);
		this.listenermoveAccount.onClick = new UIEventListener.VoidDelegate(this.OnClickmoveAccount);
		this.listenerWebBtnClose.onClick = new UIEventListener.VoidDelegate(this.OnClickWebBtnClose);
		UIEventListener.Get(this.goMsg1btnOk).onClick = new UIEventListener.VoidDelegate(this.funcClickMsg1Ok);
		UIEventListener.Get(this.goMsg2btnOk).onClick = new UIEventListener.VoidDelegate(this.funcClickMsg2Ok);
		UIEventListener.Get(this.goMsg2btnCancel).onClick = new UIEventListener.VoidDelegate(this.funcClickMsg2Cancel);
		UIEventListener.Get(this.goMsg3btnOk).onClick = new UIEventListener.VoidDelegate(this.funcClickMsg3Ok);
		UIEventListener.Get(this.goNewGame).onClick = new UIEventListener.VoidDelegate(this.funcClickNewGame);
		this.goNewGame.SetActive(KakaoManager.Instance.bViewReCreateButton);
		this.eCurState = NGLogin.eLoginState.eLoginStateMax;
		this.SetInlineWebPos();
		this.bOpenWeb = false;
		// Starts hidden; StartLogin, Show or DrawOnlyBG activate it later.
		base.gameObject.SetActive(false);
		// With a saved agreement, the agreement panel is hidden once accepted, the title is shown,
		// and the login button moves to the lower position.
		if (PlayerPrefs.HasKey("Agreement"))
		{
			this.bAgreeCheck = PlayerPrefs.GetString("Agreement").Equals("true");
			this.goAgreement.SetActive(!this.bAgreeCheck);
			this.sprTitle.gameObject.SetActive(this.bAgreeCheck);
			this.listeneruuidLogin.gameObject.transform.position = ((!this.bAgreeCheck) ? this._btnUuidUpPos : this._btnUuidDownPos);
		}
		this.HideButtons();
	}

	private void funcClickNewGame(GameObject go)
	{
		// Range with int arguments returns 0–99, so the new ID is the device identifier plus a
		// suffix such as "42". It is saved and used as the device ID before logging in again.
		string value = UnityEngine.Random.Range(0, 100).ToString();
		PlayerPrefs.SetString("UniqueId", SystemInfo.deviceUniqueIdentifier + value);
		PlayerPrefs.Save();
		Managers.FamilyData.szDeviceID = PlayerPrefs.GetString("UniqueId");
		KakaoManager.Instance.uuid_login();
	}

	private void funcClickMsg1Ok(GameObject go)
	{
		NGLogin.szID = NGUIText.StripSymbols(this.inputID.value);
		NGLogin.szCode = NGUIText.StripSymbols(this.inputCODE.value);
		// An empty ID or code closes the entry box and shows the error box instead of connecting.
		if (NGLogin.szID == string.Empty || NGLogin.szCode == string.Empty)
		{
			this.goMsg[0].SetActive(false);
			this.setMsgBox(3);
		}
		else
		{
			KakaoManager.Instance.bIsMigrateCode = true;
			// With an AssetBundleManager instance, the connection starts directly. Otherwise the
			// region settings are applied and LoadAssetList connects after reading the asset list.
			if (AssetBundleManager.Instance != null)
			{
				SessionLogin.ServerConnect();
			}
			else
			{
				AssetBundleManager.SettingJapan();
				base.StartCoroutine(this.LoadAssetList());
			}
			this.setMsgBox(0);
		}
	}

	private void funcClickMsg2Ok(GameObject go)
	{
		this.setMsgBox(0);
		sendPck_MigrateProcess sendPck_MigrateProcess = new sendPck_MigrateProcess();
		// Each string is sent with a length from Managers.StrLength, and the new UUID is this
		// device's current ID.
		sendPck_MigrateProcess.sAccountlen = (short)Managers.StrLength(NGLogin.szID);
		sendPck_MigrateProcess.szAccount = NGLogin.szID;
		sendPck_MigrateProcess.sNewUUIDlen = (short)Managers.StrLength(Managers.FamilyData.szDeviceID);
		sendPck_MigrateProcess.szNewUUID = Managers.FamilyData.szDeviceID;
		Managers.Packet.SendMigrateProcess(sendPck_MigrateProcess);
	}

	private void funcClickMsg2Cancel(GameObject go)
	{
		Managers.Packet.DisConnectSocket(0, "Session");
		this.setMsgBox(0);
	}

	private void funcClickMsg3Ok(GameObject go)
	{
		Managers.Packet.DisConnectSocket(0, "Session");
		this.setMsgBox(0);
	}

	/// <summary>
	/// Step -1 hides only the confirm box, and step 0 hides all three. Steps 1 and 3 only show a
	/// box, so callers hide the others themselves. Step 2 also clears both inputs before swapping
	/// the entry box for the confirm box.
	/// </summary>
	public void setMsgBox(int nStep)
	{
		switch (nStep)
		{
		case -1:
			this.goMsg[1].SetActive(false);
			break;
		case 0:
			for (int i = 0; i < 3; i++)
			{
				this.goMsg[i].SetActive(false);
			}
			break;
		case 1:
			this.goMsg[0].SetActive(true);
			break;
		case 2:
			this.inputID.value = string.Empty;
			this.inputCODE.value = string.Empty;
			this.goMsg[0].SetActive(false);
			this.goMsg[1].SetActive(true);
			break;
		case 3:
			this.goMsg[2].SetActive(true);
			break;
		}
	}

	public void parserCheckMigrate(revPck_MigrateCheck data)
	{
		// Return code 1 means the account was found; its ID and family name fill the confirm box.
		// Any other code shows the error box.
		if (data.sReturnCode == 1)
		{
			this.labelID.text = data.szAccount;
			this.labelFamilyName.text = data.szFamilyName;
			this.setMsgBox(2);
		}
		else
		{
			this.setMsgBox(3);
		}
	}

	public void StartLogin()
	{
		base.gameObject.SetActive(true);
	}

	private void SetInlineWebPos()
	{
		// Scales the title bar height from a 720-pixel-high layout to screen pixels: a bar of 60
		// on a 1080-pixel screen gives 90. The result becomes the web view's top offset.
		this.iBarHeight = (int)(this.sprWebTitleBar.height * Screen.height / 720 + 0.99f);
	}

	private void OpenURLPageInlineWeb()
	{
		UIManager.Inst.InlineWebViewShow(URLData.urlAgreement, this.iBarHeight, 0, 0, 0);
	}

	private void OpenURLPageFullWeb()
	{
	}

	public void Show(bool bActive, NGLogin.eLoginState eState = NGLogin.eLoginState.eLoginStateMax)
	{
		// Redraws only when the active flag or state changes. Hiding resets the state to
		// eLoginStateMax, so showing the same state later redraws it.
		if (this.bCurActive != bActive || this.eCurState != eState)
		{
			this.bCurActive = bActive;
			this.eCurState = eState;
			if (bActive)
			{
				base.gameObject.SetActive(true);
				for (int i = 0; i < 2; i++)
				{
					// Only the first two entries of goLoginState are toggled, one per real state.
					if (i == (int)eState)
					{
						this.goLoginState[i].SetActive(true);
					}
					else
					{
						this.goLoginState[i].SetActive(false);
					}
				}
				this.SetState();
			}
			else
			{
				this.eCurState = NGLogin.eLoginState.eLoginStateMax;
				base.gameObject.SetActive(false);
			}
		}
	}

	public void DrawOnlyBG()
	{
		base.gameObject.SetActive(true);
		// Resetting the state makes a later Show call with any real state redraw. Only the second
		// state panel is shown, with the login menu hidden.
		this.eCurState = NGLogin.eLoginState.eLoginStateMax;
		for (int i = 0; i < 2; i++)
		{
			this.goLoginState[i].SetActive(false);
		}
		this.goLoginState[1].SetActive(true);
		this.goLoginMenu.SetActive(false);
	}

	private void SetState()
	{
		NGLogin.eLoginState eLoginState = this.eCurState;
		if (eLoginState == NGLogin.eLoginState.eJalberixLogo)
		{
		}
		else if (eLoginState == NGLogin.eLoginState.eKakaoLogin)
		{
			// A stored play record hides the Google and move-account buttons and sets which login
			// path OnClickuuidLogin takes.
			if (PlayerPrefs.HasKey("playrecord"))
			{
				this.listenergoogleLogin.gameObject.SetActive(false);
				this.listenermoveAccount.gameObject.SetActive(false);
				this.nLoginValue = PlayerPrefs.GetInt("playrecord");
			}
			// A pending Google-migrate flag is cleared first, so the click below fires only once.
			if (Managers.FamilyData.bIsGoogleMigrate)
			{
				Managers.FamilyData.bIsGoogleMigrate = false;
				this.OnClickgoogleLogin(null);
			}
		}
	}

	private void OnClickAgreeCheck(GameObject go)
	{
		this.bAgreeCheck = !this.bAgreeCheck;
		this.sprAgreeCheck.gameObject.SetActive(this.bAgreeCheck);
		// Checking also stores the GPS agreement as "true". Unchecking writes only "Agreement" and
		// leaves "GpsAgreement" as it was.
		if (this.bAgreeCheck)
		{
			PlayerPrefs.SetString("Agreement", "true");
			PlayerPrefs.SetString("GpsAgreement", "true");
		}
		else
		{
			PlayerPrefs.SetString("Agreement", "false");
		}
		PlayerPrefs.Save();
	}

	private void OnClickAgreeText(GameObject go)
	{
		this.bOpenWeb = true;
		this.goAgreeWeb.SetActive(true);
		this.OpenURLPageInlineWeb();
	}

	public void OnClickuuidLogin(GameObject go)
	{
		// Without the agreement checked, an alert is shown and no login starts.
		if (!this.bAgreeCheck)
		{
			KakaoManager.Instance.CallResponseAlter("利用規約を確認してください。", "AlterClose");
		}
		else if (this.nLoginValue == 0)
		{
			KakaoManager.Instance.uuid_login();
		}
		else
		{
			KakaoManager.Instance.SocialforInitialization(null);
		}
	}

	private void OnClickgoogleLogin(GameObject go)
	{
		KakaoManager.Instance.CallResponseAlter("準備中", "AlterClose");
	}

	private void OnClickmoveAccount(GameObject go)
	{
		this.setMsgBox(1);
	}

	public void KeyDownEscape()
	{
		// Hides the web panel and clears the flag; unlike OnClickWebBtnClose, it does not call
		// InlineWebViewClose.
		this.bOpenWeb = false;
		this.goAgreeWeb.SetActive(false);
	}

	private void OnClickWebBtnClose(GameObject go)
	{
		this.bOpenWeb = false;
		UIManager.Inst.InlineWebViewClose();
		this.goAgreeWeb.SetActive(false);
	}

	public void OnApplicationResume()
	{
		base.gameObject.SetActive(true);
		// Schedules a method by name after 0.2 seconds once the object is active again.
		base.Invoke("OpenURLPage", 0.2f);
	}

	public void LoginSuccess()
	{
		this.goLoginMenu.SetActive(false);
	}

	private void HideButtons()
	{
		// Only iPhone and Android builds change the buttons. The move-account button is shown
		// there only after agreement.
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			this.listenergoogleLogin.gameObject.SetActive(false);
			this.goNewGame.SetActive(false);
			this.listenermoveAccount.gameObject.SetActive(this.bAgreeCheck);
			break;
		}
	}

	private IEnumerator LoadAssetList()
	{
		WWW www = new WWW(this.webAddr + "AssetBundles/AssetBundleDatabase/listInfo_xml.assetbundle");
		yield return www;
		// A download error shows an alert built from a preset string.
		if (www.error != null)
		{
			KakaoManager.Instance.CallQuitAlter(StringDefine.PreString(4));
		}
		else
		{
			TextAsset textAsset = www.assetBundle.mainAsset as TextAsset;
			// A null XmlResolver stops the XML load from resolving external references.
			this.xmlAssetBundlesDoc.XmlResolver = null;
			this.xmlAssetBundlesDoc.LoadXml(textAsset.text);
			// Unload(false) frees the bundle; the text already copied out stays usable.
			www.assetBundle.Unload(false);
			www.Dispose();
			string value = this.xmlAssetBundlesDoc.DocumentElement.GetAttribute("MarketReviewSrv");
			int.TryParse(value, out NGLogin.iMarketReviewSrv);
			// The forced-server config is read before connecting.
			ConfigMgr.ReadForcedServerLogin();
			SessionLogin.ServerConnect();
		}
	}
}
