/*
 * Fires funcStateEnter and plays a monster's Magic01 clip, then returns the monster to MonsterIdle
 * once the clip stops.
 */
using UnityEngine;

public sealed class MonsterMagic1 : FSMState<EntityFSM> {
    private static readonly MonsterMagic1 instance = new MonsterMagic1();
    private MonsterMagic1 () { }

    public static MonsterMagic1 Instance { get { return instance; }}

    public override void Enter (EntityFSM m) {
        if (m.funcStateEnter != null)
            m.funcStateEnter(this);

        m.SetAnimation(m.GetEntityPrefix() + m.GetName () + "_Magic01", m.IsBlend);
    }
    public override void Execute (EntityFSM m) {
        if (!m.GetAnimaion().isPlaying) {
            m.ChangeState(MonsterIdle.Instance);
			// In the field battle the turn is not passed on here; elsewhere funcNextTurn is called
			// right after switching to idle.
			if(Managers.Procedure.CurrentStateType == typeof(GameFieldBattle)) 
				return;

            if (m.funcNextTurn != null) m.funcNextTurn();
            return;
        }
    }
    public override void Exit (EntityFSM m) {
    }
}
