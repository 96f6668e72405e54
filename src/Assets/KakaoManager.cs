/*
 * Keeps one persistent object that runs the startup flow, caches profile pictures and bridges to
 * native Android and iOS code. Each frame, Update counts down two ranking timers and then steps a
 * small intro state machine. The logo phase plays for 2.5 seconds and then either shows the login
 * screen or jumps to the step that starts loading. Other methods move that machine only by
 * assigning kakaoState, and login, migration and sign-in callbacks can end by setting AUTHEND.
 * Profile images are looked up first in dicProfileImg, then in a hidden on-disk cache under
 * imgPath, and last through a download coroutine.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class KakaoManager : MonoBehaviour {

	
	/// <summary>
	/// Textures by user id. An entry whose texture compares equal to null, for example one that was
	/// destroyed, makes GetProfileImg return tempImg instead.
	/// </summary>
	public Dictionary<string,Texture2D> dicProfileImg = new Dictionary<string,Texture2D>();
	/// <summary>
	/// Searched before dicFriends when an image URL is needed for an id, and its entries are what
	/// SendFriendList reports.
	/// </summary>
	public Dictionary<string,KakaoProfile> dicAppFriends = new Dictionary<string, KakaoProfile>();
	public Dictionary<string,KakaoProfile> dicFriends = new Dictionary<string, KakaoProfile>();

	/// <summary>
	/// Stages of the intro machine in UpdateIntroState. CHECK and AGREEMENT have no case there, so
	/// the machine stays idle in them until something reassigns kakaoState.
	/// </summary>
	enum state
	{
		NONE = 0,
		LOGO = 1,
		NOTICE = 2,
		CHECK = 3,
		AGREEMENT = 4,
		LOGIN = 5,
		AUTHEND = 6,
		START = 7,
		RESUME = 8
	}

	/// <summary>
	/// Placeholder returned whenever a user's picture is not cached yet.
	/// </summary>
	public Texture2D tempImg;
	//true시 동의완료 false시 동의취소
	public bool bAgreement = false;
	public string szSaveID = string.Empty;
	public string szSocialID = string.Empty;
	public string szServiceName = "Google";

	// android owner
	AndroidJavaObject _plugins;
	
	/// <summary>
	/// Assigned in Awake, so Instance is null until the first Awake runs and afterwards points to
	/// the most recent instance.
	/// </summary>
	private static KakaoManager kakaoMgr;
	private Dictionary<string, bool> sendReqProfileImgDic = new Dictionary<string, bool>();
	/// <summary>
	/// Starts at LOGO, so the first Update already begins the logo phase.
	/// </summary>
	private state kakaoState = state.LOGO;
	/// <summary>
	/// Seconds spent in the LOGO phase; a value of exactly zero marks the first logo frame, which
	/// triggers InitShader.
	/// </summary>
	private float fDelta = 0f;
	private string agreement = string.Empty;
	//첫 시작을 위해 만듬,
	private bool bFirstLogin = true;
	/// <summary>
	/// Counts successful downloads since the last unload; WWWUnload compares it with its threshold.
	/// </summary>
	private int nWWWCount = 0;
	private bool bClickCoupon = false;
	
	/// <summary>
	/// Static, so the logo sound plays at most once per process even if the phase is entered again.
	/// </summary>
	private static bool bNeedPlayLogoSnd = true;
	private static float fBGVolume = 1f;
	
	/// <summary>
	/// fRankTimer counts down from 600 seconds once and then raises bRankUpdate; Update never
	/// resets either of them.
	/// </summary>
	public static bool bRankUpdate = false;
	public static float fRankTimer = 600f;
	/// <summary>
	/// Repeating one-hour timer; each time it expires, Update requests the total rank and restarts
	/// it.
	/// </summary>
	public static float fTRankTimer = 3600f;
	
	public static int nSessionLevel = 0;
	public static KakaoManager Instance
	{
		get
		{
			return kakaoMgr;
		}
	}

	public bool bPassLogin = false;
	private string imgPath;
	public bool bIsMigrateCode = false;
	public bool bIsMigrateSocial = false;
	public bool bViewReCreateButton = false;
	public bool bIsDisableIAB = false;

	// Use this for initialization
	void Awake()
	{
		Application.runInBackground = true;
		// Folder of the disk cache for profile pictures, shared by the save and load paths.
		imgPath = AssetBundleHelper.persistentDataPath + "/temp";
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		kakaoMgr = this;

		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// On Android, CallUniqueID and CallGpsOnOff call this activity object directly; on
			// other platforms it stays null.
			_plugins = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		
		Managers.DontDestory(this.gameObject);
		tempImg = (Texture2D)(Resources.Load("Data/Loader/EmptyProfile_Img"));
		base.transform.position = new Vector3(100f, 0f, 0f);

		// The analytics plugins are started here, before CallUniqueID passes the device id to
		// them.
		IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();

		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
		IgaworksADPluginIOS.IgaworksADWithAppKey("YOUR_APP_KEY", "YOUR_HASH_KEY", true );
		
		
		// A fresh start reads the device id. A restart only resets the machine to LOGO.
		if(!Managers.bIsReStart)
			CallUniqueID();
		else
			reStartProcess();
	}

	void Start()
	{
		// Session start pairs with the end and start calls in OnApplicationPause.
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
	}
	
	private void reStartProcess()
	{
		kakaoState = state.LOGO;
	}
	
	/// <summary>
	/// Called once per frame from Update, after the rank timers have been updated.
	/// </summary>
	private void UpdateIntroState()
	{
		switch(kakaoState)
		{
		case state.NONE:
			break;
		case state.LOGO:
			// 로딩 사운드
			if (bNeedPlayLogoSnd)
			{
				bNeedPlayLogoSnd = false;
				
				Managers.Audio._curBgAudioSrc.loop = false;
				Managers.Audio._curBgAudioSrc.clip = Resources.Load("Data/Loader/mgamelogo") as AudioClip;	
				fBGVolume = Managers.FamilyData.option.musicVolume;
				Managers.Audio._curBgAudioSrc.volume = fBGVolume;
				Managers.Audio._curBgAudioSrc.Play();
			}
			
			
			// The if without braces controls the next if, so LoadLogin is tried only when ngLogin
			// is missing. A failed load is ignored here, because the following null check guards
			// the Show call.
			if(UIManager.Inst.ngLogin == null)
			if( !UIManager.Inst.LoadLogin() ){
				
			}
			
			if( UIManager.Inst.ngLogin ){
				UIManager.Inst.ngLogin.Show(true,NGLogin.eLoginState.eJalberixLogo);
			}

			// At 60 frames per second the logo stays for about 150 frames before the opening music
			// starts.
			if(fDelta >= 2.5f)
			{
				// 배경음
				Managers.Audio._curBgAudioSrc.loop = true;
				Managers.Audio._curBgAudioSrc.volume = fBGVolume;
				Managers.Audio._curBgAudioSrc.clip = Resources.Load("Data/Loader/Music/BG_OPENING") as AudioClip;
				Managers.Audio._curBgAudioSrc.Play();
				
				bFirstLogin = false;
				// A fresh launch or a pending migration goes to the login screen. A restart
				// without migration skips straight to AUTHEND.
				if (Managers.bIsReStart == false || Managers.FamilyData.bIsMigrateProcess || Managers.FamilyData.bIsGoogleMigrate)
					kakaoState = state.LOGIN;
				else
					kakaoState = state.AUTHEND;

				fDelta = 0.0f;
			}
			else 
			{
				// True only on the first logo frame after fDelta was reset, so InitShader runs
				// once per logo pass.
				if (fDelta == 0.0f)
					Managers.InitShader();

				fDelta += Time.deltaTime;
			}
			break;
		case state.NOTICE:
			if( UIManager.Inst.ngLogin ){
				UIManager.Inst.ngLogin.Show(false,NGLogin.eLoginState.eLoginStateMax);
			}
			break;
		// Stays in LOGIN and calls Show again every frame until uuid_login, SocialMigrate or a
		// sign-in callback moves the state.
		case state.LOGIN:
			if(UIManager.Inst.ngLogin == null)
			if( !UIManager.Inst.LoadLogin() ){

			}
			
			if( UIManager.Inst.ngLogin )
			{
				UIManager.Inst.ngLogin.Show(true,NGLogin.eLoginState.eKakaoLogin);
				if (Managers.FamilyData.bIsMigrateProcess)
				{
					// The migration message is shown once, because the flag is cleared right after
					// it.
					UIManager.Inst.ngLogin.setMsgBox(1);
					Managers.FamilyData.bIsMigrateProcess = false;
				}
			}
			break;
		case state.AUTHEND:
			// Switches to START before doing the work, so this branch runs for one frame only.
			kakaoState = state.START;
			if (Managers.bIsReStart)
			{
				if(UIManager.Inst.ngIntro == null)
				if( !UIManager.Inst.LoadIntro() ){

				}
				
				if( UIManager.Inst.ngIntro ){
					UIManager.Inst.ngIntro.Show(true,NGIntro.eIntroState.eLoading);
				}
				Managers.FamilyData.bFirstCharLoad = true;
				Managers.Procedure.StartPMO();
			}
			else
				Application.LoadLevel("BundleLoader");
			
			break;
		case state.START:
			break;
		// RESUME just falls back to START without doing anything.
		case state.RESUME:
			kakaoState = state.START;
			break;
		}
	}

	/// <summary>
	/// 프로필 이미지 코루틴
	/// </summary>
	/// <param name="id">Identifier.</param>
	IEnumerator StartProfileImg(string id, string url)
	{
		var www = new WWW(url);
		yield return www;
		
		if(www.isDone){
			if(www.error == null){
				ProfileImgSave(url, www.bytes);
				
				dicProfileImg[id] = www.texture;
				
				www.Dispose();
				// Only successful downloads are counted toward WWWUnload's threshold.
				nWWWCount++;
			}
		}
	}


	/// <summary>
	/// Same as the other overload, but the callback runs only after a successful download; it never
	/// runs on an error.
	/// </summary>
	IEnumerator StartProfileImg(string id, string url, System.Action<string> callback )
	{
		var www = new WWW(url);
		yield return www;
		
		if(www.isDone){
			if(www.error == null){
				ProfileImgSave(url, www.bytes);
				
				dicProfileImg[id] = www.texture;
				
				www.Dispose();
				nWWWCount++;
				
				if(callback != null)
				callback(id);
			}
		}
	}

	/// <summary>
	/// With the default threshold of 100, the 100th counted download triggers UnloadUnusedAssets
	/// and resets the count. Below the threshold nothing happens.
	/// </summary>
	public void WWWUnload( int nCount= 100 ){
		if(  nWWWCount >= nCount 	){
			AsyncOperation async = Resources.UnloadUnusedAssets();
			nWWWCount = 0;
		}
	}
	
	/// <summary>
	/// The cache file name is the last path segment of the URL prefixed with a dot, so
	/// ".../a/p.jpg" is stored as temp/.p.jpg. Two URLs ending in the same segment share one file.
	/// </summary>
	private void ProfileImgSave(string szUrl, byte[] data)
	{
		if (Directory.Exists(imgPath) == false)        
	    {        	
	       DirectoryInfo dir = Directory.CreateDirectory(imgPath);
	       dir.Attributes = FileAttributes.Hidden;                
	    }
	
		File.WriteAllBytes(imgPath + "/." + Path.GetFileName(szUrl), data);
	}
	
	/// <summary>
	/// Uses the disk copy when it decodes. A file that LoadImage rejects is deleted and downloaded
	/// again.
	/// </summary>
	private void ProfileImgLoad(string id, string szUrl )
	{
		if (Directory.Exists(imgPath) == false)        
	    {        	
	       DirectoryInfo dir = Directory.CreateDirectory(imgPath);
	    }
		
		string szFileUrl = imgPath + "/." + Path.GetFileName(szUrl);
		if (File.Exists(szFileUrl))
		{
			var data = File.ReadAllBytes(szFileUrl);
			// A 1×1 texture is created first; LoadImage resizes it to the decoded image.
			dicProfileImg[id] = new Texture2D(1,1);
			if (dicProfileImg[id].LoadImage(data))
			{
				dicProfileImg[id].Apply();
			}
			else
			{
				File.Delete(szFileUrl);
				StartCoroutine(StartProfileImg(id, szUrl));
			}
		}
		else
		{
			StartCoroutine(StartProfileImg(id, szUrl));			
		}		
	}
	
	/// <summary>
	/// Destroys the texture as well, so anyone still holding it loses it. The next GetProfileImg
	/// call for this id loads it again.
	/// </summary>
	public void DelProfileImg(string userid)
	{
		if(dicProfileImg.ContainsKey(userid))
		{
			UnityEngine.Object.Destroy(dicProfileImg[userid]);
			dicProfileImg.Remove(userid);
		}
	}
	
	/// <summary>
	/// Handles a status string: "true" starts GPS and returns 1, and every other input returns 0.
	/// "check" asks the user to open the settings, and cancelling unticks the recommend-friend GPS
	/// toggle.
	/// </summary>
	public int GpsCheckService(string szState)
	{
		if(szState == "true")
		{			
			GPSManager.Instance.GpsStart();
			return 1;
		}
		else if(szState == "check")
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(15029), NGMessageBox.eMessageBoxType.okeycancel
				, param=>{
					switch(param)
					{
					case NGMessageBox.eMessageBoxType.okey:
						CallGpsSetting();
						
						break;
					default:
						{
							NGFriendInfo friendInfo = UIManager.Inst.ngFriendInfo;
							if(friendInfo != null)
							{
								if(friendInfo.panelRecommendFriend.toggleGPS.value != false)
									friendInfo.panelRecommendFriend.toggleGPS.value = false;
							}
						}
						break;
					}
				});
		}
		else if(szState == "exception")
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(15030), NGMessageBox.eMessageBoxType.okey);
		}

		return 0;
	}
	
	/// <summary>
	/// Marks that the coupon was clicked and returns the stored user id.
	/// </summary>
	public string GetCouponMySid()
	{
		bClickCoupon = true;
		return Managers.FamilyData.Userid;
	}
	
	/// <summary>
	/// On pause it ends the analytics session, closes the inline web view and sends the room
	/// position. On resume the inline web view gets priority and returns early; otherwise the
	/// marketing view is tried, then the login view.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
			
			UIManager.Inst.InlineWebViewClose();
			
			Managers.Packet.SendUserRoomPosX();
		}
		else
		{
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
			IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.resume();
			
			if( UIManager.Inst.ngInlineWeb )
			{
				if(UIManager.Inst.ngInlineWeb.bOpenWeb)
				{
					UIManager.Inst.ngInlineWeb.OnApplicationResume();
					return;
				}
			}
			
			if(UIManager.Inst.ngIntroMarketing && UIManager.Inst.ngIntroMarketing.bOpenWeb)
			{
				UIManager.Inst.ngIntroMarketing.OnApplicationResume();
			}
			else if(UIManager.Inst.ngLogin)
			{
				if(UIManager.Inst.ngLogin.bOpenWeb)
				{
					UIManager.Inst.ngLogin.OnApplicationResume();
				}
			}
		}
	}
	
	void Update () {
		
		if(fRankTimer > 0f)
		{
			fRankTimer -= Time.deltaTime;
		}
		else
		{
			if(!bRankUpdate)
			{
				bRankUpdate = true;
			}
		}
		
		if(fTRankTimer > 0f)
		{
			fTRankTimer -= Time.deltaTime;
		}
		else
		{
			// The timer is reset before the request, so the request repeats every hour.
			fTRankTimer = 3600f;
			Managers.FriendsData.ReqMyTotalRank();
		}
		
		UpdateIntroState();
	}
	
	public void MyInfo( string arg )
	{
	}

	/// <summary>
	/// The argument becomes the user id of a new local profile; the name and URL are cleared.
	/// </summary>
	public void DeviceIDSet( string arg )
	{
		Managers.mProfile = new KakaoProfile(arg, string.Empty, string.Empty, false, true);
		ProfileImgLoad( Managers.mProfile.szUserID, Managers.mProfile.szImgUrl );
		Managers.FamilyData.Userid = Managers.mProfile.szUserID;
		Managers.FamilyData.szName = string.Empty;
		Managers.FamilyData.Url = string.Empty;
	}
	
	public void AddFriends(string result)
	{
	}

	// 카카오 메시지: 이 판에는 카카오 로그인이 없어 보내지 않는다.
	public void sendKakaoMessage(string userKey, string message)
	{
		Managers.DebugLog("sendKakaoMessage: not signed in to Kakao (" + userKey + ")");
	}

	/// <summary>
	/// Returns at once, giving either the cached texture or tempImg. A miss starts a load, so
	/// callers must ask again later to get the real picture.
	/// </summary>
	public Texture2D GetProfileImg(string userid)
	{
		if(dicProfileImg.ContainsKey(userid))
		{
			if(dicProfileImg[userid] == null)
			{
				return tempImg;
			}
			
			return dicProfileImg[userid];
		}
		else
		{
			string szUrl = string.Empty;
			
			if(dicAppFriends.ContainsKey(userid))
			{
				szUrl = dicAppFriends[userid].szImgUrl;
			}
			else if(dicFriends.ContainsKey(userid))
			{
				szUrl = dicFriends[userid].szImgUrl;
			}
			
			// With no URL in either friend list, nothing is loaded and the placeholder stays.
			if(szUrl != string.Empty)
			{
				ProfileImgLoad( userid, szUrl );
			}
			
			return tempImg;
		}
	}
	
	public void GetProfileImg(string userid, System.Action<string> callback )
	{
		GetProfileImg( userid, null, callback );
	}
	
	/// <summary>
	/// A non-empty imageUrl overrides the friend lists. The callback runs at once on a cache hit, a
	/// good disk load or a missing URL, and after a successful download otherwise. It is skipped
	/// when the cached entry is null or the download fails.
	/// </summary>
	public void GetProfileImg(string userid, string imageUrl, System.Action<string> callback )
	{
		if( dicProfileImg.ContainsKey(userid) )
		{
			if(dicProfileImg[userid] != null)
			{
				if( callback != null )
					callback( userid );
			}
		}
		else
		{
			string szUrl = string.Empty;
			
			if( string.IsNullOrEmpty(imageUrl) )
			{
				if(dicAppFriends.ContainsKey(userid))
				{
					szUrl = dicAppFriends[userid].szImgUrl;
				}
				else if(dicFriends.ContainsKey(userid))
				{
					szUrl = dicFriends[userid].szImgUrl;
				}
			}
			else
			{
				szUrl = imageUrl;
			}
			
			if( !string.IsNullOrEmpty( szUrl ) )
			{
				if (Directory.Exists(imgPath) == false)
				{        	
				   DirectoryInfo dir = Directory.CreateDirectory(imgPath);
				}
					
				string szFileUrl = imgPath +  "/." + Path.GetFileName( szUrl );
				bool bLoaded = false;
				if (File.Exists(szFileUrl))
				{
					var data = File.ReadAllBytes(szFileUrl);
					dicProfileImg[userid] = new Texture2D(1,1);
					bLoaded = dicProfileImg[userid].LoadImage(data);
					if (bLoaded)
					{
						dicProfileImg[userid].Apply();
						
						if( callback != null )
							callback(userid);
					}
					else
					{
						// A file that fails to decode is deleted; bLoaded stays false, so the
						// download path below runs.
						File.Delete(szFileUrl);
					}
				}
				
				if (!bLoaded)
				{
					if( callback != null )
						StartCoroutine(StartProfileImg(userid, szUrl, callback));
					else
						StartCoroutine(StartProfileImg(userid, szUrl));
				}
			}
			else
			{
				if( callback != null )
					callback( userid );
			}
		}
	}
		
	/// <summary>
	/// Runs the named Java method on the UI thread of the current activity, and only on Android.
	/// Exceptions are swallowed, so a failing call does nothing visible.
	/// </summary>
	static void CallActivityFunction(string methodName, params object[] args)
	{
		if(Application.platform != RuntimePlatform.Android)
			return;
		
		try
		{
			AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("runOnUiThread", new AndroidJavaRunnable(()=> 
			{
				activity.Call(methodName, args);
			}));
		}
		catch (Exception)
		{
		}
	}
	
	/// <summary>
	/// When bViewReCreateButton is set, the id kept in PlayerPrefs is reused and created only once.
	/// On Android the plugin's id is used; its answer "0" falls back to Unity's device identifier
	/// before the id is passed to analytics.
	/// </summary>
	public void CallUniqueID()
	{
		if (bViewReCreateButton)
		{
			// Login Scene에서 리셋버튼
			if(!PlayerPrefs.HasKey("UniqueId"))
			{
				PlayerPrefs.SetString("UniqueId", SystemInfo.deviceUniqueIdentifier);
				PlayerPrefs.Save();
			}
			Managers.FamilyData.szDeviceID = PlayerPrefs.GetString("UniqueId");
			return;
		}
			
		if(Application.platform == RuntimePlatform.Android)
		{
			Managers.FamilyData.szDeviceID = _plugins.Call<string>("CallUniqueID");
			
			if(Managers.FamilyData.szDeviceID == "0")
			{
				Managers.FamilyData.szDeviceID = SystemInfo.deviceUniqueIdentifier;
			}
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setUserId(Managers.FamilyData.szDeviceID);
			
			IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.initialize();
		}
	}
	
	/// <summary>
	/// Stores an id handed in from native code and registers it with the iOS analytics and push
	/// calls.
	/// </summary>
	public void UniqueIDSet(string arg)
	{
		Managers.FamilyData.szDeviceID = arg;

		IgaworksADPluginIOS.IgaworksADSetUserId(Managers.FamilyData.szDeviceID);
		IgaworksADPluginIOS.LiveOpsInitPush();
	}
	
	public void CallCheckGps()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			CallActivityFunction("CallCheckGps");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(CallGpsOnOff() != 1)
			{
				NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(15030), NGMessageBox.eMessageBoxType.okey);
			}
			else
			{
				GPSManager.Instance.GpsStart();
			}
		}
	}
	
	/// <summary>
	/// Returns 1 when location is enabled. It returns 2 when location is disabled on iOS and on
	/// platforms other than Android and iOS; on Android it passes through whatever the plugin
	/// returns.
	/// </summary>
	public int CallGpsOnOff()
	{
		var state = 2;
		if(Application.platform == RuntimePlatform.Android)
		{
			state = _plugins.Call<int>("CallCheckGps2");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			state = Input.location.isEnabledByUser ? 1 : 2;
		}
		return state;
	}
	
	public void CallGpsSetting()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			CallActivityFunction("CallGpsSetting");
		}
	}
	
	public void CallQuitAlter(string msg)
	{
		CallActivityFunction("CallQuitAlter", msg);
	}
	
	public void CallAppStart()
	{
		CallActivityFunction("CallAppStart");
	}
	
	public void CallResponseAlter(string msg, string response)
	{
		CallActivityFunction("CallResponseAlter", msg, response);
	}
	
	public void CallResponseAlterOK(string msg, string response)
	{
		CallActivityFunction("CallResponseAlterOK", msg, response);
	}
	
	/// <summary>
	/// "VER_QUIT" opens the store page, through a URL in the Windows editor. "QUIT" stops the
	/// threads and exits. Any other value is ignored.
	/// </summary>
	public void ResponseAlterOK(string arg)
	{
		if(arg == "VER_QUIT")
		{
			if( Application.platform == RuntimePlatform.WindowsEditor)
			{
				Application.OpenURL(URLData.urlGoogleDownload);
			}
			else
			{
				CallActivityFunction("launchGooglePlayApp");
			}
		}
		else if(arg == "QUIT")
		{
			Managers.ThreadKill();
			Application.Quit();
		}
	}
	
	public void InvokeProcessKill()
	{
		Managers.ThreadKill();
		Application.Quit();
	}

	/// <summary>
	/// Moves the machine to AUTHEND. playrecord is set to 0 only when it is missing; SocialSave and
	/// SocialMigrate set it to 1, and SocialLogout sets it to 0.
	/// </summary>
	public void uuid_login()
	{
		kakaoState = state.AUTHEND;

		if(!PlayerPrefs.HasKey("playrecord"))
		{
			PlayerPrefs.SetInt("playrecord", 0);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// If arg names a public AssetBundleManager method, that method runs on the singleton with no
	/// arguments. "AlterClose" does nothing, and any other value quits the app.
	/// </summary>
	public void ResponseAlter(string arg)
	{
		if(typeof(AssetBundleManager).GetMethod(arg) != null)
		{
			AssetBundleManager m = AssetBundleManager.Instance;
			typeof(AssetBundleManager).GetMethod(arg).Invoke(m, null);
		}
		else
		{
			if(arg == "AlterClose")
			{
			}
			else
			{
				Managers.ThreadKill();
				Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// Expects "flag,width,height", so "1,320,568" sets retina true, width 320 and height 568. A
	/// part that fails to parse leaves that field at 0.
	/// </summary>
	public void SetRetinaDisplay(string arg)
	{
		string[] szArray = arg.Split(',');

		Managers.bRetinaDisplay = szArray[0] == "1" ? true : false;
		float.TryParse(szArray[1], out Managers.deviceWidthPoint);
		float.TryParse(szArray[2], out Managers.deviceHeightPoint);
	}
	
	/// <summary>
	/// Sends a clear first and then the app friends in batches of 50; for example, 120 friends go
	/// out as 50, 50 and 20. One packet object is reused and emptied after each send, and an empty
	/// dictionary sends only the clear.
	/// </summary>
	public void SendFriendList()
	{
		// 전송전에 클리어한 번 먼저 보낸다.
		Managers.Packet.sendKakaoFriendClear();
		
		sendPck_KakaoFriend packet = new sendPck_KakaoFriend();
		int count = dicAppFriends.Count;
		int index = 0;
		foreach(var profile in dicAppFriends.Values)
		{
			++index;
			KakaoFriend friend = new KakaoFriend();
			
			friend.byLen = (byte)Managers.StrLength(profile.szUserID);
			friend.strAccount = profile.szUserID;
			
			packet.KakaoFriendList.Add(friend);
			packet.dwCount += 1;
			
			if(packet.dwCount == 50 || index == count)
			{
				Managers.Packet.sendKakaoAppFriend(packet);
				packet.dwCount = 0;
				packet.KakaoFriendList.Clear();
			}
		}
	}
	
	/// <summary>
	/// t is a count of seconds from 1970-01-01 09:00 and is compared with the local clock. A full
	/// day or more gives the day count plus a suffix; otherwise the result looks like "03:05 " plus
	/// a suffix.
	/// </summary>
	public static string GetPassedTimeHM(int t)
	{
		DateTime bt = new DateTime(1970, 1, 1, 9, 0, 0);
		bt = bt.AddSeconds(t);
		TimeSpan ts = DateTime.Now - bt;
		
		if(ts.Days > 0)
		{
			return ts.Days.ToString() + StringDefine.Get(4);
		}
		else
		{
			return string.Format("{0:00}:{1:00} ", ts.Hours, ts.Minutes) + StringDefine.Get(173);
		}
	}
	
	public static int GetPassedTime(int t)
	{
		DateTime bt = new DateTime(1970, 1, 1, 9, 0, 0);
		bt = bt.AddSeconds(t);
		
		TimeSpan ts = DateTime.Now - bt;
		return Convert.ToInt32(ts.TotalSeconds);
	}
	
	/// <summary>
	/// Computes elapsed time the same way as GetPassedTimeHM, but the result under one day also
	/// includes seconds, for example "03:05:09".
	/// </summary>
	public static string szRemainTime(int t)
	{
		DateTime bt = new DateTime(1970, 1, 1, 9, 0, 0);
		bt = bt.AddSeconds(t);
		TimeSpan ts = DateTime.Now - bt;
		
		if(ts.Days > 0)
		{
			return ts.Days.ToString() + StringDefine.Get(4);
		}
		else
		{
			return string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
		}
	}
	
	/// <summary>
	/// Returns the target minus now in seconds, which becomes negative once t has passed.
	/// </summary>
	public static int GetRemainTime(int t)
	{
		DateTime bt = new DateTime(1970, 1, 1, 9, 0, 0);
		bt = bt.AddSeconds(t);
		
		TimeSpan ts = bt - DateTime.Now;
		return Convert.ToInt32(ts.TotalSeconds);
	}
	
	/// <summary>
	/// The current time on the same scale, so GetRemainTime(GetInitRemainTime() + 60) is about 60.
	/// </summary>
	public static int GetInitRemainTime()
	{
		DateTime bt = new DateTime(1970, 1, 1, 9, 0, 0);
		TimeSpan ts = DateTime.Now - bt;  // 유닉스는 01-01-1970이고 그 이후 흐른 초이므로, GMT기준 +9(한국시간)시간이 있다.
		return Convert.ToInt32(ts.TotalSeconds);
	}
	
	public void CallMemoryInfo()
	{
	}
	
	/// <summary>
	/// A result of 1 shows the success message and records playrecord as 1; other results do
	/// nothing.
	/// </summary>
	public void parserSocialRegister(short sResult)
	{
		if(sResult == 1)
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(2030008), NGMessageBox.eMessageBoxType.okey);
		
		if(sResult == 1)
			SocialSave();
	}
	
	/// <summary>
	/// The local sign-out runs whatever the result; the message appears only for 1.
	/// </summary>
	public void parserSocialUnRegister(short sResult)
	{
		if(sResult == 1)
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(2030005), NGMessageBox.eMessageBoxType.okey);
		
		SocialLogout();
	}
		
	public delegate void SocialLogin();
	/// <summary>
	/// Returns at once if already signed in. On success it stores the social id and runs func, or
	/// moves to AUTHEND when func is null. On failure a message appears only when func was given.
	/// </summary>
	public void SocialforInitialization(SocialLogin func)
	{
		if(Managers.FamilyData.bIsGoogleLogin)
			return;
			
		if(Application.platform == RuntimePlatform.Android)
		{
			GooglePlayGames.PlayGamesPlatform.Activate();
		}
		
		Social.localUser.Authenticate((bool success) => {
			if(success)
			{
				szSocialID = Social.localUser.id;
				
				Managers.FamilyData.bIsGoogleLogin = true;
				if(func != null)
				func();
				else
					kakaoState = state.AUTHEND;
			}
			else
			{
				if(func != null)
				NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(2030006), NGMessageBox.eMessageBoxType.okey);
			}
		});
	}
	
	private void SocialLogout()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			//GameCenter removeFriend 함수가 없음.
		}

		PlayerPrefs.SetInt("playrecord", 0);
		Managers.FamilyData.bIsGoogleLogin = false;
		UIManager.Inst.ngOption.SetGoogleButtonVisible();
	}
	
	/// <summary>
	/// Sends the device id and szSocialID with their lengths, so a successful sign-in must have set
	/// szSocialID first.
	/// </summary>
	public void SendSocialRegister()
	{
		sendPck_BindAccountreg packet = new sendPck_BindAccountreg();
		packet.sUUIDlen = (short)Managers.StrLength(Managers.FamilyData.szDeviceID);
		packet.szUUID = Managers.FamilyData.szDeviceID;
		packet.sAccountlen = (short)Managers.StrLength(szSocialID);
		packet.szAccount = szSocialID;
		Managers.Packet.SendBindAccountreg(packet);
	}
	
	private void SocialSave()
	{
		PlayerPrefs.SetInt("playrecord", 1);
		PlayerPrefs.Save();
		
		UIManager.Inst.ngOption.SetGoogleButtonVisible();
	}
	
	/// <summary>
	/// 1 shows the success text; anything else shows the failure text formatted with szServiceName.
	/// Pressing OK clears bIsMigrateSocial and logs in.
	/// </summary>
	public void ParserSendMigrateProcessBind(short sResult)
	{
		string msg;
		if(sResult == 1)
			msg = StringDefine.PreString(14);
		else
			msg = string.Format(StringDefine.PreString(15), szServiceName);
		
		NGMessageBox.Inst.Open(string.Empty, msg, NGMessageBox.eMessageBoxType.okey, param=>{
			switch(param)
			{
			case NGMessageBox.eMessageBoxType.okey:
				bIsMigrateSocial = false;
				
				SessionLogin.LoginUser();
				break;
			}
		});
	}
	
	/// <summary>
	/// Marks a social migration, records playrecord as 1 and lets the next frame run AUTHEND.
	/// </summary>
	public void SocialMigrate()
	{
		bIsMigrateSocial = true;
		kakaoState = state.AUTHEND;
		
		PlayerPrefs.SetInt("playrecord", 1);
		PlayerPrefs.Save();		
	}
	
	public void ADBrixEndSession()
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
	}
	
	public void ADBrixStartSession()
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
	}
	
	/// <summary>
	/// Both the Android and the iOS plugin call are made regardless of the platform.
	/// </summary>
	public void ADBrixBuying(string szInfo)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy(szInfo);
		IgaworksADPluginIOS.AdbrixBuy( szInfo );
	}

	public void ADBrixRetention(string szInfo)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(szInfo);
		IgaworksADPluginIOS.AdbrixRetention( szInfo );
	}
	
	public void ADBrixFirstTimeExperience(string szInfo)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(szInfo);
		IgaworksADPluginIOS.AdbrixFirstTimeExperience( szInfo );
	}

	/// <summary>
	/// Only item ids listed in the table are reported, and they are sent as retention events under
	/// the table's name.
	/// </summary>
	public void ADBrixGameItemBuying(int nItemID)
	{
		if(Managers.table.m_tbl_Adbrix.ContainsKey(nItemID))
		{
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(Managers.table.m_tbl_Adbrix[nItemID].szName);
			IgaworksADPluginIOS.AdbrixRetention(Managers.table.m_tbl_Adbrix[nItemID].szName);
		}
	}
	
	public void TargetPush(string user_group, UnityEngine.Object user_data)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.setTargetingData(user_group, (bool)user_data);
	}
	
	public void ClientPush()
	{
	}
	
	public void PushEnableService(bool enable)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.enableService(enable);
		IgaworksADPluginIOS.LiveOpsSetRemotePushEnable( enable );
	}
}
