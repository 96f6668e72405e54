/*
 * Runs a monster to TargetPos before an attack and, on arrival, hands over to MonsterAttk1 or
 * MonsterAttk2 by AttkType. Beggar with AttkType 1 attacks on the spot. A monster without a _Run
 * clip skips the run and attacks at once.
 */
using UnityEngine;

public sealed class MonsterDash : FSMState<EntityFSM> {
    private static readonly MonsterDash instance = new MonsterDash();
    private bool isAnimationOneFrame = false;
    private MonsterDash () { }

    public static MonsterDash Instance { get { return instance; } }

    public override void Enter (EntityFSM m) {
        // The flag is reset first because it lives on the shared singleton and the Beggar branch
        // never sets it.
        isAnimationOneFrame = false;
        if (m.GetName () == "Beggar") {
			if( m.AttkType == 1)
	            m.ChangeState(MonsterAttk1.Instance);
			else {
				m.SetAnimation(m.GetEntityPrefix() + m.GetName () + "_Run", false);
				m.MoveToPos(m.TargetPos, m.OwnerEntity.m_fRunSpeed, false);
			}
        } else if (m.HasAnimation (m.GetEntityPrefix() + m.GetName () + "_Run")) {
            isAnimationOneFrame = m.IsAnimationOneFrame(m.GetEntityPrefix() + m.GetName () + "_Run");
			m.SetAnimation(m.GetEntityPrefix() + m.GetName () + "_Run", false);
			m.MoveToPos(m.TargetPos, m.OwnerEntity.m_fRunSpeed, false);
		} else {
			// Only AttkType 1 and 2 select an attack state, both here and in Execute.
			if(m.AttkType == 1) {
				m.ChangeState(MonsterAttk1.Instance);
			} else if (m.AttkType == 2) {
				m.ChangeState(MonsterAttk2.Instance);
			}
		}
	}
    public override void Execute (EntityFSM m) {
        // One-frame run clips use IsArrived(1.2f); the others use the default test.
        if (isAnimationOneFrame) {
            if (m.IsArrived(1.2f)) {
                if (m.AttkType == 1) {
                    m.ChangeState(MonsterAttk1.Instance);
                } else if (m.AttkType == 2) {
                    m.ChangeState(MonsterAttk2.Instance);
                }
            }
        }
        else if (m.IsArrived()) {
            if (m.AttkType == 1) {
                m.ChangeState(MonsterAttk1.Instance);
            } else if (m.AttkType == 2) {
                m.ChangeState(MonsterAttk2.Instance);
            }
        }
    }
    public override void Exit (EntityFSM m) {
    }
}
