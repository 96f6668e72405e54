/*
 * A singleton FSM state that loops the entity's _Ready animation on Enter. Execute and Exit do
 * nothing, so the entity stays here until other code changes its state.
 */
using UnityEngine;

public sealed class MonsterIdle : FSMState<EntityFSM> {
    private static readonly MonsterIdle instance = new MonsterIdle();
    private MonsterIdle () { }

    public static MonsterIdle Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
		m.SetWrapMode(m.GetEntityPrefix() + m.GetName () + "_Ready", WrapMode.Loop);
		m.SetAnimation(m.GetEntityPrefix() + m.GetName () + "_Ready", m.IsBlend);
	}
    public override void Execute (EntityFSM m) {
	}
	public override void Exit (EntityFSM m) {
    }
}
