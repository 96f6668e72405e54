/*
 * Player item-use state. With an AssetBundleManager it loads the item's effect model
 * asynchronously and attaches it to the player; without one it instantiates a fixed effect from
 * Resources. It plays Gact_Att_Item, follows with Gact_Att_Ready when that stops, and returns to
 * PlayerIdle after 2.8 s. Exit destroys the effect.
 */
using UnityEngine;

public sealed class PlayerItem : FSMState<EntityFSM>
{
    static readonly PlayerItem instance = new PlayerItem();
    public static PlayerItem Instance { get { return instance; } }

    static PlayerItem() { }
    private PlayerItem() { }

    /// <summary>
    /// Read by Enter, so the caller must set it before switching into this state; one shared
    /// instance serves every entity.
    /// </summary>
    public int dwItemId;

    // FX
    private GameObject itemEffectGO = null;

    private float fPlayTime = 0.0f;
    private bool endItemUseAnim = false;

    public override void Enter(EntityFSM m)
    {
        // Reset on every entry because the single shared instance keeps its fields between uses.
        fPlayTime = 0.0f;
        endItemUseAnim = false;

        // Load Resource
        if (AssetBundleManager.Instance)
        {
            string strModelName = TableHelper.GetItemModelName(dwItemId);

            // An empty model name loads no effect; the animation still plays.
            if (strModelName != string.Empty)
            {
                AssetBundleManager.ObjectLoader.LoadObject(strModelName, funcFXLoadComplete, m);
            }
        }
        else
        {
            itemEffectGO = Object.Instantiate(Resources.Load("Data/FX/Common/FX_Item_HP")) as GameObject;
        }

        m.SetAnimation("Gact_Att_Item", true);
    }

    private void funcFXLoadComplete(object res, object param)
    {
        var ent = param as EntityFSM;

        if (res != null && ent != null)
        {
            // The load can finish after the state has been left; then no effect is created, so
            // none outlives Exit.
            if (ent.IsState(PlayerItem.Instance))
            {
                itemEffectGO = Object.Instantiate((Object)res) as GameObject;
                itemEffectGO.transform.parent = ent.OwnerEntity.entityGO.transform;
                itemEffectGO.transform.localPosition = new Vector3(0.1999998f, 0.4f, 0.09999947f);
            }
        }
    }

    public override void Execute(EntityFSM m)
    {
        if (!m.GetAnimaion().isPlaying)
        {
            if (endItemUseAnim == false)
            {
                m.SetAnimation("Gact_Att_Ready", true);
                endItemUseAnim = true;
            }

        }

        // The time is checked before it is advanced, so the switch happens on the first frame
        // whose accumulated time is already at least 2.8 s.
        if (fPlayTime >= 2.8f)
            m.ChangeState(PlayerIdle.Instance);


        fPlayTime += Time.deltaTime;
    }

    public override void Exit(EntityFSM m)
    {
        Object.Destroy(itemEffectGO);
    }
}
