/*
 * A singleton FSM state that, on Enter, loops the entity's _Basic animation, or its _Ready
 * animation when _Basic is missing. Execute moves the entity to MonsterIdle once the current
 * procedure state is GameFieldBattle.
 */
using UnityEngine;

// 전투 시작 전: 딸 앞에서 기본 자세로 기다리다 전투가 시작되면 전투 대기(MonsterIdle)로
public sealed class MonsterBasic : FSMState<EntityFSM> {
    private static readonly MonsterBasic instance = new MonsterBasic();
    private MonsterBasic () { }

    public static MonsterBasic Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
		string anim = m.GetEntityPrefix() + m.GetName () + "_Basic";
		if (!m.HasAnimation(anim))
			anim = m.GetEntityPrefix() + m.GetName () + "_Ready";
		m.SetWrapMode(anim, WrapMode.Loop);
		m.SetAnimation(anim, m.IsBlend);
	}
    public override void Execute (EntityFSM m) {
		if (Managers.Procedure.CurrentStateType == typeof(GameFieldBattle))
			m.ChangeState(MonsterIdle.Instance);
	}
	public override void Exit (EntityFSM m) {
    }
}
