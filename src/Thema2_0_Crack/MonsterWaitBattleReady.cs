/*
 * Brings a monster that has met the player into battle position. With a _Walk clip, or else a _Run
 * clip, it moves at speed 6 to a point fBattleDistance along x from the player and passes that
 * point to SetInitPosition. Execute then waits for arrival and a connected socket before setting
 * the battle camera, turning both entities and switching to MonsterBasic. With neither clip, the
 * monster is placed at once 2.1 units in front of the player and the meet packet is sent from
 * here.
 */
using UnityEngine;

public sealed class MonsterWaitBattleReady : FSMState<EntityFSM> {
	private static readonly MonsterWaitBattleReady instance = new MonsterWaitBattleReady();
	private MonsterWaitBattleReady () { }
	
	public static MonsterWaitBattleReady Instance { get { return instance; }}
	
	public override void Enter (EntityFSM m) {
		if (m.HasAnimation (m.GetEntityPrefix() + m.GetName () + "_Walk")) {
			m.SetAnimation(m.GetEntityPrefix() + m.GetName () + "_Walk", false);
			EntityMyself player = EntityMgr.Instance.GetEntityMySelf();
			if (player != null && player.entityGO != null) {
				Vector3 vec = player.entityGO.transform.position + new Vector3(m.fBattleDistance, 0,0);
				m.MoveToPos(vec, 6, false);
				m.SetInitPosition(vec);
			}
		} else if (m.HasAnimation (m.GetEntityPrefix() + m.GetName () + "_Run")) {
			m.SetAnimation(m.GetEntityPrefix() + m.GetName () + "_Run", false);
			EntityMyself player = EntityMgr.Instance.GetEntityMySelf();
			if (player != null && player.entityGO != null) {
				Vector3 vec = player.entityGO.transform.position + new Vector3(m.fBattleDistance, 0,0);
				m.MoveToPos(vec, 6, false);
				m.SetInitPosition(vec);
			}
		} else {
			EntityMyself player = EntityMgr.Instance.GetEntityMySelf();
			player.entityGO.transform.forward = new Vector3(1, 0, 0);
			Vector3 vec = player.entityGO.transform.position + player.entityGO.transform.forward * 2.1f;
			
			// Adding 180 degrees to the player's yaw makes the monster face the player, who was
			// just turned toward +x.
			Vector3 localRotation = player.entityGO.transform.localEulerAngles;
			localRotation.y += 180.0f;
			m.OwnerEntity.entityGO.transform.position = vec;
			m.OwnerEntity.entityGO.transform.eulerAngles = localRotation;
			
			Managers.Packet.sendScheduleMeetMonster (m.OwnerEntity.m_dwNpcTblID, null);
			
			m.ChangeState(MonsterBasic.Instance);
			m.OwnerEntity.bMoveReady = false;
		}
	}
	public override void Execute (EntityFSM m) {
		if (m.IsArrived()) {
			// Until the socket reports connected, this check repeats every frame and the monster
			// waits at the spot.
			if(Managers.Packet.ConnectedSocket())
			{
				GameField.bGameField = true;
				EntityMyself player = EntityMgr.Instance.GetEntityMySelf();
				player.CameraCon.BattleCamera ();
				player.entityGO.transform.forward = new Vector3(1, 0, 0);
				Vector3 localRotation = player.entityGO.transform.localEulerAngles;
				localRotation.y += 180.0f;
				m.OwnerEntity.entityGO.transform.eulerAngles = localRotation;
				
				m.ChangeState(MonsterBasic.Instance);
				m.OwnerEntity.bMoveReady = false;
			}
		}
	}
	public override void Exit (EntityFSM m) {
	}
}
