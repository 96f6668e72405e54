/*
 * Shows a monster taking a hit. Enter stops the current animation and shows the damage number,
 * plus an extra marker when the player's attack was critical. It then logs a battle message and
 * either plays _Damage or goes to MonsterDeath. Execute goes to MonsterIdle or MonsterDeath once
 * the clip ends, and Exit calls funcStateEnd.
 */
using UnityEngine;

public sealed class MonsterDamage : FSMState<EntityFSM> {
	private static readonly MonsterDamage instance = new MonsterDamage();
	private MonsterDamage () { }

	public static MonsterDamage Instance { get { return instance; }}

	public override void Enter (EntityFSM m) {

        if (m.funcStateEnter != null)
            m.funcStateEnter(this);

        m.ownerAnimaion.Stop();

        Vector3 pos = m.OwnerEntity.entityGO.transform.position;
        pos.y += 1;

        Color col = UICommon.Color(250, 192, 0, 255);

        if (NGBattle.Inst.userData[NGBattle.PLAYER].Critical != 0)
        {
            Damage.Add(pos + new Vector3(0, 0.5f, 0), ":", col);
        }
        // Unlike MonsterBlock, the number is shown even when nDAMAGE is zero.
        Damage.Add(pos, m.nDAMAGE.ToString(), col);

        if (m.HP <= 0 || m.nFighting <= 0)
        {
            m.ChangeState(MonsterDeath.Instance);
        }
        else
        {
            m.SetAnimation(m.GetEntityPrefix() + m.GetName() + "_Damage", false);
        }
        // The last argument repeats the same critical test that decides the marker above.
        UIManager.Inst.ngChatting.BattleMessage(true, m, false, NGBattle.Inst.userData[NGBattle.PLAYER].Critical != 0);
    }
    public override void Execute (EntityFSM m) {
        if (!m.GetAnimaion().isPlaying)
		{
            if (m.HP <= 0 || m.nFighting <= 0) {
                m.ChangeState(MonsterDeath.Instance);
            } else {
                m.ChangeState(MonsterIdle.Instance);
            }
            return;
		}
	}
	public override void Exit (EntityFSM m) {
        if (m.funcStateEnd != null)
            m.funcStateEnd(this);
    }
}
