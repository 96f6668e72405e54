/*
 * Fires funcStateEnter, stops the current animation and plays the player's Gact_Att_Dodge clip,
 * then returns to PlayerIdle when the clip ends; Exit fires funcStateEnd.
 */
using UnityEngine;

public sealed class PlayerDodge : FSMState<EntityFSM> {
    private static readonly PlayerDodge instance = new PlayerDodge();
    private PlayerDodge () { }

    public static PlayerDodge Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
        if (m.funcStateEnter != null)
            m.funcStateEnter(this);

        m.ownerAnimaion.Stop();
        m.SetAnimation("Gact_Att_Dodge", true);
    }
    public override void Execute (EntityFSM m) {
        if (!m.GetAnimaion().isPlaying)
		{
            m.ChangeState(PlayerIdle.Instance);
            return;
		}
	}
	public override void Exit (EntityFSM m) {
        if (m.funcStateEnd != null)
            m.funcStateEnd(this);
    }
}
