/*
 * Works like PlayerMagic1 but with the Gact_Att_Magic02 clip: the player returns to PlayerIdle
 * once the clip stops, with no enter or end callbacks.
 */
using UnityEngine;

public sealed class PlayerMagic2 : FSMState<EntityFSM> {
    private static readonly PlayerMagic2 instance = new PlayerMagic2();
    private PlayerMagic2 () { }

    public static PlayerMagic2 Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
        m.SetAnimation("Gact_Att_Magic02", true);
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
