using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;

public class UIManager : MonoBehaviour
{
	public delegate void Callback();

    private delegate void LoadDone(Type newState);
	
	#region Object Property
	private static UIManager instance; // Singleton
	[HideInInspector] public Transform camTransform = null;
	[HideInInspector] public UICamera uiCamera;
	[HideInInspector] public NGEmptyCollider ngEmptyCollider = null;
	[HideInInspector] public NGEndingCollider ngEndingCollider = null;
	[HideInInspector] public NGBlank ngBlank = null;
	[HideInInspector] public NGMessageBox ngMessageBox = null;
	[HideInInspector] public NGMessageBoxVIP ngMessageBoxVIP = null;
	[HideInInspector] public NGMailSend ngMailSend = null;
	[HideInInspector] public NGFriendInfo ngFriendInfo = null;
	[HideInInspector] public NGShop ngShop = null;
	[HideInInspector] public NGShopPopup ngShopPopup = null;
	[HideInInspector] public NGStorage ngStorage = null;
	[HideInInspector] public NGChatting ngChatting = null;
	[HideInInspector] public NGPanelQuest ngQuest = null;
	[HideInInspector] public NGMonthlySchedule ngMonthlySchedule = null;
	[HideInInspector] public NGStatus ngStatus = null;
	[HideInInspector] public NGBuff ngBuff = null;
	[HideInInspector] public NGRoomMenu ngRoomMenu = null;
	[HideInInspector] public NGFriendMenu ngFriendMenu = null;
	[HideInInspector] public NGFieldMenu ngFieldMenu = null;
	[HideInInspector] public NGTownMenu ngTownMenu = null;
	[HideInInspector] public NGBattle ngBattle = null;
	[HideInInspector] public NGFamilyInfo ngFamilyIInfo;
	[HideInInspector] public NGStatusDetail ngStatusDetail;
	[HideInInspector] public NGGuestBook ngGuestBook = null;
	[HideInInspector] public NGMinimap ngMinimap_Base;
	[HideInInspector] public NGMinimap ngMinimap;
	[HideInInspector] public NGEmotion ngEmotion = null;
	[HideInInspector] public NGFriend ngFriend = null;
	[HideInInspector] public NGHouseMenu ngHouseMenu = null;
	[HideInInspector] public NGOption ngOption = null;
	[HideInInspector] public NGScheduleResult ngScheduleResult = null;
	[HideInInspector] public NGHope ngHope = null;
	[HideInInspector] public NGEventFade ngEventFade = null;
	[HideInInspector] public NGLogin ngLogin;
	[HideInInspector] public NGIntro ngIntro;
	[HideInInspector] public NGIntroMarketing ngIntroMarketing;
	[HideInInspector] public NGInlineWeb ngInlineWeb;
	[HideInInspector] public NGPrologueManager ngPrologueManager;
	[HideInInspector] public NGDialogBG ngDialogBG;
	[HideInInspector] public NGRoomInput ngRoomInput = null;
	[HideInInspector] public NGEndingResult ngEndingResult;
	[HideInInspector] public NGReward ngReward;
	[HideInInspector] public NGPetPanel ngPetPanel;
	[HideInInspector] public NGPetPosition ngPetPosition;
	[HideInInspector] public NGPetSNG ngPetSNG;
	[HideInInspector] public NGPetSNGMenu ngPetSNGMenu;
	[HideInInspector] public NGPetStatus ngPetStatus;
	[HideInInspector] public NGPetHelpList ngPetHelpList;
	[HideInInspector] public NGCustomizing ngCustomizing;
	[HideInInspector] public NGMonthlyResult ngMonthlyResult;
	[HideInInspector] public NGRewardBox ngRewardBox;
	[HideInInspector] public NGPrefer ngPrefer;
	[HideInInspector] public NGRoulette ngRoulette;
	[HideInInspector] public NGMail ngMail = null;
	[HideInInspector] public NGScheduleMiniGame ngScheduleMiniGame = null;
	[HideInInspector] public NGScheduleFriend ngScheduleFriend = null;
	[HideInInspector] public NGSchedulePopup ngSchedulePopup = null;
	[HideInInspector] public NGScheduleNotice ngScheduleNotice = null;
	[HideInInspector] public NGAlbum ngAlbum = null;
	[HideInInspector] public NGCreate ngCreate = null;
	[HideInInspector] public NGMarketingEvent ngMarketingEvent;
	[HideInInspector] public NGFestival ngFestival;
	[HideInInspector] public NGFestivalSubject ngFestivalSubject;
	[HideInInspector] public NGEndingSeq ngEndingSeq = null;
	[HideInInspector] public NGHopeGuide ngHopeGuide = null;
	[HideInInspector] public NGEndDirect ngEndDirect = null;
	[HideInInspector] public NGEndingRank ngEndingRank = null;
	[HideInInspector] public NGConnect ngConnect = null;
	[HideInInspector] public NGSendButton ngSendButton = null;
	[HideInInspector] public ChangingAppearance ngChangingAppearance;
	[HideInInspector] public NGDialog ngDialog;
	[HideInInspector] public NGPester ngPester;
	[HideInInspector] public NGTutorial ngTutorial;
	[HideInInspector] public NGHelpOut ngHelpOut;
	[HideInInspector] public NGExitGame ngExitGame = null;
	[HideInInspector] public NGTownChurch ngTownChurch;
	[HideInInspector] public NGTownHospital ngTownHospital;
	[HideInInspector] public NGTownRestaurant ngTownRestaurant;
	[HideInInspector] public HolyGround ngHolyGround;
	[HideInInspector] public SpecialPurchase ngSpecialPurchase;
	[HideInInspector] public NGAniRepeatPlayer ngAniRepeatPlayer;
	[HideInInspector] public NGCredit ngCredit;
	[HideInInspector] public NGHelper ngHelper;
	[HideInInspector] public NGFamilyChange ngFamilyChange;
	[HideInInspector] public NGCreateHopeGuide ngCreateHopeGuide;
	[HideInInspector] public NGAchievement ngAchievement;
	[HideInInspector] public AtlasLink atlasLink;

	private System.Type curState = null;
	
	public bool bEndingSequences = false;
    public bool bUIResourceLoaded = false;
	AssetBundle uiAssetBundle;

	public bool bIntroWeb = false;
	public bool bIntroMarketingWeb = false;

	public bool bPrologueFirstPlay = false;
	private int vSync = 0;

    UniWebView _webView = null;

	public bool bReadNotice = false;
	public bool bDownloadProcess = false;

	public bool bShowUI = false;

	#endregion

	#region List Property
	private List<bool> fullModeList = new List<bool>();
	private Dictionary<NGType, List<NGType>> fullModeDeactive = new Dictionary<NGType, List<NGType>>();
	private Dictionary<string, GameObject> dicLoadedUI = new Dictionary<string, GameObject>();
	#endregion
	
	#region Resource Info
	private string uiBundleName = "NGPrefab";
	public int nToggleGroup = 2;
	public static UIManager Inst {
		get {
			if (instance == null)
				instance = GameObject.FindObjectOfType<UIManager>();
			
			return instance;
		}
	}

    public IEnumerator LoadUIRes()
    {
		string fileName = AssetBundleManager.Instance.GetAssetURL(uiBundleName);

		if(!string.IsNullOrEmpty(fileName))
		{
			string path = "file://" + AssetBundleHelper.persistentDataPath + "/" + fileName;
			WWW www = new WWW(path);
			
			yield return www;
			
			if (string.IsNullOrEmpty(www.error))
			{
				uiAssetBundle = www.assetBundle;
			}
			
			www.Dispose();
		}
    }

