/*
 * A singleton FSM state that plays the entity's _Death animation once and holds its last frame. It
 * calls funcBattleEndCheck a single time, once the clip is within 0.2 s of its end or has no
 * animation at all.
 */
using UnityEngine;

public sealed class MonsterDeath : FSMState<EntityFSM> {
    private static readonly MonsterDeath instance = new MonsterDeath();
    private bool bEndCheck = false;
    private MonsterDeath () { }

    public static MonsterDeath Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
        bEndCheck = false;
        string anim = m.GetEntityPrefix() + m.GetName () + "_Death";
        m.SetWrapMode(anim, WrapMode.ClampForever);
        m.SetAnimation(anim, false);
	}
    public override void Execute (EntityFSM m) {
        string anim = m.GetEntityPrefix() + m.GetName () + "_Death";
        // bEndCheck is a single field on the shared instance and is reset in Enter, so the
        // callback fires once per entry into the state.
        if (!m.HasAnimation(anim) || m.IsAnimationOverTime(anim, m.AnimationLength(anim) - 0.2f))
        {
            if (!bEndCheck)
            {
                bEndCheck = true;
                if (m.funcBattleEndCheck != null)
                    m.funcBattleEndCheck();
            }
        }
	}
	public override void Exit (EntityFSM m) {
    }
}
