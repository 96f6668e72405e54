/*
 * Player bomb-item state, timed by fPlayTime. On entry it loads a throw effect and a hand effect
 * and plays Gact_Att_Item, then Gact_Att_Ready when that stops. After 0.43 s the hand effect is
 * removed, and in GameFieldBattle the throw effect slides backward until 1.43 s. At that point the
 * target is switched to MonsterDamage, and after 3.2 s the player returns to PlayerIdle. Exit
 * destroys both effects.
 */
using UnityEngine;

public sealed class PlayerUseBomb : FSMState<EntityFSM>
{
    static readonly PlayerUseBomb instance = new PlayerUseBomb();
    public static PlayerUseBomb Instance { get { return instance; } }

    static PlayerUseBomb() { }
    private PlayerUseBomb() { }

    /// <summary>
    /// Read by Enter, so it must be set before switching in; shared by every entity using this
    /// state.
    /// </summary>
    public int dwItemId;

    // FX
    private GameObject itemEffectGO = null;
    private GameObject bombHandEffectGO = null;
    

    private float fPlayTime = 0.0f;
    private bool endItemUseAnim = false;
    private bool throwBomb = false;
    private bool targetDamage = false;

    public override void Enter(EntityFSM m)
    {
        // Reset per entry because the single shared instance keeps its flags between uses.
        fPlayTime = 0.0f;
        endItemUseAnim = false;
        targetDamage = false;
        throwBomb = false;

        // Load Resource
        if (AssetBundleManager.Instance)
        {
            string strModelName = TableHelper.GetItemModelName(dwItemId);

            if (strModelName != string.Empty)
            {
                // Both loads finish independently; each callback checks that the entity is still
                // in this state before creating anything.
                AssetBundleManager.ObjectLoader.LoadObject(strModelName, funcFXLoadComplete, m);
                AssetBundleManager.ObjectLoader.LoadObject("FX_Item_BombHand", funcFXBombHandLoadComplete, m);
            }
        }
        else
        {
            itemEffectGO = Object.Instantiate(Resources.Load("Data/FX/Common/FX_Item_ThrowBomb")) as GameObject;
            bombHandEffectGO = Object.Instantiate(Resources.Load("Data/FX/Common/FX_Item_BombHand")) as GameObject;
        }

        m.SetAnimation("Gact_Att_Item", true);
    }

    private void funcFXLoadComplete(object res, object param)
    {
        var ent = param as EntityFSM;

        if (res != null && ent != null)
        {
            if (ent.IsState(PlayerUseBomb.Instance))
            {
                itemEffectGO = Object.Instantiate((Object)res) as GameObject;
                // In battle the effect is placed unparented at the owner's position so Execute can
                // move it through the world; elsewhere it is parented to the owner and stays with
                // it.
                if (Managers.Procedure.CurrentStateType == typeof(GameFieldBattle))
                    itemEffectGO.transform.position = ent.OwnerEntity.entityGO.transform.position;
                else
                {
                    itemEffectGO.transform.parent = ent.OwnerEntity.entityGO.transform;
                    itemEffectGO.transform.localPosition = new Vector3(0, 0, 0);
                }
            }
        }
    }

    private void funcFXBombHandLoadComplete(object res, object param)
    {
        var ent = param as EntityFSM;

        if (res != null && ent != null)
        {
            if (ent.IsState(PlayerUseBomb.Instance))
            {
                bombHandEffectGO = Object.Instantiate((Object)res) as GameObject;
                if (bombHandEffectGO != null)
                {
                    // Attached to the bone found by the name W_L_Hand, offset 0.1 along that
                    // bone's local z axis.
                    Transform bone = TR_SysCoreManagedFX.FindTransform(ent.OwnerEntity.entityGO, "W_L_Hand");

                    bombHandEffectGO.transform.parent = bone;
                    bombHandEffectGO.transform.localPosition = new Vector3(0, 0, 0.1f);
                }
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

        // The throwBomb flag makes this fire once: the first frame past 0.43 s removes the hand
        // effect.
        if (fPlayTime > 0.43f && throwBomb == false)
        {
            Object.Destroy(bombHandEffectGO);
            throwBomb = true;
        }

        if (fPlayTime > 1.43f && targetDamage == false)
        {
            // Switches the target straight into MonsterDamage, bypassing ReActionDamageOrDodge, so
            // byHit is not consulted; TargetFSM must be set.
            m.TargetFSM.ChangeState(MonsterDamage.Instance);
            targetDamage = true;
        }


        if (fPlayTime > 3.2f)
            m.ChangeState(PlayerIdle.Instance);

        // Between 0.43 s and 1.43 s in battle, the effect moves opposite the owner's forward at
        // 3.6 units per second, about 3.6 units in total.
        if (itemEffectGO && throwBomb == true && targetDamage == false)
        {
            if (Managers.Procedure.CurrentStateType == typeof(GameFieldBattle))
            {
                if (m.OwnerEntity.entityGO != null)
                {
                    itemEffectGO.transform.position -= m.OwnerEntity.entityGO.transform.forward * Time.deltaTime * 3.6f;
                }
            }
        }

        // Advanced after all checks, so each threshold is compared against the time accumulated
        // before this frame.
        fPlayTime += Time.deltaTime;
    }

    public override void Exit(EntityFSM m)
    {
        Object.Destroy(bombHandEffectGO);
        Object.Destroy(itemEffectGO);
    }
}
