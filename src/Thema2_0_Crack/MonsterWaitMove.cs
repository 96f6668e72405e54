/*
 * Makes an idle field monster wander: it turns by a random 10 to 340 degrees, runs 2 to 4 units
 * forward and goes back to MonsterWaitIdle on arrival.
 */
using UnityEngine;

public sealed class MonsterWaitMove : FSMState<EntityFSM> {
	private static readonly MonsterWaitMove instance = new MonsterWaitMove();
	private MonsterWaitMove () { }

	public static MonsterWaitMove Instance { get { return instance; }}

	public override void Enter (EntityFSM m) {
		if (m.HasAnimation (m.GetEntityPrefix() + m.GetName () + "_Run")) {
			m.SetAnimation(m.GetEntityPrefix() + m.GetName () + "_Run", false);
			m.OwnerEntity.entityGO.transform.Rotate(Vector3.up, Random.Range(10.0f, 340.0f));
			Vector3 vec = m.OwnerEntity.entityGO.transform.position + m.OwnerEntity.entityGO.transform.forward * Random.Range(2.0f,4.0f);
			
			// Keeps the monster within 5 units of InitPos. A point farther out is replaced by
			// InitPos itself, and a monster already within 0.3 units of it goes back to idle.
			if((m.InitPos - vec).magnitude > 5.0f)
			{
				vec = m.InitPos;
				Vector3 dir = vec - m.OwnerEntity.entityGO.transform.position;
				if(dir.magnitude < 0.3f)
				{
					m.ChangeState(MonsterWaitIdle.Instance);
				}
				else
					m.OwnerEntity.entityGO.transform.forward = dir.normalized;
			}
			m.MoveToPos(vec, m.OwnerEntity.m_fRunSpeed, false);
		} else {
			m.ChangeState(MonsterWaitIdle.Instance);
		}
	}
	public override void Execute (EntityFSM m) {
		if (m.IsArrived()) {
			m.ChangeState(MonsterWaitIdle.Instance);
		}
	}
	public override void Exit (EntityFSM m) {
	}
}
