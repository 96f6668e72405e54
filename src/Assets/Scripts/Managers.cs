using UnityEngine;
using System.Collections.Generic;
using System.Text;

// 게임 전체 매니저 모음. AssetBundleLoader 에서 "Manager" 오브젝트에 붙인다.
public class Managers : MonoBehaviour
{
	public static GameProcedure		Procedure;
	public static UIDialog			uiDialog;
	public static KingdomFestival	kingdomFestival;
	public static EvnMgr			evnMgr;
	public static EventMgr			eventMgr;
	public static ScheduleDialog	scheduleDialog;
	public static UIDevelop			uiDevelop;
	public static UIRubyManager		uiRubyManager;
	public static MonoBehaviour		ServState;

	public static bool	bDevelop = false;
	public static bool	bIsReStart = false;
	public static bool	bCheckFieldArea = false;
	public static bool	PaymentEnable = false;
	public static bool	bRetinaDisplay = false;
	public static int	nServerSelect = 0;
	public static float	deviceWidthPoint = 0;
	public static float	deviceHeightPoint = 0;

	public bool IsReady = false;

	static FamilyData		familyData;
	static FriendsData		friendsData;
	static FriendRoomData	friendRoomData;
	static GameTable		gameTable;
	static KakaoProfile		profile;
	static Dictionary<string, Shader> dicShader = new Dictionary<string, Shader>();

	public static FamilyData FamilyData
	{
		get { if (familyData == null) familyData = new FamilyData(); return familyData; }
	}

	public static FriendsData FriendsData
	{
		get { if (friendsData == null) friendsData = new FriendsData(); return friendsData; }
	}

	public static FriendRoomData FriendRoomData
	{
		get { if (friendRoomData == null) friendRoomData = new FriendRoomData(); return friendRoomData; }
	}

	public static GameTable table
	{
		get { if (gameTable == null) gameTable = new GameTable(); return gameTable; }
	}

	// 첫 씬(로고)에서 Managers 가 생기기 전에도 사용한다.
	public static AudioManager Audio
	{
		get
		{
			if (AudioManager.Instance == null)
			{
				GameObject go = new GameObject("AudioManager");
				DontDestory(go);
				go.AddComponent<AudioManager>();
			}
			return AudioManager.Instance;
		}
	}

	// 로그인 화면의 계정 이전도 세션 서버에 접속하므로 Managers 보다 먼저 만들어질 수 있다.
	public static PacketHandler Packet
	{
		get
		{
			if (PacketHandler.Instance == null)
			{
				GameObject go = new GameObject("PacketHandler");
				DontDestory(go);
				go.AddComponent<PacketHandler>();
			}
			return PacketHandler.Instance;
		}
	}

	// 내 프로필. 기기 ID 로그인 전에는 계정 ID 로 만든다.
	public static KakaoProfile mProfile
	{
		get { if (profile == null) profile = new KakaoProfile(FamilyData.Userid, string.Empty, string.Empty, false, true); return profile; }
		set { profile = value; }
	}

	public static EventMgr EventManager
	{
		get { return eventMgr; }
	}

	// 웹뷰 여백 등 1280x720 기준 좌표를 기기 좌표로 바꾸는 비율
	public static float scaleFactorWidth
	{
		get { return (bRetinaDisplay && deviceWidthPoint > 0 ? deviceWidthPoint : Screen.width) / 1280f; }
	}

	public static float scaleFactorHeight
	{
		get { return (bRetinaDisplay && deviceHeightPoint > 0 ? deviceHeightPoint : Screen.height) / 720f; }
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		ServState = this;

		AudioManager audioMgr = Audio;
		Procedure = gameObject.AddComponent<GameProcedure>();
		PacketHandler packet = Packet;
		uiDialog = gameObject.AddComponent<UIDialog>();
		kingdomFestival = gameObject.AddComponent<KingdomFestival>();
		evnMgr = gameObject.AddComponent<EvnMgr>();
		eventMgr = new EventMgr();
		scheduleDialog = new ScheduleDialog();
		uiDevelop = new UIDevelop((int)SessionLogin.WindowID.BaseID + 100);
		uiRubyManager = new UIRubyManager();
		new UIManagers();
	}

	void Start()
	{
		IsReady = true;
	}

	void Update()
	{
		eventMgr.Update();
	}

	void OnGUI()
	{
		if (uiDevelop != null)
			uiDevelop.Window();
	}

	void OnApplicationQuit()
	{
		ThreadKill();
	}

	// nType: 1 은 패킷 로그
	public static void DebugLog(string msg, int nType = 0)
	{
		Debug.Log(msg);
	}

	public static void DebugLogError(string msg)
	{
		Debug.LogError(msg);
	}

	// 패킷에 들어가는 문자열의 바이트 길이 (revPacket.ReadSTRING_B 와 같은 UTF8)
	public static int StrLength(string str)
	{
		if (string.IsNullOrEmpty(str))
			return 0;
		return Encoding.UTF8.GetByteCount(str);
	}

	public static void DontDestory(Object target)
	{
		DontDestroyOnLoad(target);
	}

	public static void InitShader()
	{
		dicShader.Clear();
	}

