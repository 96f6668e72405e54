/*
 * Shows the player blocking a hit. After funcStateEnter it stops the current animation and plays
 * Gact_Att_Block, or goes to PlayerLose when HP or nFighting is spent. It then shows the block
 * marker and any nonzero damage and logs a battle message. Execute returns to PlayerIdle when the
 * clip stops, and Exit calls funcStateEnd.
 */
using UnityEngine;

public sealed class PlayerBlock : FSMState<EntityFSM> {
    private static readonly PlayerBlock instance = new PlayerBlock();
    private PlayerBlock () { }

    public static PlayerBlock Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {

        if (m.funcStateEnter != null)
            m.funcStateEnter(this);

        m.ownerAnimaion.Stop();

        if (m.HP <= 0 || m.nFighting <= 0) {
            m.ChangeState(PlayerLose.Instance);
        } else {
            m.SetAnimation("Gact_Att_Block", true);
        }

        // Placement matches the monster states: the number sits one unit up and the marker half a
        // unit higher.
        Vector3 vec = m.OwnerEntity.entityGO.transform.position;
        vec.y += 1;

        Color col = UICommon.Color(0, 192, 255, 255);

        Damage.Add(vec + new Vector3(0, 0.5f, 0), ";", col);
        if (m.nDAMAGE != 0)
        {
            Damage.Add(vec, m.nDAMAGE.ToString(), col);
        }

        if (m.HP <= 0 || m.nFighting <= 0) {
            m.ChangeState(PlayerLose.Instance);
        }

        UIManager.Inst.ngChatting.BattleMessage(false, m, true, false);
    }
    public override void Execute (EntityFSM m) {
        if (!m.GetAnimaion().isPlaying)
		{
            m.ChangeState(PlayerIdle.Instance);
		}
	}
	public override void Exit (EntityFSM m) {
        if (m.funcStateEnd != null)
            m.funcStateEnd(this);
    }
}