	public IEnumerator LoadNGPrefab()
	{
		bUIResourceLoaded = false;

		// Basic
		LoadFromPreLoad("AtlasLink");
		yield return null;
		LoadFromPreLoad("Status_Anchor");
		yield return null;
		LoadFromPreLoad("ChangingAppearance");
		yield return null;
		LoadFromPreLoad("Chat_Panel");
		yield return null;
		LoadFromPreLoad("Shop");
		yield return null;
		LoadFromPreLoad("Storage");
		yield return null;
		LoadFromPreLoad("Pet_Panel");
		yield return null;
		LoadFromPreLoad("EventFade");
		yield return null;
		LoadFromPreLoad("MarketingEvent");
		yield return null;
		LoadFromPreLoad("NGCreate");
		yield return null;
		LoadFromPreLoad("NGPrefer");
		yield return null;
		LoadFromPreLoad("EmptyCollider");
		yield return null;
		LoadFromPreLoad("EndingCollider");
		yield return null;
		LoadFromPreLoad("MonthlySchedule_Panel");
		yield return null;
		LoadFromPreLoad("Panel_Quest");
		yield return null;
		LoadFromPreLoad("MessageBox");
		yield return null;
		LoadFromPreLoad("MessageBoxVIP");
		yield return null;
		LoadFromPreLoad("MailSend");
		yield return null;
		LoadFromPreLoad("Panel_Battle");
		yield return null;
		LoadFromPreLoad("Friend");
		yield return null;
		LoadFromPreLoad("NGOption");
		yield return null;
		LoadFromPreLoad("DayPrefab");
		yield return null;
		LoadFromPreLoad("NGDialogBG");
		yield return null;
		LoadFromPreLoad("ScheduleItem");
		yield return null;
		LoadFromPreLoad("ScheduleItemRest");
        yield return null;
		LoadFromPreLoad("ScheduleItemField");
        yield return null;
		LoadFromPreLoad("Reward");
		yield return null;
		LoadFromPreLoad("Pet_Position");
		yield return null;
		LoadFromPreLoad("Pet_SNG");
		yield return null;
		LoadFromPreLoad("Pet_SNGMenu");
		yield return null;
		LoadFromPreLoad("Pet_HelpList");
		yield return null;
		LoadFromPreLoad("Pet_Status");
		yield return null;
		
		LoadFromPreLoad("NGTutorial");  
		yield return null;
		LoadFromPreLoad("RewardBox");
        yield return null;
		
		LoadFromPreLoad("ScheduleFriendAction");
        yield return null;
		LoadFromPreLoad("NGConnect");
        yield return null;
		
		ngIntro.SetLoadingInfo(1);

		LoadFromPreLoad("GuestBook");
		yield return null;
		LoadFromPreLoad("FriendInfo");
		yield return null;
		LoadFromPreLoad("FamilyInfo");
		yield return null;
		LoadFromPreLoad("NGDialog");
		yield return null;
		LoadFromPreLoad("RoomInput");
		yield return null;
		LoadFromPreLoad("RoomMenu");
		yield return null;
		LoadFromPreLoad("FriendMenu");
		yield return null;
		LoadFromPreLoad("Emotion");
		yield return null;
		LoadFromPreLoad("EndingResult_Panel");
		yield return null;		
		LoadFromPreLoad("NGMonthlyResult");
		yield return null;
		LoadFromPreLoad("Roulette");	
		yield return null;		 
		LoadFromPreLoad("NGMail_Panel");
		yield return null;		  
		LoadFromPreLoad("NGAlbum");
		yield return null;
		LoadFromPreLoad("StatusDetail_HopeGuide");
		yield return null;
		LoadFromPreLoad("MonthlySchedule_Popup");
		yield return null;
		LoadFromPreLoad("EndingRank");
        yield return null;
		
		LoadFromPreLoad("NGTownMenu_Panel");
        yield return null;
		
		LoadFromPreLoad("SendButton");
		yield return null;
		LoadFromPreLoad("NGPester");
		yield return null;
		LoadFromPreLoad("NGHelpOut");
		yield return null;
		LoadFromPreLoad("ShopPopup");
		yield return null;
		LoadFromPreLoad("Panel_Town_Church");
		yield return null;
		LoadFromPreLoad("Panel_Town_Hospital");
		yield return null;
		LoadFromPreLoad("Panel_Town_Restaurant");
		yield return null;
        
		LoadFromPreLoad("InlineWeb");
		yield return null;

		LoadStatusDetail(false);
		yield return null;
		LoadFromPreLoad("SpecialPurchase");	
		yield return null;
		LoadFromPreLoad("AniRepeatPlayer");
		yield return null;
		LoadFromPreLoad("NGAchievement");
		yield return null;

		ngIntro.SetLoadingInfo(2);

		// World
		LoadFromPreLoad("FieldMenu");
		yield return null;
		LoadFromPreLoad("HouseMenu");
		yield return null;
		LoadFromPreLoad("Result");
		yield return null;
		LoadFromPreLoad("NGScheduleMiniGame");
		yield return null;
		LoadFromPreLoad("ScheduleNotice");
		yield return null;
		LoadFromPreLoad("NGHope");
		yield return null;
		LoadFromPreLoad("NGCharCustom");
        yield return null;
		
		LoadFromPreLoad("NGFestival");
		yield return null;
		LoadFromPreLoad("NGFestivalSubject");
		yield return null;
		LoadFromPreLoad("Minimap");
		yield return null;
		LoadFromPreLoad("NGEndingSeq");
		yield return null;
		LoadFromPreLoad("NGEndDirect");
		yield return null;
		LoadFromPreLoad("NGExitGame");
		yield return null;
		LoadFromPreLoad("HolyGround_Panel");
		yield return null;
		
		LoadFromPreLoad("NGHelper");
		yield return null;
		LoadFromPreLoad("NGFamilyChange");
		yield return null;
		LoadFromPreLoad("CreateHopeGuide");
		yield return null;
		
		UnloadUIRes();
		
		bUIResourceLoaded = true; // UI Object All Loaded

		if(!UIManager.Inst.bPrologueFirstPlay)
		{
			Managers.Procedure.StartPMO();
		}
		
		ngIntro.SetLoadingInfo(3);
	}

	private void UnloadUIRes()
	{
		if(uiAssetBundle == null)
			return;

		uiAssetBundle.Unload(false);

		uiAssetBundle = null;
	}

	public void StartLoading()
	{
		if(!bDownloadProcess)
			StartCoroutine("DownloadSpecies");

		if(AssetBundleManager.Instance.iMarketReviewSrv == 0)
		{
			LoadIntroMarketing();

			Invoke("OnIntroMarketing", 0.5f); // 검수서버 생성에 시간을 고려
		}

		if(ngIntro != null)
		{
			ngIntro.ChangeIntroBG(2);
			ngIntro.LoadingInfoStart();
		}
		
		StartCoroutine(UIManager.Inst.LoadNGPrefab());
	}

	public void OnIntroMarketing()
	{
		if(ngIntroMarketing)
			ngIntroMarketing.OpenMarketing();
	}
		
