/*
 * Runs the player at speed 14 to TargetPos with the Gact_Att_Run clip and starts PlayerAttk1 on
 * arrival.
 */
using UnityEngine;

public sealed class PlayerDash : FSMState<EntityFSM> {
	private static readonly PlayerDash instance = new PlayerDash();
	private PlayerDash () { }
	
	public static PlayerDash Instance { get { return instance; }}
	
	public override void Enter (EntityFSM m) {
		m.SetAnimation ("Gact_Att_Run", false);
		m.MoveToPos (m.TargetPos, 14, false);
	}
	public override void Execute (EntityFSM m) {
		if (m.IsArrived ()) {
			// The movement flag is cleared here before the attack state takes over.
			m.IsMoving = false;
			m.ChangeState (PlayerAttk1.Instance);
		}
	}
	public override void Exit (EntityFSM m) {
	}
}
