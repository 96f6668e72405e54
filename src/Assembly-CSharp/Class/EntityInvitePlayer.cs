/*
 * Builds an invited player's entity from an InviteDaughterFeature packet. It copies the cap,
 * glasses, invite number, five repeat animations and account into the entity, marks loading as
 * started and runs the base invite build. It then attaches click and selection effects. Tick and
 * MoveTick only forward to the base class.
 */
using UnityEngine;

public class EntityInvitePlayer : EntityMyself
{
	public InvitePlayer invitePlayer;

	public int cap = 0;

	public int glasses = 0;

    public bool InviteCharBuild(InviteDaughterFeature pck)
    {
		cap = pck.cap;
		glasses = pck.glasses;
		m_nInviteNum = pck.byInviteNum;
		AddAniRepeat(pck.byAniRepeat1);
		AddAniRepeat(pck.byAniRepeat2);
		AddAniRepeat(pck.byAniRepeat3);
		AddAniRepeat(pck.byAniRepeat4);
		AddAniRepeat(pck.byAniRepeat5);
		m_strAccount = pck.strAccount;
		mLoadState = PlayerLoadState.StartLoad;
		// The fields above are already assigned when the base build runs.
		bool result = base.InviteCharBuild(pck);

		// This is assigned after the base build returns, so any speed the base build wrote is
		// replaced with 5.
		m_fSpeed = 5.0f;
		if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
        {

        }
		else if (Managers.Procedure.CurrentStateType == typeof(GameHouse))
        {
			// In the house state the player gets the house camera and a MouseRClickFx, reusing one
			// already on the object, with its click and move effects raised 0.15 and 0.3.
			commonCamera = GameHouse.Inst.GetCamera();
            mouseFx = entityGO.GetComponent<MouseRClickFx>();
			if( mouseFx == null )
			{
                mouseFx = entityGO.AddComponent<MouseRClickFx>();
			}
			mouseFx.ClickFxoffset = new Vector3(0.0f, 0.15f, 0.0f);
			mouseFx.MoveFxoffset = new Vector3(0.0f, 0.3f, 0.0f);
        }

        if (selectUserFx == null)
        {
            selectUserFx = entityGO.AddComponent<SelectUserFx>();
        }

        selectUserFx.LoadSelectFx(false, false);
		return true;
    }

    public override void Tick()
    {
        base.Tick();
    }

    public override void MoveTick()
    {
        base.MoveTick();
    }
}
