/*
 * Shows the player taking a hit in red. Enter stops the current animation and plays
 * Gact_Att_Damage, or goes to PlayerLose. It shows the damage number, with a marker when the
 * monster's attack was critical, and logs a battle message. Execute returns to PlayerIdle when the
 * clip stops, and Exit calls funcStateEnd.
 */
using UnityEngine;

public sealed class PlayerDamage : FSMState<EntityFSM> {
    private static readonly PlayerDamage instance = new PlayerDamage();
    private PlayerDamage () { }

    public static PlayerDamage Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {

        if (m.funcStateEnter != null)
            m.funcStateEnter(this);

        m.ownerAnimaion.Stop();

        if (m.HP <= 0 || m.nFighting <= 0) {
            m.ChangeState(PlayerLose.Instance);
        } else {
            m.SetAnimation("Gact_Att_Damage", true);
        }

        Vector3 vec = m.OwnerEntity.entityGO.transform.position;
        vec.y += 1;

        Color col = UICommon.Color(255, 0, 0, 255);

        if (NGBattle.Inst.userData[NGBattle.MONSTER].Critical != 0)
        {
            Damage.Add(vec + new Vector3(0, 0.5f, 0), ":", col);
        }

        Damage.Add(vec, m.nDAMAGE.ToString(), col);

        if (m.HP <= 0 || m.nFighting <= 0)
        {
            m.ChangeState(PlayerLose.Instance);
        }
        else if (Managers.Procedure.CurrentStateType == typeof(GameFieldBattle))
        {
            m.funcNextTurn();
        }

        UIManager.Inst.ngChatting.BattleMessage(false, m, false, NGBattle.Inst.userData[NGBattle.MONSTER].Critical != 0);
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
