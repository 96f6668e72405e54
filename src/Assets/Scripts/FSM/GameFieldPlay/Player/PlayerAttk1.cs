/*
 * Player attack state: it plays Gact_Att_Attack01 if the inventory reports a weapon equipped,
 * otherwise Gact_Att_Attack03, and switches to PlayerBack once the Animation component stops
 * playing.
 */
using UnityEngine;

public sealed class PlayerAttk1 : FSMState<EntityFSM>
{
    static readonly PlayerAttk1 instance = new PlayerAttk1();
    public static PlayerAttk1 Instance { get { return instance; } }

    static PlayerAttk1() { }
    private PlayerAttk1() { }

    public override void Enter(EntityFSM m)
    {
        if (EntityMgr.Instance.playerInventory.IsWeaponeEquip())
            m.SetAnimation("Gact_Att_Attack01", true);
        else
            m.SetAnimation("Gact_Att_Attack03", true);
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