	// 번들에서 읽은 재질의 쉐이더를 현재 플랫폼의 쉐이더로 다시 잡아준다.
	public static void ShaderSetting<T>(GameObject go) where T : Renderer
	{
		if (go == null)
			return;

		foreach (T r in go.GetComponentsInChildren<T>(true))
		{
			foreach (Material m in r.sharedMaterials)
			{
				if (m == null || m.shader == null)
					continue;

				Shader shader;
				if (!dicShader.TryGetValue(m.shader.name, out shader))
				{
					shader = Shader.Find(m.shader.name);
					dicShader[m.shader.name] = shader;
				}
				if (shader != null)
					m.shader = shader;
			}
		}
	}

	// 필드 존을 바꿀 때 이전 필드의 오브젝트(NPC, 몬스터)를 정리한다.
	public static void ClearGameFieldAreaObjLists()
	{
		if (!EntityMgr.CheckInstance())
			return;

		EntityMgr.Instance.RemoveObjects();
		EntityMgr.Instance.readyNpcList.Clear();
	}

	public static void ThreadKill()
	{
		if (Packet != null)
			Packet.DisConnectAll();
	}

	public static void ApplicationQuit()
	{
		ThreadKill();
		Application.Quit();
	}

	// 접속을 끊고 로고부터 다시 시작한다. (테이블, UI 리소스는 그대로 사용)
	public static void reStart()
	{
		bIsReStart = true;
		ThreadKill();
		PacketHandler.ConnectCheck = false;

		if (uiDialog != null)
			uiDialog.active = false;
		if (eventMgr != null)
			eventMgr.ClearAll();
		FamilyData.bUpdateMainQuestReq = true;	// 이번 달 목표는 다음 로그인이 다시 받는다.
		FamilyData.nChannel = 0;	// 채팅 채널은 다음 로그인에서 다시 들어간다.
		FamilyData.dwSchedule1 = FamilyData.dwSchedule2 = FamilyData.dwSchedule3 = 0;	// 이번 달의 계획과 그 진행도 다음 로그인이 다시 알린다.
		FamilyData.bNextSchedule = false;
		FamilyData.bfuncMeetMob = false;	// 끊긴 연결로 간 몬스터 조우 요청은 답이 오지 않는다.
		if (GameRoom.Inst != null)
			GameRoom.Inst.SetSelectPlayer(null);	// 초대한 딸의 선택(보내기 버튼)을 푼다.
		if (EntityMgr.CheckInstance())
		{
			if (EntityMgr.Instance.GetEntityMySelf() != null)
				EntityMgr.Instance.GetEntityMySelf().AutoScheduleEnd();	// 필드의 걷기(미니맵 목적지)와 그 메뉴도 다음 로그인에 이어지지 않는다.
			EntityMgr.Instance.TargetEntity = null;	// 끊긴 전투의 상대 (필드로 돌아온 AfterBattle 처럼)
			EntityMgr.Instance.DelInviteChar();
			EntityMgr.Instance.RemoveObjects();
			EntityMgr.Instance.RemoveEntityAll();
			if (EntityMgr.Instance.petContainer != null)
				EntityMgr.Instance.petContainer.ClearAllPetObjs();	// 방에 놓은 펫과 그 말풍선
			EntityMgr.Instance.playerInventory = new PlayerItemContainer();	// 가방과 펫은 다음 로그인이 다시 채운다.
		}
		FriendRoomData.ClearFriendCharacter();	// 친구 방에서 나가면 친구의 딸도 간다 (GoHome 처럼)
		FriendRoomData.InitFriendRoomData();
		FamilyData.child = new ChildData();	// 딸의 데이터(버프 등)는 다음 로그인이 다시 채운다.

		// 방의 UI 를 닫는다. (로그인 화면만 남긴다)
		if (UIManager.Inst != null)
		{
			UIManager.restartCloseUI();
			// 닫으며 멈춘 방 메뉴와 상태창의 주기 점검을 다시 건다: 다음 로그인의 방에서 돈다 (방 상태가 아니면 아무것도 켜지 않는다).
			if (UIManager.Inst.ngRoomMenu)
			{
				UIManager.Inst.ngRoomMenu.InvokeRepeating("InvokeUpdate", 1.0f, 1.0f);
				UIManager.Inst.ngRoomMenu.InvokeRepeating("InvokeActiveFullMode", 5.0f, 2.0f);
			}
			if (UIManager.Inst.ngStatus)
				UIManager.Inst.ngStatus.InvokeRepeating("InvokeActiveFullMode", 5f, 2f);
			if (UIManager.Inst.ngQuest)
				UIManager.Inst.ngQuest.DeleteQuestItemAll();	// 퀘스트 창의 줄과 퀘스트 목록
			if (UIManager.Inst.ngChatting)
				UIManager.Inst.ngChatting.ClearMessage();
			if (UIManager.Inst.ngPetPanel)
				UIManager.Inst.ngPetPanel.InitPetData();	// 비운 가방의 펫 (알만 남는다)
			if (UIManager.Inst.ngRoomInput)
				UIManager.Inst.ngRoomInput.Show(false);
			if (UIManager.Inst.ngHelpOut)
				UIManager.Inst.ngHelpOut.gameObject.SetActive(false);
		}
		// 방(필드)의 상태를 떠난다: UI 가 그 상태의 메뉴를 다시 켜지 않는다.
		if (Procedure != null)
			Procedure.SetState(typeof(ServerSelect));

		KakaoManager kakao = KakaoManager.Instance;
		if (kakao != null)
		{
			GameObject go = kakao.gameObject;
			DestroyImmediate(kakao);
			go.AddComponent<KakaoManager>();
		}
		else
		{
			new GameObject("KakaoManager").AddComponent<KakaoManager>();
		}
	}
}
