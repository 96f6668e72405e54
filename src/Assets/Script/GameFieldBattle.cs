/*
 * Field battle built on GameBattle. It moves the camera to the fighters once per battle, and on
 * finish it removes the fought monster. A win with a reward box hands off to that box; otherwise
 * it switches back to GameField at once and rebuilds the field camera.
 */
using UnityEngine;

// 필드에서 몬스터와 만나 벌이는 전투 상태. 이기면 보상 상자(끝나면 필드로, NGRewardBox), 지면 바로 필드로 돌아간다.
public class GameFieldBattle : GameBattle
{
	// 전투 시작 때 카메라를 전투 자리로 옮길지
	public static bool bGameBattleCameraMove = true;
	// 전투 중(결과 대기 포함)
	public static bool bGameBattleFlag = false;

	protected override void Awake()
	{
		base.Awake();
		bGameBattleFlag = true;
	}

	protected override void Update()
	{
		base.Update();

		// Moved only once per battle; the camera sits 3 up and 6 back from the midpoint of the
		// fighters and looks 1 above it.
		if (bGameBattleCameraMove && Camera.main != null)
		{
			EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
			Entity target = EntityMgr.Instance.TargetEntity;
			if (myself != null && myself.entityGO != null && target != null && target.entityGO != null)
			{
				Vector3 center = (myself.entityGO.transform.position + target.entityGO.transform.position) * 0.5f;
				Camera.main.transform.position = center + new Vector3(0.0f, 3.0f, -6.0f);
				Camera.main.transform.LookAt(center + Vector3.up);
				if (myself.CameraCon != null)
					myself.CameraCon.EventMode = true;
			}
			bGameBattleCameraMove = false;
		}
	}

	// 튜토리얼 전투 시작
	public void funcTutorialBattleStart()
	{
		Managers.Packet.sendBattleStartReq((byte)BattleTypeEnum.eEvent_Battle);
	}

	protected override void Finish(byte byResult)
	{
		base.Finish(byResult);
		bGameBattleFlag = false;
		// Tells GameField not to reload the scene on return.
		GameField.bGameBattleSceneChange = true;

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null && myself.CameraCon != null)
			myself.CameraCon.EventMode = false;

		// 싸운 몬스터는 필드에서 사라진다.
		Entity target = EntityMgr.Instance.TargetEntity;
		if (target != null)
		{
			// The monster is removed both from the entity list and from the object table.
			EntityMgr.Instance.Mgr.Remove(target.m_dwSocketID);
			EntityMgr.Instance.RemoveObject(target.m_dwPosTblID);
		}

		// After a win, the reward box takes over and the switch to the field is left to it.
		if (byResult == 1 && UIManager.Inst.ngRewardBox != null)
		{
			UIManager.Inst.ngRewardBox.RewardRequest(false);
			return;
		}
		// After a loss, or with no reward box, the state switches now: AfterBattle, then the
		// camera rebuild.
		GameField field = Managers.Procedure.SetState(typeof(GameField)) as GameField;
		field.AfterBattle();
		field.CamFieldInit();
	}
}
