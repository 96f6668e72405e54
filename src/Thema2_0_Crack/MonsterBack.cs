/*
 * Sends a monster back to its InitPos at its run speed with the _Back clip, then switches to
 * MonsterIdle; a monster without _Back goes straight to idle. Exit calls funcNextTurn, so leaving
 * this state passes the turn on.
 */
using UnityEngine;

public sealed class MonsterBack : FSMState<EntityFSM> {
    private static readonly MonsterBack instance = new MonsterBack();
    private bool isAnimationOneFrame = false;
    private MonsterBack () { }

    public static MonsterBack Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
        isAnimationOneFrame = m.IsAnimationOneFrame(m.GetEntityPrefix() + m.GetName() + "_Back");
        if (m.HasAnimation (m.GetEntityPrefix() + m.GetName () + "_Back")) {
			m.SetAnimation(m.GetEntityPrefix() + m.GetName () + "_Back", false);
			m.MoveToPos(m.InitPos, m.OwnerEntity.m_fRunSpeed, true);
		} else {
			m.ChangeState(MonsterIdle.Instance);
		}
	}
	public override void Execute (EntityFSM m) {
        // A one-frame _Back clip is checked with IsArrived(1.2f) instead of the default test.
        if (isAnimationOneFrame == true)
        {
            if (m.IsArrived(1.2f))
            {
                m.ChangeState(MonsterIdle.Instance);
            }
        }
        else if (m.IsArrived ())
		{
			m.ChangeState(MonsterIdle.Instance);
		}
	}
	public override void Exit (EntityFSM m) {
        if (m.funcNextTurn != null)
            m.funcNextTurn();
    }
}
