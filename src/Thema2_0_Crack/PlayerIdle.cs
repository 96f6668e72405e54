/*
 * Puts the player in the Gact_Att_Ready pose; Execute does nothing, so the player stays here until
 * another state is set from outside.
 */
using UnityEngine;

public sealed class PlayerIdle : FSMState<EntityFSM> {
    private static readonly PlayerIdle instance = new PlayerIdle();
    private PlayerIdle () { }

    public static PlayerIdle Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
		m.SetAnimation("Gact_Att_Ready", true);
	}
    public override void Execute (EntityFSM m) {
	}
	public override void Exit (EntityFSM m) {
    }
}
