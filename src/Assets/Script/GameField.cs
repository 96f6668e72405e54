/*
 * Field state: Update waits in Load until the level has finished loading, then runs StartField
 * once and switches to None. In None it handles clicks and updates field entities each frame. The
 * static flags carry information between this state and the battle state, such as
 * bGameBattleSceneChange and bWarpZoneFloor. They also tell input handling that the tent is up.
 * EnableActionState locks and unlocks the daughter's control around dialogs and events.
 */
using UnityEngine;
using System.Collections.Generic;

// 무사수행 필드 상태: 딸을 클릭 이동시키고, 필드 NPC 와 몬스터를 세우고, 텐트(쉬기)와 귀가를 다룬다.
public class GameField : MonoBehaviour
{
	/// <summary>
	/// Load lasts until the level finishes loading; None is normal play.
	/// </summary>
	public enum State
	{
		Load,
		None
	}

	// 전투 장면에서 돌아올 때 씬을 다시 읽지 않음
	public static bool bGameBattleSceneChange = false;
	public static bool bGameField = false;
	public static bool bObjEvent = false;
	public static bool bWarpZoneFloor = false;
	public static bool IsTentActive = false;
	public static float fMobSightDist = 4.0f;

	State state = State.Load;

	// 같은 필드로 다시 들어올 때 GameProcedure 가 다시 부른다.
	public void Awake()
	{
		// Resetting to Load makes Update run StartField again.
		state = State.Load;
		bGameField = true;
		bObjEvent = false;
	}

	void OnDestroy()
	{
		bGameField = false;
	}

	public State GetState()
	{
		return state;
	}

	void Update()
	{
		switch (state)
		{
			case State.Load:
				// A missing AssetBundleManager counts as loaded.
				if (AssetBundleManager.Instance == null || AssetBundleManager.Instance.IsLoadingLevel == false)
				{
					state = State.None;
					StartField();
				}
				break;

			case State.None:
				UpdateInput();
				foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
					en.Update();
				foreach (Entity en in new List<Entity>(EntityMgr.Instance.ObjectMgr.Values))
					en.Update();
				break;
		}
	}

	void FixedUpdate()
	{
		if (state != State.None)
			return;
		foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
			en.FixedUpdate();
	}

	void OnGUI()
	{
		// Input is gathered in OnGUI into EntityMgr.InputType, and UpdateInput consumes it in
		// Update.
		EntityMgr.Instance.PlayerInputEvent();
	}

	void StartField()
	{
		// 전투에서 돌아왔으면 딸은 싸운 자리에 있고, 싸운 몬스터는 다시 세우지 않는다.
		bool bFromBattle = Managers.Procedure.PreStateType == typeof(GameFieldBattle);
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		// Positioning happens only on a fresh entry, not after a warp floor or a battle.
		if (myself != null && myself.entityGO != null && !bWarpZoneFloor && !bFromBattle)
		{
			GameTableStruct.ZONE_TABLE zone;
			Vector3 pos = Managers.evnMgr.servPos;
			// A zero server position counts as unknown and falls back to the zone table; if that
			// has no entry either, the daughter is placed at the origin.
			if (pos == Vector3.zero && Managers.table.m_tbl_Zone.TryGetValue(Managers.Procedure.sCurZoneID, out zone))
				pos = new Vector3(zone.fX, zone.fY, zone.fZ);
			myself.entityGO.transform.position = pos;
			myself.m_vPos = pos;
			myself.SettingRigidbody();
			myself.ShadowSetting(false);
		}
		// The warp flag applies to one entry only.
		bWarpZoneFloor = false;

		if (!bFromBattle)
			EntityMgr.Instance.CreateFieldMonster();
		EntityMgr.Instance.CreateReadyNpcObject();
		CamFieldInit();
		EnableActionState(1);

		// 미니맵이 있는 존(10xxx, 11xxx): 미리 읽어 둔 미니맵을 이 존의 것으로 복사한다 (필드 메뉴가 연다).
		int longZoneID = Managers.Procedure.sCurZoneID / 1000;
		// For example, zone 12005 gives 12, so no minimap is copied.
		if ((longZoneID == 10 || longZoneID == 11) && UIManager.Inst.ngMinimap == null)
			UIManager.Inst.CopyMinimapNGUI();

		if (UIManager.Inst.ngEventFade)
			UIManager.Inst.ngEventFade.SceneInfoEnd();
	}

