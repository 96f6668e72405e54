/*
 * Two-stage player attack. During the GameFieldBattle procedure, it plays Gact_Att_Attack02 in
 * place and goes to PlayerIdle when the clip stops. Elsewhere it runs toward TargetPos at speed
 * 14, and on arrival PlayerAttk2_2 plays Attack02 and then switches to PlayerBack.
 */
using UnityEngine;

public sealed class PlayerAttk2 : FSMState<EntityFSM>
{
    static readonly PlayerAttk2 instance = new PlayerAttk2();
    public static PlayerAttk2 Instance { get { return instance; } }

    static PlayerAttk2() { }
    private PlayerAttk2() { }

    private bool bJumpAction;
    private bool bJumpBack;

    public override void Enter(EntityFSM m)
    {
        if (Managers.Procedure.CurrentStateType == typeof(GameFieldBattle))
        {
            m.SetAnimation("Gact_Att_Attack02", true);
        }
        else
        {
            m.SetAnimation("Gact_Att_Run", false);
            // TargetPos is taken once on entry, so a target that moves afterwards does not change
            // the destination.
            m.MoveToPos(m.TargetPos, 14.0f, false);
        }
        
    }

    public override void Execute(EntityFSM m)
    {
        if (Managers.Procedure.CurrentStateType == typeof(GameFieldBattle))
        {
            if (!m.GetAnimaion().isPlaying)
            {
                m.IsMoving = false;
                m.ChangeState(PlayerIdle.Instance);
            }
        }
        else
        {
            // The no-offset IsArrived becomes true when Tick finishes the timed move.
            if (m.IsArrived())
            {
                m.IsMoving = false;
                m.ChangeState(PlayerAttk2_2.Instance);
            }
        }
    }

    public override void Exit(EntityFSM m)
    {
    }
}


/// <summary>
/// Second stage, entered only after the run ends: strike in place, then retreat through PlayerBack.
/// </summary>
public sealed class PlayerAttk2_2 : FSMState<EntityFSM>
{
    static readonly PlayerAttk2_2 instance = new PlayerAttk2_2();
    public static PlayerAttk2_2 Instance { get { return instance; } }

    static PlayerAttk2_2() { }
    private PlayerAttk2_2() { }

    public override void Enter(EntityFSM m)
    {
        m.SetAnimation("Gact_Att_Attack02", true);
    }

    public override void Execute(EntityFSM m)
    {
        if (!m.GetAnimaion().isPlaying)
            m.ChangeState(PlayerBack.Instance);
    }

    public override void Exit(EntityFSM m)
    {
    }
}
