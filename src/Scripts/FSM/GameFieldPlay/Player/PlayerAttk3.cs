/*
 * Same clip choice as PlayerAttk1, by whether a weapon is equipped, but it returns to PlayerIdle
 * instead of PlayerBack when the clip stops.
 */
using UnityEngine;

public sealed class PlayerAttk3 : FSMState<EntityFSM>
{
    static readonly PlayerAttk3 instance = new PlayerAttk3();
    public static PlayerAttk3 Instance { get { return instance; } }

    static PlayerAttk3() { }
    private PlayerAttk3() { }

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
            m.ChangeState(PlayerIdle.Instance);
    }

    public override void Exit(EntityFSM m)
    {
    }
}