	public IEnumerator SetState(Type newState)
	{
		while (!isLoadDone) yield return null;

		// 같은 상태로 변경
		if (curState == newState)
			yield break;

		if (ngEmptyCollider != null)
		{
			ngEmptyCollider.ClearCurrentActiveUI();
		}
		
		// 20130619 상태 변경시 개발자용 메뉴에서 변경된 시간을 적용 해준다.
		Managers.uiDevelop.ChangeTime(newState);

        // 20131002 : 2단계 이동 방식 폐지에 따른 코드 정리
		if(curState == typeof(GameRoom))
		{
            if (ngRoomMenu)
                ngRoomMenu.Show(false);
            if (ngHope)
                ngHope.Show(false);
            if (ngChangingAppearance)
                ngChangingAppearance.Show(false);
            if (ngFestivalSubject)
                ngFestivalSubject.Show(false);
            if (ngHopeGuide)
                ngHopeGuide.Show(false);
            if(ngEmotion) ngEmotion.OnUiHide();
		}
		else if(curState == typeof(GameField))
		{
			if (ngFieldMenu != null)
				ngFieldMenu.gameObject.SetActive(false);
		}
		else if(curState == typeof(GameHouse))
		{
            if (ngHouseMenu)
                ngHouseMenu.gameObject.SetActive(false);
        }
		else if(curState == typeof(GameSchedule) || curState == typeof(CharacterCustomizing))
		{
		}
		else if (curState == typeof(GameFestival))
		{
			if(ngFestival != null)
				ngFestival.Show(false);
		}
		
		LoadLeft = 0; // LoadLeft를 0으로 초기화

		if(newState == typeof(ServerSelect)) { }
		else if(newState == typeof(GameRoom))
		{
			if (ngRoomMenu != null)
				ngRoomMenu.Show(true);
			if (ngRoomInput != null)
				ngRoomInput.Show(true);
			if(ngCreate)
                ngCreate.Show(false);
		}
		else if(newState == typeof(GameField))
		{
			if (ngFieldMenu != null)
				ngFieldMenu.gameObject.SetActive(true);
			else
				LoadFromPreLoad("FieldMenu");
		}
		else if(newState == typeof(GameHouse))
		{
            if(!Managers.FriendRoomData.bIsFrienRoom)
            {
                if (ngRoomMenu != null)
                    ngRoomMenu.gameObject.SetActive(false);
                if (ngHouseMenu != null)
                    ngHouseMenu.gameObject.SetActive(true);
                else
                    LoadFromPreLoad("HouseMenu");
            }

			LoadFromPreLoad("RoomInput"); // getAllData 에서는 Room 상태인데 여기서 참조하는 버그? 해결
		}
		else if(newState == typeof(GameSchedule))
		{
            LoadFromPreLoad("Result");
			LoadFromPreLoad("NGScheduleMiniGame");
			LoadFromPreLoad("ScheduleNotice");
		}
		else if(newState == typeof(GameCreate))
		{
			LoadFromPreLoad("NGHope");
			LoadFromPreLoad("CreateHopeGuide");
		}
		else if(newState == typeof(CharacterCustomizing))
		{
			LoadFromPreLoad("NGCharCustom");
		}
		else if(newState == typeof(GameFestival))
		{
			ngFestival.Show(true);
		}

		if(!(curState == typeof(GameKingdomFestival) && newState == typeof(GameRoom)))
			funcLoadDone(newState);

        if(ngEmotion)
            ngEmotion.InitAndHide();
		curState = newState;
	}

    public void DestroyLogin()
    {
        if(ngLogin!=null)
        {
            Destroy(ngLogin.gameObject);
            ngLogin=null;
            AsyncOperation ao = Resources.UnloadUnusedAssets();
        }
    }
    
    public void DestroyIntro()
    {
        if(ngIntro!=null)
        {
			Destroy(ngIntro.gameObject);
            ngIntro=null;
			
			DestroyLogin();

            AsyncOperation ao = Resources.UnloadUnusedAssets(); // 확실한 Resource 정리를 위해 추가
        }
    }
	
	public void DestroyIntroMarketing()
	{
		if(ngIntroMarketing != null)
		{
			ngIntroMarketing.DestroyIM();
			ngIntroMarketing = null;
			
			AsyncOperation ao = Resources.UnloadUnusedAssets(); // 확실한 Resource 정리를 위해 추가
		}
	}

	public bool LoadLogin()
	{
		Object res = Resources.Load("Data/Loader/NGPrefab/NGLogin");
		
		if(res != null)
		{
			GameObject go = Instantiate(res) as GameObject;
			go.transform.parent = camTransform;
			
			Inst.ngLogin = go.GetComponent<NGLogin>();
			
			if(Inst.ngLogin)
				Inst.ngLogin.StartLogin();
			
			SetAnchorCamera(go);
			
			return true;
		}
		
		return false;
	}
	
	public bool LoadIntro()
	{
		Object res = null;

#if UNITY_EDITOR
		res = Resources.Load("Data/Loader/NGPrefab/NGIntro");
#else
		res = Resources.Load("Data/Loader/NGPrefab/NGIntro");
#endif

		if(res != null)
		{
			GameObject go = Instantiate(res) as GameObject;
			go.transform.parent = camTransform;
			
			Inst.ngIntro = go.GetComponent<NGIntro>();
			
			if(Inst.ngIntro)
				Inst.ngIntro.StartIntro();
			
			SetAnchorCamera(go);

			return true;
		}

		return false;
	}

	public bool LoadIntroMarketing()
	{
		Object res = null;
		
		res = Resources.Load("Data/Loader/NGPrefab/NGIntroMarketing");

		if(res != null)
		{
			GameObject go = Instantiate(res) as GameObject;
			go.transform.parent = camTransform;
			
			Inst.ngIntroMarketing = go.GetComponent<NGIntroMarketing>();
			
			if(Inst.ngIntroMarketing)
				Inst.ngIntroMarketing.StartIntroMarketing();
			
			go.SetActive(false);
			
			return true;
		}

		return false;
	}

	public bool LoadPrologueManager()
	{
		Object res = null;
		
		res = Resources.Load("Data/Loader/NGPrefab/Panel_Prologue_New");

		if(res != null)
		{
			GameObject go = Instantiate(res) as GameObject;
			go.transform.parent = camTransform;
			
			Inst.ngPrologueManager = go.GetComponent<NGPrologueManager>();
			
			if(Inst.ngPrologueManager)
				Inst.ngPrologueManager.StartPrologue();
			
			SetAnchorCamera(go);
			
			return true;
		}
		
		return false;
	}
	#endregion