	// 빈 땅을 눌렀다 떼면 그 자리로 이동한다.
	void UpdateInput()
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself == null || myself.entityGO == null || Camera.main == null)
			return;
		if (EntityMgr.Instance.InputType != EntityMgr.InputState.LButtonUp)
			return;

		// The click is consumed even when control is blocked, so it cannot cause a move later.
		EntityMgr.Instance.InputType = EntityMgr.InputState.None;
		if (myself.MySelfState == EntityMyself.ControllerState.eventMode || EntityMyself.bAutoSchedule || IsTentActive)
			return;

		EntityMgr.Instance.PickingEvent();
		// A click that PickingEvent turned into an NPC approach does not also move the daughter to
		// the ground.
		if (myself.npcClickMove)
			return;

		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Only colliders in CharacterCommon.POCOMask count as click targets.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, CharacterCommon.POCOMask))
		{
			myself.MoveToPos(hit.point);
			if (myself.mouseFx != null)
				myself.mouseFx.DrawClickFX(hit.point);
		}
	}

	// 필드 카메라를 딸에게 붙인다.
	public void CamFieldInit()
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself == null || myself.entityGO == null || Camera.main == null)
			return;

		// An existing click effect component is reused before a new one is added.
		if (myself.mouseFx == null)
		{
			myself.mouseFx = myself.entityGO.GetComponent<MouseRClickFx>();
			if (myself.mouseFx == null)
				myself.mouseFx = myself.entityGO.AddComponent<MouseRClickFx>();
		}

		// Each call builds a new CameraController aimed at the daughter's collider.
		myself.CameraCon = new CameraController();
		myself.CameraCon.camera = Camera.main;
		myself.CameraCon.target = myself.m_Collider;
		myself.CameraCon.Init();
		myself.commonCamera = Camera.main;
	}

	// 전투가 끝나고 필드로 돌아왔을 때
	public void AfterBattle()
	{
		// The battle target is cleared so the field no longer refers to the removed monster.
		EntityMgr.Instance.TargetEntity = null;
		Managers.evnMgr.targetEntity = null;
		bGameBattleSceneChange = false;
		EnableActionState(1);

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null)
		{
			myself.StopMove();
			myself.AnimationUpdate();
		}
	}

	public void funcEnablePlayerAction()
	{
		EnableActionState(1);
	}

	// 0: 딸 조작을 막는다(연출, 메시지), 1: 푼다
	public static void EnableActionState(int nState)
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself == null)
			return;

		if (nState == 0)
		{
			myself.StopMove();
			myself.MySelfState = EntityMyself.ControllerState.eventMode;
		}
		else if (myself.MySelfState == EntityMyself.ControllerState.eventMode && !Managers.eventMgr.IsEventMode())
		{
			myself.MySelfState = EntityMyself.ControllerState.none;
		}
	}

	// 집으로 돌아갈지 묻는다.
	public static void ReturnHomeMessage()
	{
		EnableActionState(0);
		// Control stays locked while the box is open and is unlocked on either answer before
		// anything else.
		NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3004), NGMessageBox.eMessageBoxType.okeycancel, param =>
		{
			EnableActionState(1);
			if (param != NGMessageBox.eMessageBoxType.okey)
				return;

			EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
			if (myself != null && EntityMyself.bAutoSchedule)
				myself.AutoScheduleEnd();
			Managers.eventMgr.ClearAll();
			Managers.FamilyData.ForceReturnHome();
		});
	}

	// 텐트 치기 확인
	public static void funcMakeTent(NGMessageBox.eMessageBoxType param)
	{
		// Cancel unlocks at once; OK leaves control locked until the tent reply arrives.
		if (param == NGMessageBox.eMessageBoxType.okey)
			Managers.Packet.sendScheduleTent(new sendPck_Tent());
		else
			EnableActionState(1);
	}

	// 텐트를 쳤다: 오늘 남은 시간을 쉰다 (텐트를 걷을 때까지 시간이 멈춘다).
	public void ParserScheduleTent(revPck_Tent pck)
	{
		IsTentActive = true;
		// With RemainDate 3, the remaining time becomes 2 × DAY_TIME, dropping whatever was left
		// of today.
		Managers.evnMgr._curRemainTime = (Managers.evnMgr.RemainDate - 1) * EvnMgr.DAY_TIME;
		if (UIManager.Inst.ngFieldMenu != null)
			UIManager.Inst.ngFieldMenu.TentToggle(true);
		EnableActionState(1);
	}
}
