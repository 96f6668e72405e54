/*
 * Keeps a field monster in _Ready for a random 5 to 9 seconds before it wanders off through
 * MonsterWaitMove. Each frame it also checks whether the player is close enough to start a battle.
 * When every gate passes, it marks the monster as met, keeps the player and the monster in
 * singleton fields, and sends the meet packet with funcMeetMonster as the callback. The callback
 * then starts the dialog, aims the monster, makes it the target entity and moves it into
 * MonsterWaitBattleReady.
 */
using UnityEngine;

public sealed class MonsterWaitIdle : FSMState<EntityFSM> {
	private static readonly MonsterWaitIdle instance = new MonsterWaitIdle();
	/// <summary>
	/// These fields are set just before the packet is sent, so funcMeetMonster acts on the last
	/// monster that triggered a meet.
	/// </summary>
	private EntityMyself Player ;
	private EntityFSM mfsm;

	private MonsterWaitIdle () { }

	public static MonsterWaitIdle Instance { get { return instance; }}

	public override void Enter (EntityFSM m) {
		m.fWaitDelta = 0.0f;
		m.fWaitTime = Random.Range(5.0f, 9.0f);
		m.SetAnimation (m.GetEntityPrefix() + m.GetName () + "_Ready", m.IsBlend);
	}
	public override void Execute (EntityFSM m) {
		EntityMyself player = EntityMgr.Instance.GetEntityMySelf ();
		if (player != null && player.entityGO != null && player.IsShapeLoad) {
			if(!AssetBundleManager.Instance.IsLoadingLevel)
			{
				if(Managers.Procedure.CurrentStateType == typeof(GameField))
				{	
					if(player.MySelfState != EntityMyself.ControllerState.dialogClick)
					{
						if (!Managers.eventMgr.IsEventMode ()) {
							if (Managers.evnMgr._curRemainTime > 6.0f) {
								if (Managers.evnMgr.RemainDate != 0) {
									if (!Managers.FamilyData.IsTutorial (10) && !GameField.bObjEvent) {
										if (Managers.evnMgr.targetEntity == null) {
											// While a meet is pending for this monster or
											// globally, the early return also keeps the wander
											// timer from advancing.
											if (m.bBattleMeet == true) {
												return;
											}
											if (Managers.FamilyData.bfuncMeetMob == true) {
												return;
											}
											if ((player.entityGO.transform.position - m.OwnerEntity.entityGO.transform.position).magnitude < GameField.fMobSightDist) {
												Player = player;
												mfsm = m;
												m.bBattleMeet = true;
												Managers.Packet.sendScheduleMeetMonster (m.OwnerEntity.m_dwNpcTblID, funcMeetMonster);
												return;
											}
										}
									}
								}
							}
						}		
					}
				}
			}
		}
		if (m.fWaitDelta > m.fWaitTime) {
			m.ChangeState(MonsterWaitMove.Instance);
		}
		m.fWaitDelta += Time.deltaTime;
	}
	private void funcMeetMonster()
	{
		if (mfsm == null || Player == null)
						return;

		if (UIManager.Inst.ngBattle != null) {
			if (UIManager.Inst.ngBattle.gameObject.activeSelf) {
				return;
			}
		}

		EntityMgr.Instance.ClearInput();

		EventScript.DialogStart();
		GameField.EnableActionState(0);
		GameField.bGameField = true;

		Vector3 vec = Player.entityGO.transform.position + new Vector3(mfsm.fBattleDistance, 0,0);
		mfsm.OwnerEntity.entityGO.transform.LookAt(vec);
		mfsm.ChangeState (MonsterWaitBattleReady.Instance);
		EntityMgr.Instance.TargetEntity = mfsm.OwnerEntity;
		EntityMgr.Instance.InsertEntity (mfsm.OwnerEntity);
	}
	public override void Exit (EntityFSM m) {
	}
}
