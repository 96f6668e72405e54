using UnityEngine;

// 필드에서 몬스터와 만나 벌이는 전투 상태. 끝나면 보상 후 필드로 돌아간다(GameField.AfterBattle).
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

	public override void ParserBattleEnd(byte byResult)
	{
		base.ParserBattleEnd(byResult);
		bGameBattleFlag = false;
		GameField.bGameBattleSceneChange = true;

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null && myself.CameraCon != null)
			myself.CameraCon.EventMode = false;
	}
}
