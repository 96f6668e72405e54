/*
 * Works like MonsterAttk1 but with the Attack02 clip. Every monster name may use the _Back clip,
 * there is no separate field-battle branch, and after _Ready the pause before MonsterIdle and
 * funcNextTurn is 1.2 seconds.
 */
using UnityEngine;

public sealed class MonsterAttk2 : FSMState<EntityFSM> {
    private static readonly MonsterAttk2 instance = new MonsterAttk2();
    private bool bHasBackAnim = false;
	private bool bEndAnim = false;
    private float fDelay = 1.2f;
    private MonsterAttk2 () { }

    public static MonsterAttk2 Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
		bEndAnim = false;
		// These fields sit on the shared singleton, so they are reset on each entry; the countdown
		// starts at 1.2 s.
		fDelay = 1.2f;
        bHasBackAnim = m.HasAnimation (m.GetEntityPrefix() + m.GetName () + "_Back");
		m.SetAnimation(m.GetEntityPrefix() + m.GetName () + "_Attack02", m.IsBlend);
		
		if ((m.InitPos - m.TargetFSM.InitPos).magnitude < 3.0f) {
			bHasBackAnim = false;
		}
	}
	public override void Execute (EntityFSM m) {
		if (bHasBackAnim == true)
        {
			if(m.IsAnimationOverTime(m.GetEntityPrefix () + m.GetName () + "_Attack02", m.AnimationLength(m.GetEntityPrefix () + m.GetName () + "_Attack02")-0.15f) || !m.GetAnimaion().isPlaying)
			{
				m.ChangeState(MonsterBack.Instance);
                return;
			}
		}
		else
		{
			if(!m.GetAnimaion().isPlaying)
			{
				m.SetAnimation(m.GetEntityPrefix () + m.GetName () + "_Ready", 0.2f);
				bEndAnim = true;
			}
			if(bEndAnim)
			{
				// At 60 frames per second, the 1.2 s delay ends about 72 frames after the clip has
				// stopped.
				if(fDelay <= 0.0f)
				{
					m.ChangeState(MonsterIdle.Instance);
					if( m.funcNextTurn != null) m.funcNextTurn();
				}
				else
					fDelay -= Time.deltaTime;
			}
		}
	}
	public override void Exit (EntityFSM m) {}
}