	public void LoadFriendInfo(bool bActive)
	{
		if(NGFriendInfo.isLoading)
			return;

		if(ngFriendInfo != null)
		{
			ngFriendInfo.Show(bActive);
		}
		else
		{
			if(uiAssetBundle != null)
			{
				LoadFromPreLoad("FriendInfo");

				if(ngFriendInfo != null)
					ngFriendInfo.Show(bActive);
			}
			else
			{
				NGFriendInfo.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, (res, param)=> 
				{
					funcLoad(res, param);
					NGFriendInfo.isLoading = false;

					if(ngFriendInfo != null)
						ngFriendInfo.Show(bActive);
				},"Data/NGPrefab/NGPrefab/FriendInfo");
			}
		}
	}

	public void LoadFamilyInfo(bool bActive)
	{
		if(NGFamilyInfo.isLoading)
			return;

		if(ngFamilyIInfo != null)
		{
			ngFamilyIInfo.Show(bActive);
		}
		else
		{
			if(uiAssetBundle != null)
			{
				LoadFromPreLoad("FamilyInfo");

				if(ngFamilyIInfo != null)
					ngFamilyIInfo.Show(bActive);
			}
			else
			{
				NGFamilyInfo.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, (res, param)=> 
				{
					funcLoad(res, param);
					NGFamilyInfo.isLoading = false;

					if(ngFamilyIInfo != null)
						ngFamilyIInfo.Show(bActive);
				},"Data/NGPrefab/NGPrefab/FamilyInfo");
			}
		}
	}
	
	public void LoadStatusDetail(bool bActive)
	{
		if(NGStatusDetail.isLoading)
			return;
		
		if(ngStatusDetail != null)
		{
			ngStatusDetail.Show(bActive);
		}
		else
		{
			if(uiAssetBundle != null)
			{
				LoadFromPreLoad("StatusDetail");

				if(ngStatusDetail != null)
					ngStatusDetail.Show(bActive);
			}
			else
			{	
				NGStatusDetail.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, (res, param)=> 
				{
					funcLoad(res, param);
					NGStatusDetail.isLoading = false;

					if(ngStatusDetail != null)
						ngStatusDetail.Show(bActive);
				},"Data/NGPrefab/NGPrefab/StatusDetail");
			}
		}
	}

	public void LoadGuestBook(bool bActive)
	{
		if(NGGuestBook.isLoading)
			return;

		if(ngGuestBook != null)
		{
			ngGuestBook.Show(bActive);
		}
		else
		{
			if(uiAssetBundle != null)
			{
				LoadFromPreLoad("GuestBook");
				
				if(ngGuestBook != null)
					ngGuestBook.Show(bActive);
			}
			else
			{
				NGGuestBook.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, (res, param)=> 
				{
					funcLoad(res, param);
					NGGuestBook.isLoading = false;

					if(ngGuestBook != null)
						ngGuestBook.Show(bActive);
				},"Data/NGPrefab/NGPrefab/GuestBook");
			}
		}
	}

	public void LoadShopPopup(bool bActive)
	{
		if(ngShopPopup)
		{
			ngShopPopup.Show(bActive);
		}
	}

	public void LoadMarketingEvent(bool bActive)
	{
		if(NGMarketingEvent.isLoading)
			return;
		
		if(ngMarketingEvent != null)
		{
			ngMarketingEvent.Show(bActive);
		}
		else
		{
			if(uiAssetBundle != null)
			{
				LoadFromPreLoad("MarketingEvent");
				
				if(ngMarketingEvent != null)
					ngMarketingEvent.Show(bActive);
			}
			else
			{
				NGMarketingEvent.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, (res, param)=> 
				{
					funcLoad(res, param);
					NGMarketingEvent.isLoading = false;

					if(ngMarketingEvent != null)
						ngMarketingEvent.Show(bActive);
				},"Data/NGPrefab/NGPrefab/MarketingEvent");
			}
		}
	}

	public void LoadFestivalSubject(bool bActive)
	{
		if(NGFestivalSubject.isLoading)
			return;
		
		if(ngFestivalSubject != null)
		{
			ngFestivalSubject.Show(bActive);
		}
		else
		{
			if(uiAssetBundle != null)
			{
				LoadFromPreLoad("NGFestivalSubject");
				
				if(ngFestivalSubject != null)
					ngFestivalSubject.Show(bActive);
			}
			else
			{
				NGFestivalSubject.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, (res, param)=> 
				{
					funcLoad(res, param);
					NGFestivalSubject.isLoading = false;
					
					if(ngFestivalSubject != null)
						ngFestivalSubject.Show(bActive);
				},"Data/NGPrefab/NGPrefab/NGFestivalSubject");
			}
		}
	}

	public void LoadCredit(bool bActive)
	{
		if(ngCredit == null)
		{
			if(uiAssetBundle != null)
			{
				LoadFromPreLoad("NGCredit");
				
				if(ngCredit != null)
					ngCredit.Show(bActive);
			}
			else
			{
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, (res, param)=> 
				{
					funcLoad(res, param);
					
					if(ngCredit != null)
						ngCredit.Show(bActive);
				},"Data/NGPrefab/NGPrefab/NGCredit");
			}
		}
		else
		{
			ngCredit.Show(bActive);
		}
	}

	#region Ex)Load Function
	public static void Load(string param)
	{
		LoadLeft++;
		AssetBundleManager.ObjectLoader.LoadBundleObject("NGPrefab", funcLoad, "Data/NGPrefab/NGPrefab/" + param);
	}

	public void LoadFromPreLoad(string name)
	{
		if(dicLoadedUI.ContainsKey(name))
		{
			if(dicLoadedUI[name] != null)
			{
				SetUIProperties(dicLoadedUI[name], name);

				return;
			}
		}

		Object res = null;

		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			string fullPath = "Data/NGPrefab/NGPrefab/" + name;
			if(fullPath.IndexOf('/') != -1)
			{
				res = Resources.Load(fullPath, typeof(GameObject));
				GameObject go = Instantiate(res) as GameObject;
				SetUIProperties(go, name);
			}
		}
		else
		{
			if(uiAssetBundle == null)
			{
				Load(name);
			}
			else
			{
				res = uiAssetBundle.Load(name, typeof(GameObject));
				GameObject go = Instantiate(res) as GameObject;
				SetUIProperties(go, name);
			}
		}
	}
	
	static LoadDone funcLoadDone = instance =>
	{
		if(Inst.ngStatus != null)
			Inst.ngStatus.SetState(instance);
	};
	
	private static void funcLoad(object res, object param)
	{
		ABResource resBundle = res as ABResource;
		
		if(resBundle != null)
		{
			GameObject go = resBundle.GetObject((string)param, typeof(GameObject)) as GameObject;
			GameObject copy = Instantiate(go) as GameObject;
			SetUIProperties(copy, (string)param);
		}

		if(--LoadLeft == 0)
		{
			funcLoadDone(Inst.curState);
		}
	}
	#endregion

	public void CopyMinimapNGUI()
	{
		if(ngMinimap_Base == null)
			return;

		GameObject go = Instantiate(ngMinimap_Base.gameObject) as GameObject;
		go.name = go.name.Replace("_Base", string.Empty);
		go.transform.parent = null;
		Inst.ngMinimap = go.GetComponent<NGMinimap>();
		Inst.ngMinimap.Show(true);
		Inst.ngMinimap.LoadComplete();
		Inst.ngMinimap.Show(false);
	}
	
	#region Module
	public static bool isLoadDone
	{
		get { return LoadLeft == 0; }
	}
	
	private static int LoadLeft = 0;
	private static bool bReloadUI = false;
	private static void SetUIProperties(GameObject go, string param)
	{
		if(go == null)
			return;

		string[] paths = param.Split('/');
		string name = paths[paths.Length - 1];

		bReloadUI = Inst.dicLoadedUI.ContainsKey(name) && Inst.dicLoadedUI[name] == go;

		go.transform.parent = Inst.camTransform;

		switch(name)
		{
		case "EmptyCollider":	
			Inst.ngEmptyCollider = go.GetComponent<NGEmptyCollider>();  
			SetPanelDepth(go, NGType.EmptyCollider);
			break;
		case "EndingCollider":
			Inst.ngEndingCollider = go.GetComponent<NGEndingCollider>();
			SetPanelDepth(go, NGType.EndingCollider);
			go.SetActive(false);
			break;
		case "Status_Anchor":
			Inst.ngStatus = go.GetComponent<NGStatus>();
			Inst.ngBuff = go.GetComponent<NGBuff>();
			SetPanelDepth(go, NGType.Status);
			break;
		case "MonthlySchedule_Panel":
			Inst.ngMonthlySchedule = go.GetComponent<NGMonthlySchedule>();
			SetPanelDepth(go, NGType.MonthlySchedule);
			go.SetActive(false);
			break;
		case "MonthlySchedule_Popup":
			Inst.ngSchedulePopup = go.GetComponent<NGSchedulePopup>();
			SetPanelDepth(go, NGType.SchedulePopup);
			go.SetActive(false);
			break;
		case "DayPrefab":
			if(Inst.ngMonthlySchedule != null)
				Inst.ngMonthlySchedule.SetDayPrefab(go);
			go.SetActive(false);
			break;
		case "ScheduleItem":
			if(Inst.ngMonthlySchedule != null)
				Inst.ngMonthlySchedule.SetSchedulePrefab(go);
			go.SetActive(false);
			break;
		case "ScheduleItemRest":
			if (Inst.ngMonthlySchedule != null)
				Inst.ngMonthlySchedule.SetScheduleRestPrefab(go);
			go.SetActive(false);
	        break;
		case "ScheduleItemField":
			if (Inst.ngMonthlySchedule != null)
				Inst.ngMonthlySchedule.SetScheduleFieldPrefab(go);
			go.SetActive(false);
			break;
		case "Panel_Quest":
			Inst.ngQuest = go.GetComponent<NGPanelQuest>();
			go.SetActive(true);
			SetPanelDepth(go, NGType.Quest);
			break;
		case "Chat_Panel":
			Inst.ngChatting = go.GetComponent<NGChatting>();
			SetPanelDepth(go, NGType.Chatting);
			break;
		case "RoomMenu":
			Inst.ngRoomMenu = go.GetComponent<NGRoomMenu>();
			SetPanelDepth(go, NGType.RoomMenu);
			go.SetActive(false);
			break;
		case "FriendMenu":
			Inst.ngFriendMenu = go.GetComponent<NGFriendMenu>();
			SetPanelDepth(go, NGType.FriendMenu);
			go.SetActive(false);
			break;
		case "FieldMenu":
			Inst.ngFieldMenu = go.GetComponent<NGFieldMenu>();
			SetPanelDepth(go, NGType.FieldMenu);
			go.SetActive(false);
			break;
		case "Emotion":
			Inst.ngEmotion = go.GetComponent<NGEmotion>();
			SetPanelDepth(go, NGType.Emotion);
			break;
		case "Friend":
			Inst.ngFriend = go.GetComponent<NGFriend>();
			SetPanelDepth(go, NGType.Friend);
			break;
		case "MessageBox":
			Inst.ngMessageBox = go.GetComponent<NGMessageBox>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.MessageBox);
			UICommon.fontBitmap = Inst.ngMessageBox.labelTitle.bitmapFont;
			break;
		case "MessageBoxVIP":
			Inst.ngMessageBoxVIP = go.GetComponent<NGMessageBoxVIP>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Helper);
			break;
		case "NGMail_Panel":
			Inst.ngMail = go.GetComponent<NGMail>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Mail);
			break;
		case "MailSend":
			Inst.ngMailSend = go.GetComponent<NGMailSend>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.MailSend);
			break;
		case "Panel_Battle":
			Inst.ngBattle = go.GetComponent<NGBattle>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Battle);
			break;
		case "FriendInfo":
			Inst.ngFriendInfo = go.GetComponent<NGFriendInfo>();
			SetPanelDepth(go, NGType.FriendInfo);
			go.SetActive(false);
			break;
		case "Shop":
			Inst.ngShop = go.GetComponent<NGShop>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Shop);
			break;
		case "ShopPopup":
			Inst.ngShopPopup = go.GetComponent<NGShopPopup>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.ShopPopup);
			break;
		case "Storage":
			Inst.ngStorage = go.GetComponent<NGStorage>();
			Inst.ngStorage.Show(false);
			SetPanelDepth(go, NGType.Storage);
			break;
		case "FamilyInfo":
			Inst.ngFamilyIInfo = go.GetComponent<NGFamilyInfo>();
			SetPanelDepth(go, NGType.FamilyIInfo);
			go.SetActive(false);
			break;
		case "StatusDetail":
			Inst.ngStatusDetail = go.GetComponent<NGStatusDetail>();
			SetPanelDepth(go, NGType.StatusDetail);
			break;
		case "GuestBook":
			Inst.ngGuestBook = go.GetComponent<NGGuestBook>();
			SetPanelDepth(go, NGType.GuestBook);
			break;
		case "Minimap":	
			go.name = go.name.Replace("(Clone)", "_Base");
			Inst.ngMinimap_Base = go.GetComponent<NGMinimap>();
			Inst.ngMinimap_Base.Show(false);
			break;
		case "HouseMenu":
			Inst.ngHouseMenu = go.GetComponent<NGHouseMenu>();
			SetPanelDepth(go, NGType.HouseMenu);
			go.SetActive(false);
			break;
		case "NGOption":
			Inst.ngOption = go.GetComponent<NGOption>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Option);
			break;
		case "Result":
			Inst.ngScheduleResult = go.GetComponent<NGScheduleResult>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.ScheduleResult);
			break;
		case "NGHope":
			Inst.ngHope = go.GetComponent<NGHope>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Hope);
			break;
		case "CreateHopeGuide":
			Inst.ngCreateHopeGuide = go.GetComponent<NGCreateHopeGuide>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.CreateHopeGuide);
			break;
		case "EventFade":
			Inst.ngEventFade = go.GetComponent<NGEventFade>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.EventFade);
			break;
		case "NGDialogBG":
			Inst.ngDialogBG = go.GetComponent<NGDialogBG>();
			break;
		case "RoomInput":
			Inst.ngRoomInput = go.GetComponent<NGRoomInput>();	
			break;
		case "EndingResult_Panel":
			Inst.ngEndingResult = go.GetComponent<NGEndingResult>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.EndingResult);
			break;
		case "Reward":
			Inst.ngReward = go.GetComponent<NGReward>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Reward);
			break;
		case "Pet_Panel":
			Inst.ngPetPanel = go.GetComponent<NGPetPanel>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetPanel);
			break;
		case "Pet_Position":
			Inst.ngPetPosition = go.GetComponent<NGPetPosition>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetPosition);
			break;
		case "Pet_SNG":
			Inst.ngPetSNG = go.GetComponent<NGPetSNG>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetSNG);
			break;
		case "Pet_SNGMenu":
			instance.ngPetSNGMenu = go.GetComponent<NGPetSNGMenu>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetSNGMenu);
			break;
		case "Pet_Status":
			instance.ngPetStatus = go.GetComponent<NGPetStatus>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetStatus);
			break;
		case "Pet_HelpList":
			Inst.ngPetHelpList = go.GetComponent<NGPetHelpList>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetHelpList);
			break;
		case "NGCharCustom":
			Inst.ngCustomizing = go.GetComponent<NGCustomizing>();
			SetPanelDepth(go, NGType.Customizing);
			go.SetActive(false);
			break;
		case "NGMonthlyResult":
			Inst.ngMonthlyResult = go.GetComponent<NGMonthlyResult>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.MonthlyResult);
			break;
		case "RewardBox":
			Inst.ngRewardBox = go.GetComponent<NGRewardBox>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.RewardBox);
			break;
		case "NGPrefer":
			Inst.ngPrefer = go.GetComponent<NGPrefer>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.NGPrefer);
			break;
		case "Roulette":
			Inst.ngRoulette = go.GetComponent<NGRoulette>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Roulette);
			break;
		case "NGScheduleMiniGame":
			Inst.ngScheduleMiniGame = go.GetComponent<NGScheduleMiniGame>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.ScheduleMiniGame);
			break;
		case "ScheduleFriendAction":
			Inst.ngScheduleFriend = go.GetComponent<NGScheduleFriend>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.ScheduleFriend);
			break;
		case "ScheduleNotice":
			Inst.ngScheduleNotice = go.GetComponent<NGScheduleNotice>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.ScheduleNotice);
			break;
		case "NGAlbum":
			Inst.ngAlbum = go.GetComponent<NGAlbum>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Album);
			break;
		case "NGCreate":
			Inst.ngCreate = go.GetComponent<NGCreate>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.NGCreate);
			break;
		case "MarketingEvent":
			Inst.ngMarketingEvent = go.GetComponent<NGMarketingEvent>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.MarketingEvent);
			break;
		case "NGFestival":
			Inst.ngFestival = go.GetComponent<NGFestival>();
			SetPanelDepth(go, NGType.Festival);
			go.SetActive(false);
			break;
		case "NGFestivalSubject":
			Inst.ngFestivalSubject = go.GetComponent<NGFestivalSubject>();
			SetPanelDepth(go, NGType.FestivalSubject);
			go.SetActive(false);
			break;
		case "NGEndingSeq":
			Inst.ngEndingSeq = go.GetComponent<NGEndingSeq>();
			SetPanelDepth(go, NGType.EndingSeq);
			go.SetActive(false);
			break;
		case "StatusDetail_HopeGuide":
			Inst.ngHopeGuide = go.GetComponent<NGHopeGuide>();
			SetPanelDepth(go, NGType.HopeGuide);
			go.SetActive(false);
			break;
		case "NGEndDirect":
			Inst.ngEndDirect = go.GetComponent<NGEndDirect>();
			SetPanelDepth(go, NGType.EndDirect);
			go.SetActive(false);
			break;
		case "EndingRank":
			Inst.ngEndingRank = go.GetComponent<NGEndingRank>();
			SetPanelDepth(go, NGType.EndRank);
			go.SetActive(false);
			break;
		case "NGConnect":
			Inst.ngConnect = go.GetComponent<NGConnect>();
			SetPanelDepth(go, NGType.Connect);
			break;
		case "NGTownMenu_Panel":
			Inst.ngTownMenu = go.GetComponent<NGTownMenu>();
			SetPanelDepth(go, NGType.TownMenu);
			go.SetActive(false);
			break;
		case "InlineWeb":
			Inst.ngInlineWeb = go.GetComponent<NGInlineWeb>();
			SetPanelDepth(go, NGType.InlineWeb);
			go.SetActive(false);
			break;
		case "SendButton":
			Inst.ngSendButton = go.GetComponent<NGSendButton>();
			SetPanelDepth(go, NGType.SendButton);
			go.SetActive(false);
			break;
		case "ChangingAppearance":
			Inst.ngChangingAppearance = go.GetComponent<ChangingAppearance>();
			Inst.ngChangingAppearance.ChangeWnd.GetComponent<CAWindow>().SetOff();
			break;
		case "NGDialog":
			Inst.ngDialog = go.GetComponent<NGDialog>();
			SetPanelDepth(go, NGType.Dialog);
			go.SetActive(false);
			break;
		case "NGPester":
			Inst.ngPester = go.GetComponent<NGPester>();
			SetPanelDepth(go, NGType.Pester);
			go.SetActive(false);
			break;
		case "NGHelpOut":
			Inst.ngHelpOut = go.GetComponent<NGHelpOut>();
			SetPanelDepth(go, NGType.HelpOut);
			break;
		case "NGTutorial":
			Inst.ngTutorial = go.GetComponent<NGTutorial>();
			SetPanelDepth(go, NGType.Tutorial);
			break;
		case "NGExitGame":
			Inst.ngExitGame = go.GetComponent<NGExitGame>();
			SetPanelDepth(go, NGType.ExitGame);
			go.SetActive(false);
			break;
		case "Panel_Town_Church":
			Inst.ngTownChurch = go.GetComponent<NGTownChurch>();
			SetPanelDepth(go, NGType.TownChurch);
			go.SetActive(false);
			break;
		case "Panel_Town_Hospital":
			Inst.ngTownHospital = go.GetComponent<NGTownHospital>();
			SetPanelDepth(go, NGType.TownChurch);
			go.SetActive(false);
			break;
		case "Panel_Town_Restaurant":
			Inst.ngTownRestaurant = go.GetComponent<NGTownRestaurant>();
			SetPanelDepth(go, NGType.TownChurch);
			go.SetActive(false);
			break;
		case "HolyGround_Panel":
			Inst.ngHolyGround = go.GetComponent<HolyGround>();
			SetPanelDepth(go, NGType.HolyGround);
			go.SetActive(false);
			break;
		case "SpecialPurchase":
			Inst.ngSpecialPurchase = go.GetComponent<SpecialPurchase>();
			SetPanelDepth(go, NGType.SpecialPurchase);
			go.SetActive(false);
			break;
		case "AniRepeatPlayer":
			Inst.ngAniRepeatPlayer = go.GetComponent<NGAniRepeatPlayer>();
			SetPanelDepth(go, NGType.NGAniRepeatPlayer);
			go.SetActive(false);
			break;
		case "NGCredit":
			Inst.ngCredit = go.GetComponent<NGCredit>();
			SetPanelDepth(go, NGType.Credit);
			go.SetActive(false);
			break;
		case "NGHelper":
			Inst.ngHelper = go.GetComponent<NGHelper>();
			SetPanelDepth(go, NGType.Helper);
			go.SetActive(false);
			break;
		case "NGFamilyChange":
			Inst.ngFamilyChange = go.GetComponent<NGFamilyChange>();
			SetPanelDepth(go, NGType.FamilyChange);
			go.SetActive(false);
			break;
		case "AtlasLink":
			
			go.SetActive(false);

			Inst.atlasLink = go.GetComponent<AtlasLink>();
			break;
		case "NGAchievement":
			Inst.ngAchievement = go.GetComponent<NGAchievement>();
			SetPanelDepth(go, NGType.Achievement);
			go.SetActive(false);
			break;
		}

		SetAnchorCamera(go);
		if(!bReloadUI)
			SetItemAtlas(go);
		bReloadUI = false;

		if(Inst.dicLoadedUI.ContainsKey(name))
			Inst.dicLoadedUI[name] = go;
		else
			Inst.dicLoadedUI.Add(name, go);
	}

	public enum NGType
	{
		TYPE_START = 0,
		EmptyCollider,
		PetSNG, //2
		PetSNGMenu, //3
		PetStatus, //4
		Status, //5,
		Buff, //6,
		FieldMenu, //7,
		FriendMenu, //8,
		HouseMenu, //9,
		RoomMenu, //10,
		TownMenu, //11,
		HelpOut, //12,
		Hope, //13,
		CreateHopeGuide, //14,
		EndingSeq, //15,
		Album, //16,
		Battle, //17,
		Emotion, //18,
		FamilyIInfo, //19,
		Mail, //20,
		MailSend, //21,
		Option, //22,
		Credit, //23, 
		Quest, //24,
		Chatting, //25,
		PetPanel, //26,
		PetHelpList, //27,
		Pet, //28,
		MonthlySchedule, //29,
		Friend, //30,
		Festival, //31,
		FestivalSubject, //32,
		ScheduleResult, //33,
		EndingResult, //34,
		EndRank,//35,
		HopeGuide, //36,
		StatusDetail, //37,
		TownChurch, //38,
		TownHospital,//39,
		TownRestaurant,//40,
		EndingCollider, //41,
		EventFade, //42,
		EventBG,//43, 
		Dialog,//44, 
		RewardBox, //45,
		Storage, //46,
		Shop, //47,
		FriendInfo, //48,
		GuestBook, //49,
		NGPrefer, //50,
		FamilyChange, //51,
		Roulette, //52,
		ScheduleMiniGame, //53,
		ScheduleFriend, //54,
		SchedulePopup, //55,
		ScheduleNotice, //56,
		PetPosition, //57,
		Pester, //58,
		HolyGround, //59,
		Combination, //60,
		MonthlyResult, //61,
		SpecialPurchase, //62,
		Reward, //63,
		ShopPopup, //64,
		MarketingEvent, //65,
		EndDirect, //66,
		Achievement, //67,
		SendButton, //68, 
		Minimap, //69,
		Helper, //70,
		Tutorial, //71,
		Connect, //72,
		ExitGame, //73,
		MessageBox, //74,
		InlineWeb, 
		TYPE_END,
		RoomInput, //77,
		Customizing, //78,
		NGCreate, //79,
		ChangingAppearance, //80,
		NGAniRepeatPlayer, //81
		FurnitureInfo
	}
	
	#region Static Method
	public void ShowUI(NGType type, bool isActive)
	{
		if(!fullModeDeactive.ContainsKey(type)) // 예외처리
			return;
		
		if(Managers.uiDialog.active && !Managers.FamilyData.bCommonTutorial)
			return;

		bShowUI = isActive;

		if(ngEmptyCollider != null)
			ngEmptyCollider.ClearCurrentActiveUI();

		if(fullModeList[(int) type])
		{
			if(isActive)
			{
				if(ngStatus != null)
				{
					if(ngStatus.gameObject.activeSelf)
					{
						ngStatus.gameObject.SetActive(false);
						fullModeDeactive[type].Add(NGType.Status);
					}
				}
				if(ngRoomMenu != null)
				{
					if(ngRoomMenu.gameObject.activeSelf)
					{
						ngRoomMenu.Show(false);
						fullModeDeactive[type].Add(NGType.RoomMenu);
					}
				}
				if(ngRoomInput != null)
				{
					if(ngRoomInput.gameObject.activeSelf)
					{
						ngRoomInput.Show(false);
						fullModeDeactive[type].Add(NGType.RoomInput);
					}
				}
			}
			else
			{
				foreach(NGType deactive in fullModeDeactive[type])
				{
					switch(deactive)
					{
					case NGType.Status:
						if(ngStatus != null)
						{
							if(!ngStatus.gameObject.activeSelf)
							{
								ngStatus.gameObject.SetActive(true);
							}
						}
						break;
					case NGType.RoomMenu:
						if(ngRoomMenu != null)
						{
							if(!ngRoomMenu.gameObject.activeSelf)
								ngRoomMenu.Show(true);
						}
						break;
					case NGType.RoomInput:
						if(ngRoomInput != null)
						{
							if(!ngRoomInput.gameObject.activeSelf)
							{
								ngRoomInput.Show(true);
							}
						}
						break;
					}
				}
				fullModeDeactive[type].Clear();
			}
		}


	}

	/// <summary>
	/// 버튼 Enable/Disable 기능, 색상
	/// </summary>
	/// <param name="btn"></param>
	/// <param name="bEnable"></param>
	public static void SetBtnEnable(UIImageButton btn, bool bEnable)
	{
		btn.isEnabled = bEnable;
		
		UIWidget widget = btn.GetComponentInChildren<UIWidget>();
		if(widget == null) return;
		
		if(btn.isEnabled)
			widget.color = Color.white;
		else
			widget.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	}

	public static void SetBtnEnable(UIButton btn, bool bEnable)
	{
		SetBtnEnable(btn, bEnable, false);
	}

	public static void SetBtnEnable(UIButton btn, bool bEnable, bool immediate)
	{
		btn.isEnabled = bEnable;
		btn.UpdateColor(bEnable, immediate);
	}
	
	public static void SetAnchorCamera(GameObject go)
	{
		UIAnchor[] anchors = go.GetComponentsInChildren<UIAnchor>(true);
		
		foreach(UIAnchor anchor in anchors)
		{
			anchor.uiCamera = Inst.uiCamera.camera;
		}
	}

	public static void SetItemAtlas(GameObject go)
	{
		UISprite[] sprites = go.GetComponentsInChildren<UISprite>(true);
		
		foreach(UISprite sprite in sprites)
		{
			if(sprite != null)
			{
				if(sprite.atlas != null)
					if(sprite.atlas.name == "Icon_Atlas")
						sprite.gameObject.AddComponent<AtlasLinkFunc>();
			}
		}
	}
	
	public static void SetTrueTypeFont(GameObject go)
	{
		try
		{
			UILabel[] labels = go.GetComponentsInChildren<UILabel>(true);
			
			foreach(UILabel label in labels)
			{
				label.trueTypeFont = UICommon.fontBig;
				label.bitmapFont = null;
			}
		}
		catch(Exception)
		{
		}
	}

	public static void SetPanelDepth(GameObject go, NGType ngType)
	{
		//폰트 이외에 다른 부분의 최대 Depth값,
		if ((int)ngType > 76)
			return;

		if (bReloadUI)
			return;

		UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
		
		foreach(UIPanel panel in panels)
			panel.depth += (int) ngType * 1000;
	}

	public static bool IsPanelOver(NGType ngType)
	{
		// Check from the lowest
		for(int i = 0; i < UIDrawCall.activeList.size; ++i)
			if(UIDrawCall.activeList[i].panel.depth / 1000 > (int) ngType)
				return true;

		return false;
	}


	public void AddInvenSlot(NGMessageBox.eMessageBoxType type)
	{
		if (type != NGMessageBox.eMessageBoxType.okey)
			return;

		if (Managers.FamilyData.maxInvenSlot + 1 < NGStorage.MAX_INVEN_SLOT)
		{
			LoadShopPopup(true);
		}
		else
			NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1116), NGMessageBox.eMessageBoxType.okey, null);
	}
    public void InlineWebViewShow(string url, int top, int left, int bottom, int right)
    {
        if (string.IsNullOrEmpty(url))
            return;

        _webView = GetComponent<UniWebView>();

        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.SetShowSpinnerWhenLoading(false);
            _webView.backButtonEnable = true;
            _webView.OnReceivedMessage += OnReceivedMessage;
            _webView.OnWebViewShouldClose += WebViewShouldClose;
        }

        _webView.insets = new UniWebViewEdgeInsets(
                                (int)(top * Managers.scaleFactorHeight), 
                                (int)(left * Managers.scaleFactorWidth), 
                                (int)(bottom * Managers.scaleFactorHeight), 
                                (int)(right * Managers.scaleFactorWidth));
        _webView.url = url;
        _webView.Load();
        _webView.Show();
    }

    public void InlineWebViewClose()
    {
        if (_webView != null)
        {
            _webView.OnReceivedMessage -= OnReceivedMessage;
            _webView.OnWebViewShouldClose -= WebViewShouldClose;
            _webView.Hide();
            Destroy(_webView);
            _webView = null;
        }
    }

    //  콜백 메서드 
    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        if (string.Equals(message.path, "open_url"))
            Application.OpenURL(message.args["url"]);
    }

	bool WebViewShouldClose(UniWebView webView)
	{
		if(ngInlineWeb != null && ngInlineWeb.bOpenWeb)
		{
			ngInlineWeb.KeyDownEscape();
		}
		else if(ngIntroMarketing != null && ngIntroMarketing.bOpenWeb)
		{
			ngIntroMarketing.KeyDownEscape();
		}
		else if(ngLogin != null && ngLogin.bOpenWeb)
		{
			ngLogin.KeyDownEscape();
		}

		return true;
	}

	public static void ShowActivityView(bool bEnable)
	{
	}

	private void Update()
	{
		// Cooltime
		if(NGStatus.RemainSec > 0)
			NGStatus.RemainSec -= Time.unscaledDeltaTime;

		if (Managers.Procedure != null)
		{
			if (Managers.Procedure.CurrentStateType == typeof(GameFieldBattle))
			{
				if (ngBattle != null && ngFieldMenu != null)
				{
					if(ngBattle.gameObject.activeSelf == ngFieldMenu.gameObject.activeSelf)
						ngFieldMenu.gameObject.SetActive(!ngBattle.gameObject.activeSelf);

					return;
				}
			}
		}
		
		if(Managers.uiDialog != null)
		{
			if(Managers.FriendRoomData.bIsFrienRoom || 
			   ((Managers.FamilyData.IsTutorial(10) && Managers.FamilyData.nTutorialStep != 6) || Managers.FamilyData.bCommonTutorial))
				return;

			if(uiDialogActive != Managers.uiDialog.active)
			{
				uiDialogActive = Managers.uiDialog.active;

				if(curState == typeof(GameRoom))
				{
					if(ngRoomMenu != null && !ngTownMenu.bNGUITownMenu)
						ngRoomMenu.gameObject.SetActive(!uiDialogActive); // 다이얼로그 팩업창일경우 UI제거
				}

				if(curState == typeof(GameField))
				{
					if(ngFieldMenu != null)
						ngFieldMenu.gameObject.SetActive(!uiDialogActive);
				}
			}

			if(uiDialogActive)
			{	
				// 미니멀 모드가 비활성화 여서도 적용 되는 버그를 강제로 제거++
				if(ngRoomMenu != null)
					ngRoomMenu.gameObject.SetActive(false);
			
				if(ngFieldMenu != null)
					ngFieldMenu.gameObject.SetActive(false);
			}
		}
	}

	private bool uiDialogActive = false;
	
	private void InvokeFullModeDeactive()
	{
		foreach(KeyValuePair<NGType, List<NGType>> deactive in fullModeDeactive)
		{
			if(deactive.Value.Count == 0)
				continue;

			switch(deactive.Key)
			{
			case NGType.Album:
				if(!ngAlbum.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.CreateHopeGuide:
				if(!ngCreateHopeGuide.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.Emotion:
				if(!ngEmotion.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.EndingResult:
				if(!ngEndingResult.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.FamilyIInfo:
				if(!ngFamilyIInfo.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.FestivalSubject:
				if(!ngFestivalSubject.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.FriendInfo:
				if(!ngFriendInfo.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.GuestBook:
				if(!ngGuestBook.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.HolyGround:
				if(!ngHolyGround.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.HopeGuide:
				if(!ngHopeGuide.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.MarketingEvent:
				if(!ngMarketingEvent.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.MonthlyResult:
				if(!ngMonthlyResult.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.MonthlySchedule:
				if(!ngMonthlySchedule.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.NGAniRepeatPlayer:
				if(!ngAniRepeatPlayer.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.PetPanel:
				if(!ngPetPanel.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.Quest:
				if(!ngQuest.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.RewardBox:
				if(!ngRewardBox.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.Roulette:
				if(!ngRoulette.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.Shop:
				if(!ngShop.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.StatusDetail:
				if(!ngStatusDetail.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.Storage:
				if(!ngStorage.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			case NGType.TownMenu:
				if(!ngTownMenu.gameObject.activeSelf)
				{
					deactive.Value.Clear();
				}
				break;
			default:
				break;
			}
		}
	}

	public bool isFullModeDeactive(NGType ngType)
	{
		foreach(KeyValuePair<NGType, List<NGType>> deactive in fullModeDeactive)
		{
			for(int i=0; i<deactive.Value.Count; ++i)
			{
				if(deactive.Value[i] == ngType)
				{
					return true;
				}
			}
		}

		return false;
	}

	// 불러 둔 UI 가 아직 살아 있는지 (파괴되지 않았는지)
	public static bool IsValid(Component comp)
	{
		return comp != null && comp.gameObject != null;
	}

	/// <summary>
	/// cur 하위 부모까지 전부 activeSelf 상태인지 체크
	/// </summary>
	/// <param name="cur"></param>
	/// <returns></returns>
	public static bool IsActive(GameObject cur)
    {
		if(cur.activeSelf)
        {
			if(cur.transform.parent)
				return IsActive(cur.transform.parent.gameObject);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// npgui Restart시, 항상 Close 되어야 하는 ui게게
	/// </summary>
	public static void restartCloseUI()
	{	
		if(Inst.ngCustomizing)
            Inst.ngCustomizing.gameObject.SetActive(false);
		
		if(Inst.ngChatting) { Inst.ngChatting.EscClose(); Inst.ngChatting.funcClickClose(null); }	// 열린 입력 상자는 취소하듯 비운다
		
		if(Inst.ngGuestBook) Inst.ngGuestBook.Show(false);
		
		if(Inst.ngRewardBox)
            Inst.ngRewardBox.gameObject.SetActive(false);
        
        if(Inst.ngSchedulePopup && Inst.ngSchedulePopup.gameObject.activeSelf) Inst.ngSchedulePopup.funcClose(null);	// 계획의 알림 (돈 부족 등)
        if(Inst.ngMonthlySchedule) Inst.ngMonthlySchedule.CancelInvoke();	// 딸의 돈과 스트레스를 읽는 반복도 멈춘다
        if(Inst.ngMonthlySchedule)
            Inst.ngMonthlySchedule.gameObject.SetActive(false);
		
		if(Inst.ngAlbum) Inst.ngAlbum.Show(false);
		
		if(Inst.ngTutorial) Inst.ngTutorial.closeTutorial();
		
		if(Inst.ngPetPanel) Inst.ngPetPanel.gameObject.SetActive(false);

		if(Inst.ngShop) Inst.ngShop.Show(false);
		if(Inst.ngStorage) Inst.ngStorage.Show(false);
		if(Inst.ngQuest) Inst.ngQuest.Show(false);
		if(Inst.ngAchievement) Inst.ngAchievement.Show(false);
		if(Inst.ngTownMenu) Inst.ngTownMenu.Show(false);
		if(Inst.ngStatusDetail) Inst.ngStatusDetail.Show(false);
		
		if(Inst.ngOption) Inst.ngOption.gameObject.SetActive(false);
		if(Inst.ngFamilyIInfo) Inst.ngFamilyIInfo.Show(false);
		if(Inst.ngFriendInfo) Inst.ngFriendInfo.Show(false);
		if(Inst.ngHelper) Inst.ngHelper.gameObject.SetActive(false);
		if(Inst.ngMessageBoxVIP) Inst.ngMessageBoxVIP.gameObject.SetActive(false);
		if(Inst.ngBattle) Inst.ngBattle.gameObject.SetActive(false);	// 끊긴 전투의 창
		
		if(Inst.ngRoomMenu) { Inst.ngRoomMenu.CancelInvoke(); Inst.ngRoomMenu.gameObject.SetActive(false); }
		if(Inst.ngStatus) { Inst.ngStatus.CancelInvoke(); Inst.ngStatus.gameObject.SetActive(false); }
    }

	public bool IsEscClose()
	{
		if (dicEscClose.Keys.Count == 0)
			return false;
		else
			return true;
	}
	public void RunEscClose()
	{
		NGType[] types = new NGType[dicEscClose.Keys.Count];
		dicEscClose.Keys.CopyTo(types, 0);

		foreach (NGType type in types)
		{
			try{
				Component comp = (Component)dicEscClose[type].Target;
				if(comp != null)
				{
					if (comp.gameObject.activeSelf)
						dicEscClose[type]();
					else
						dicEscClose.Remove(type);
				}
			}catch
			{
				dicEscClose.Remove(type);
			}
		}
	}

	Dictionary<NGType, Callback> dicEscClose = new Dictionary<NGType, Callback>();
	public void SetEscClose(NGType ngType, bool isActive, Callback mb)
	{	
		if (isActive)
		{
			if (!dicEscClose.ContainsKey(ngType))
				dicEscClose.Add(ngType, mb);
			else
				dicEscClose[ngType] = mb;
		}
		else
		{
            if (dicEscClose.ContainsKey(ngType))
                dicEscClose.Remove(ngType);
		}
	}

	public static void GetComponentsInChildren(GameObject go, Type type, Action<Component> action)
	{
		if(go == null)
			return;
		
		Component[] components = go.GetComponentsInChildren(type, true);
		
		foreach(Component component in components)
		{
			if(component != null)
				action(component);
		}
	}
	
	public static void GetComponent(GameObject go, Type type, Action<Component> action)
	{
		if(go == null)
			return;
		
		Component component = go.GetComponent(type);
		
		if(component != null)
			action(component);
	}
	
	public static void EnabledIButton(GameObject go, bool bEnabled)
	{
		if(go == null)
			return;

		if(go.collider != null)
		{
			go.collider.enabled = bEnabled;
		}
		
		UIButton uiButton = go.GetComponent<UIButton>();
		
		if(uiButton != null)
		{
			// Colloder의 Enabled를 인터페이스화 시켜서 한번에 처리하길 기대함.
			uiButton.enabled = false;
			uiButton.enabled = true;
		}
	}
	#endregion

	#endregion
}
