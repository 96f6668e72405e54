/*
 * Plays the player's unarmed Gact_Att_Attack01 clip. On the first frame the clip is no longer
 * playing, it sends the player back to the start through PlayerBack.
 */
using UnityEngine;

public sealed class PlayerAttk_NoWeapon : FSMState<EntityFSM> {
    private static readonly PlayerAttk_NoWeapon instance = new PlayerAttk_NoWeapon();
    private PlayerAttk_NoWeapon () { }

    public static PlayerAttk_NoWeapon Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
        m.SetAnimation("Gact_Att_Attack01", true);
    }
    public override void Execute (EntityFSM m)
	{
		if(!m.GetAnimaion().isPlaying)
		{
			m.ChangeState(PlayerBack.Instance);
			return;
		}
	}
	public override void Exit (EntityFSM m) {
	}
}
