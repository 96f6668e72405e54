/*
 * Player defeat state: it plays Gact_Att_Groggy and, once playback passes 0.2 s before the clip's
 * end, calls funcBattleEndCheck a single time per entry, guarded by bTurnPP.
 */
using UnityEngine;

public sealed class PlayerLose : FSMState<EntityFSM>
{
    static readonly PlayerLose instance = new PlayerLose();
    public static PlayerLose Instance { get { return instance; } }

    static PlayerLose() { }
    private PlayerLose() { }

    private bool bTurnPP = false;

    public override void Enter(EntityFSM m)
    {
        m.SetAnimation("Gact_Att_Groggy", true);
        bTurnPP = false;
    }

    public override void Execute(EntityFSM m)
    {
        if (m.IsAnimationOverTime("Gact_Att_Groggy", m.AnimationLength("Gact_Att_Groggy") - 0.2f))
        {
            if (!bTurnPP)
            {
                bTurnPP = true;
                // funcBattleEndCheck must be assigned before this state is entered.
                m.funcBattleEndCheck();
            }
        }
    }

    public override void Exit(EntityFSM m)
    {
    }
}
