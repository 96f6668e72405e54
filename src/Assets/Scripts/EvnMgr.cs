using UnityEngine;

// 무사수행(필드) 일정과 방 연출: 남은 날짜와 하루 시간, 몬스터 조우, 방 오브젝트, 공통 튜토리얼 플래그
public class EvnMgr : MonoBehaviour
{
	const string PREF_FLAG = "EvnEventFlag";
	const float TIME_RATE = 1.0f;		// 필드 1초 = 게임 1시간
	public const float DAY_TIME = 24.0f;	// 하루

	public float MxaTime = DAY_TIME;	// 무사수행 전체 시간 (남은 날짜 x 하루)
	public float _curRemainTime = 0;	// 무사수행 남은 시간
	public int RemainDate = 0;			// 무사수행 남은 날짜
	public Vector3 servPos = Vector3.zero;
	public Entity targetEntity;

	public bool bForeceReturnHome = false;
	public bool bMiddleStart = false;
	public byte byMiddleStartBattleType = 0;
	public byte byAbnormalEnd = 0;
	public bool bBattleState = false;
	public byte byRoomPictureValue = 0;

	void Update()
	{
		if (bForeceReturnHome)
		{
			bForeceReturnHome = false;
			RemainDate = 0;
			_curRemainTime = 0;
			targetEntity = null;
		}

		if (RemainDate <= 0 || Managers.Procedure.CurrentStateType != typeof(GameField))
			return;
		if (!Managers.eventMgr.IsEventMode() && !Managers.uiDialog.active && !GameField.IsTentActive)
			_curRemainTime -= Time.deltaTime * TIME_RATE;

		// 하루가 지났다 (시간이 흘러서, 또는 텐트에서 쉬어서).
		while (RemainDate > 0 && Mathf.Ceil(_curRemainTime / DAY_TIME) < RemainDate)
		{
			Managers.FamilyData.child.AddDate();
			--RemainDate;
		}
		if (RemainDate > 0 && _curRemainTime > 0)
			return;

		_curRemainTime = 0;
		RemainDate = 0;
		Managers.uiDialog.SetDialog("Training_end", DialogExcuteType.AddExcute);	// 장면 명령 trainingend 가 무사수행을 끝낸다
	}

	// 무사수행 시작: 남은 날짜, 시작 위치, 필드 존
	public void ParserScheduleBattleTrainingStart(revPck_BattleTrainingStart pck)
	{
		RemainDate = pck.byRemainDate;
		MxaTime = _curRemainTime = RemainDate * DAY_TIME;
		servPos = new Vector3(pck.fX, 0.0f, pck.fZ);
		targetEntity = null;
		if (pck.dwZoneID != 0)
			Managers.Procedure.ZoneChange((short)pck.dwZoneID, 0);
	}

	public void parseBattleTrainingState(revPck_BattleTrainingState pck)
	{
		bBattleState = pck.byBattleState == 1;
	}

	// 방에서 NPC 의 첫 대화
	public void parseFirstTalk(revPck_First_Talk pck)
	{
		Managers.uiDialog.SetDialog("FirstTalk_" + pck.dwNpcID, DialogExcuteType.AddExcute);
	}

	// 몬스터와 만나 전투 장면으로: 같은 존이면 필드 전투 상태로, 아니면 전투 존으로
	public void ChangeBattleScene(byte byBattleType, int dwNpcID, short sZoneID)
	{
		EntityMgr.Instance.BattleType = byBattleType;
		targetEntity = null;
		foreach (Entity en in EntityMgr.Instance.ObjectMgr.Values)
		{
			if (en.m_dwNpcTblID == dwNpcID)
			{
				targetEntity = en;
				break;
			}
		}
		EntityMgr.Instance.TargetEntity = targetEntity;

		if (sZoneID == 0 || sZoneID == Managers.Procedure.sCurZoneID)
			Managers.Procedure.SetState(typeof(GameFieldBattle));
		else
			Managers.Procedure.ZoneChange(sZoneID, 0);
	}

	// 방 오브젝트 (가문 랭크에 맞는 벽, 그림)
	public void SettingRoomObject()
	{
		SettingRoomObject(Managers.FriendRoomData.bIsFrienRoom ? Managers.FriendRoomData.data.byFamilyRank : Managers.FamilyData.FamilyRank);
	}

	public void SettingRoomObject(int nRank)
	{
		EnvHouseCommon.SettingRoomPicture();
		ActiveRoomObject((byte)Mathf.Clamp(nRank, 0, 255));
	}

	// 가문 랭크까지의 방 오브젝트(RoomObject_1 ~ )를 켠다.
	public void ActiveRoomObject(byte byRank)
	{
		for (int i = 1; i <= 8; ++i)
		{
			GameObject go = GameObject.Find("RoomObject_" + i);
			if (go != null)
				go.SetActive(i <= byRank);
		}
	}

	int Flags
	{
		get { return PlayerPrefs.GetInt(PREF_FLAG, 0); }
		set { PlayerPrefs.SetInt(PREF_FLAG, value); PlayerPrefs.Save(); }
	}

	// 새 기능 표시를 켤지 (아직 그 공통 튜토리얼을 보지 않았으면 true)
	public bool FlagCheck(int nMask)
	{
		return (Flags & (1 << nMask)) == 0;
	}

	// 공통 튜토리얼을 처음이면 보여 주고 본 것으로 남긴다.
	public bool CommonTutorialdlgSet(int nTutorialID)
	{
		if (!FlagCheck(nTutorialID))
			return false;

		Flags = Flags | (1 << nTutorialID);
		Managers.uiDialog.SetDialog("CommonTutorial_" + nTutorialID, DialogExcuteType.AddExcute);
		return true;
	}
}
