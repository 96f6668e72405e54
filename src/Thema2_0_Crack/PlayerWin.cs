/*
 * Plays the player's victory clip: Gact_Att_Win when the inventory reports a weapon equipped, and
 * Gact_Att_Win_NoWeapon otherwise. Execute is empty, so the pose holds until another state is set.
 */
using UnityEngine;

public sealed class PlayerWin : FSMState<EntityFSM> {
    private static readonly PlayerWin instance = new PlayerWin();

    private PlayerWin () { }

    public static PlayerWin Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
		if( EntityMgr.Instance.playerInventory.IsWeaponeEquip() )
			m.SetAnimation("Gact_Att_Win", true);
		else
			m.SetAnimation("Gact_Att_Win_NoWeapon", true);
	}
	public override void Execute (EntityFSM m) {
	}
	public override void Exit (EntityFSM m) {
    }
}
