/*
 * Runs the player back to InitPos with the Gact_Att_Back clip and switches to PlayerIdle on
 * arrival.
 */
using UnityEngine;

public sealed class PlayerBack : FSMState<EntityFSM> {
	private static readonly PlayerBack instance = new PlayerBack();
	private PlayerBack () { }
	
	public static PlayerBack Instance { get { return instance; }}
	
	public override void Enter (EntityFSM m) {
		m.SetAnimation ("Gact_Att_Back", true);
		
		// This is the distance to the target times 2.2 (5 units gives 11), passed in the slot
		// where other states pass a speed.
		float animationTime = (m.InitPos - m.TargetPos).magnitude * 2.2f;
		
		m.MoveToPos (m.InitPos, animationTime, true);
	}
	
	public override void Execute (EntityFSM m) {
		if (m.IsArrived()) {
			m.ChangeState(PlayerIdle.Instance);
		}
	}
	public override void Exit (EntityFSM m) {
	}
}
