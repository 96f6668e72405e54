/*
 * Plays the player's Gact_Att_Magic01 clip and switches to PlayerIdle on the first frame it is no
 * longer playing; unlike the block and damage states, it fires no enter or end callbacks.
 */
using UnityEngine;

public sealed class PlayerMagic1 : FSMState<EntityFSM> {
    private static readonly PlayerMagic1 instance = new PlayerMagic1();
    private PlayerMagic1 () { }

    public static PlayerMagic1 Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
        m.SetAnimation("Gact_Att_Magic01", true);
    }
    public override void Execute (EntityFSM m) {
        if (!m.GetAnimaion().isPlaying) {
            m.ChangeState(PlayerIdle.Instance);
            return;
        }
    }
    public override void Exit (EntityFSM m) {
    }
}
