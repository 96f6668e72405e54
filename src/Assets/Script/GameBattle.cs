/*
 * Queues server battle results and plays them one by one. The parser methods only enqueue
 * BattleTurn entries. Update dequeues a turn only when both fighters are idle or one has fallen,
 * then starts the attacker's FSM state. The HP/MP that come with a turn are held in pendingInfo
 * until the target's hit callback, the next turn, or a potion flushes them into battleInfo. From
 * there they go to the FSMs and child data that NGBattle reads. SetupFighters must succeed, links
 * the two FSMs and opens the panel, before any turn animates; until then turns apply their values
 * without animation.
 */
using UnityEngine;
using System.Collections.Generic;

// 턴 전투 (필드 전투 상태, 축제의 전투 과목): 딸과 상대의 상태 기계(EntityFSM)를 서버의 전투 패킷대로 움직인다.
// 공격 결과는 차례로 연출한다: 양쪽이 대기 자세일 때 다음 공격을 시작하고, 피해는 맞는 순간(funcStateEnter) 반영한다.
public class GameBattle : MonoBehaviour
{
	public const int PLAYER = 0;
	public const int MONSTER = 1;

	/// <summary>
	/// One queued event: an attack, an item use (with dwItemID), or the end of battle (bEnd with
	/// byResult).
	/// </summary>
	protected class BattleTurn
	{
		public byte byAttackType;
		public revPck_BattleAction action;
		public bool bEnd;
		public byte byResult;
		public int dwItemID;
	}

	/// <summary>
	/// battleInfo holds the HP/MP already applied; pendingInfo holds the values after the current
	/// attack, waiting for the hit.
	/// </summary>
	protected BattleInfo[] battleInfo = new BattleInfo[2];
	protected bool bBattle = false;
	protected bool bReady = false;
	/// <summary>
	/// Set when a fall animation ends, so the queued end turn can play even though the fighters are
	/// not idle.
	/// </summary>
	protected bool bFighterDown = false;
	protected Queue<BattleTurn> turns = new Queue<BattleTurn>();
	BattleInfo[] pendingInfo;

	protected virtual void Awake()
	{
		ResetBattle();
	}

	protected virtual void Update()
	{
		// 상태 컴포넌트일 때만 엔티티를 돌린다 (축제에서는 GameFestival 이 돌린다).
		if (Managers.Procedure.CurrentComponent == this)
		{
			// Iterates a copy, so entities can be added or removed during the loop without
			// breaking enumeration.
			foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
				en.Update();
		}

		// Retried each frame until both fighters exist.
		if (bBattle && !bReady)
			bReady = SetupFighters();

		// Several turns can play in one frame; a turn that starts an animation takes a fighter out
		// of idle, which stops the loop.
		while (turns.Count > 0 && CanPlayNext())
			PlayTurn(turns.Dequeue());
	}

	// 받아 두고 아직 연출하지 않은 차례가 있다 (전투 창은 그동안 명령을 받지 않는다)
	public bool HasTurns()
	{
		return turns.Count > 0;
	}

	// 한쪽의 HP/MP (전투 창이 읽는다)
	public BattleInfo GetInfo(int index)
	{
		return battleInfo[index];
	}

	protected virtual void FixedUpdate()
	{
		if (Managers.Procedure.CurrentComponent != this)
			return;
		foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
			en.FixedUpdate();
	}

	public void ResetBattle()
	{
		for (int i = 0; i < battleInfo.Length; ++i)
			battleInfo[i] = new BattleInfo();
		bBattle = false;
		bReady = false;
		bFighterDown = false;
		turns.Clear();
		pendingInfo = null;
	}

	protected EntityFSM GetFSM(int index)
	{
		Entity en = index == PLAYER ? (Entity)EntityMgr.Instance.GetEntityMySelf() : EntityMgr.Instance.TargetEntity;
		return en != null ? en.m_OwnerFSM : null;
	}

	bool HasFighters()
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		Entity target = EntityMgr.Instance.TargetEntity;
		return myself != null && myself.entityGO != null && target != null && target.m_OwnerFSM != null;
	}

	// 딸에게 상태 기계를 붙이고 두 전투자를 서로의 상대로 잇는다. 그 뒤 전투 창을 연다.
	bool SetupFighters()
	{
		if (!HasFighters())
			return false;

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		bool bWeapon = EntityMgr.Instance.playerInventory.IsWeaponeEquip();
		// The attack and win clips depend on whether a weapon is equipped.
		foreach (string ani in new string[] { "Gact_Att_Run", bWeapon ? "Gact_Att_Attack01" : "Gact_Att_Attack03", "Gact_Att_Back",
			"Gact_Att_Damage", "Gact_Att_Block", "Gact_Att_Magic01", "Gact_Att_Item", "Gact_Att_Groggy", bWeapon ? "Gact_Att_Win" : "Gact_Att_Win_NoWeapon" })
			myself.LoadAnimation(ani, null);

		if (myself.m_OwnerFSM == null)
			myself.m_OwnerFSM = myself.entityGO.AddComponent<EntityFSM>();
		myself.m_OwnerFSM.InitFSM(myself);

		EntityFSM player = myself.m_OwnerFSM;
		EntityFSM monster = EntityMgr.Instance.TargetEntity.m_OwnerFSM;
		player.TargetFSM = monster;
		monster.TargetFSM = player;
		foreach (EntityFSM fsm in new EntityFSM[] { player, monster })
		{
			fsm.funcStateEnter = OnFighterHit;
			fsm.funcNextTurn = OnNextTurn;
			fsm.funcBattleEndCheck = OnBattleEndCheck;
		}

		// Max HP is at least the current HP, so the gauge never shows more than full.
		player.MaxHP = Mathf.Max(battleInfo[PLAYER].dwCurHP, Managers.FamilyData.child.dwMaxHP);
		GameTableStruct.NPCMOB_TABLE mob;
		monster.MaxHP = battleInfo[MONSTER].dwCurHP;
		if (Managers.table.m_tbl_NpcMob.TryGetValue(EntityMgr.Instance.TargetEntity.m_dwNpcTblID, out mob))
			monster.MaxHP = Mathf.Max(monster.MaxHP, mob.wMaxHP);
		ApplyInfo(battleInfo);

		if (UIManager.Inst.ngBattle != null)
			UIManager.Inst.ngBattle.gameObject.SetActive(true);
		return true;
	}

	static bool IsIdle(EntityFSM fsm)
	{
		return fsm.IsState(PlayerIdle.Instance) || fsm.IsState(MonsterIdle.Instance);
	}

	bool CanPlayNext()
	{
		// Without fighters there is nothing to wait for, so queued turns play at once.
		if (!HasFighters())
			return true;
		return bReady && (bFighterDown || IsIdle(GetFSM(PLAYER)) && IsIdle(GetFSM(MONSTER)));
	}

	void PlayTurn(BattleTurn turn)
	{
		// Values still pending from the previous turn are applied first, in case its hit callback
		// never fired.
		FlushInfo();
		if (turn.bEnd)
		{
			Finish(turn.byResult);
			return;
		}

		// The turn type decides the attacker: player attacks and items come from PLAYER,
		// everything else from MONSTER.
		int attacker = (turn.byAttackType == BattleSubID.UserAttack || turn.byAttackType == BattleSubID.UserMagicAttack || turn.byAttackType == BattleSubID.ItemUse) ? PLAYER : MONSTER;
		pendingInfo = turn.action.battleArr;
		if (NGBattle.Inst != null)
			NGBattle.Inst.userData[attacker].Critical = turn.action.byCritical;

		EntityFSM fsm = GetFSM(attacker);
		// With no FSM, or setup not done, the values are applied at once and nothing is animated.
		if (fsm == null || !bReady)
		{
			FlushInfo();
			return;
		}

		// Damage and hit are set on the target before the attacker's state changes, so the hit
		// reaction can read them.
		fsm.TargetFSM.nDAMAGE = turn.action.nDamage;
		fsm.TargetFSM.byHit = turn.action.byHit;
		switch (turn.byAttackType)
		{
			case BattleSubID.UserAttack:		fsm.ChangeState(PlayerDash.Instance); break;
			case BattleSubID.UserMagicAttack:	fsm.ChangeState(PlayerMagic1.Instance); break;
			case BattleSubID.NpcAttack:			fsm.AttkType = 1; fsm.ChangeState(MonsterDash.Instance); break;
			case BattleSubID.NpcMagicAttack:	fsm.ChangeState(MonsterMagic1.Instance); break;
			case BattleSubID.ItemUse:			UseItem(fsm, turn); break;
		}
	}

	// 아이템은 종류대로: 폭탄은 던져서 상대가 맞는 순간에 (HP 가 준 만큼의 피해), 물약은 바로 HP/MP 를 반영한다.
	void UseItem(EntityFSM fsm, BattleTurn turn)
	{
		if (TableHelper.GetItemType(turn.dwItemID) == (byte)UIIconType.Bomb)
		{
			// Bomb damage is the monster HP drop, e.g. 120 − 85 = 35; pendingInfo stays unflushed
			// until the bomb hits.
			fsm.TargetFSM.nDAMAGE = battleInfo[MONSTER].dwCurHP - pendingInfo[MONSTER].dwCurHP;
			PlayerUseBomb.Instance.dwItemId = turn.dwItemID;
			fsm.ChangeState(PlayerUseBomb.Instance);
			return;
		}
		// A potion applies its HP/MP at once, before its animation.
		FlushInfo();
		PlayerItem.Instance.dwItemId = turn.dwItemID;
		fsm.ChangeState(PlayerItem.Instance);
	}

	// 맞는 순간(피해, 막기 상태에 들어갈 때): 공격 뒤의 HP/MP 를 반영한다.
	void OnFighterHit(FSMState<EntityFSM> sender)
	{
		FlushInfo();
	}

	void OnNextTurn()
	{
		FlushInfo();
	}

	// 쓰러지는 연출이 끝났다: 기다리던 전투 종료를 진행한다.
	bool OnBattleEndCheck()
	{
		bFighterDown = true;
		// The return value tells the FSM whether a turn, such as the end, is already waiting.
		return turns.Count > 0;
	}

	void FlushInfo()
	{
		if (pendingInfo == null)
			return;
		SetBattleInfo(pendingInfo);
		pendingInfo = null;
	}

	// 양쪽 HP/MP: 전투자의 상태 기계(전투 창이 읽는다)와 딸 데이터에
	protected void SetBattleInfo(BattleInfo[] arr)
	{
		// Null entries keep their old values, and a short array updates only the leading sides;
		// ParserBattleRestore uses this to change only the player.
		for (int i = 0; i < battleInfo.Length && arr != null && i < arr.Length; ++i)
		{
			if (arr[i] != null)
				battleInfo[i] = arr[i];
		}
		ApplyInfo(battleInfo);
	}

	void ApplyInfo(BattleInfo[] arr)
	{
		// The player's HP/MP are also copied into the daughter's family data.
		Managers.FamilyData.child.dwHP = arr[PLAYER].dwCurHP;
		Managers.FamilyData.child.dwMP = arr[PLAYER].dwCurMP;
		for (int i = 0; i < arr.Length; ++i)
		{
			EntityFSM fsm = GetFSM(i);
			if (fsm == null)
				continue;
			fsm.HP = arr[i].dwCurHP;
			fsm.MP = arr[i].dwCurMP;
		}
	}

	public virtual void ParserBattleStart(revPck_BattleStart pck)
	{
		bBattle = true;
		// 세울 전투자가 없는 전투(축제)는 바로 전투 창을 연다.
		if (!HasFighters() && UIManager.Inst.ngBattle != null)
			UIManager.Inst.ngBattle.gameObject.SetActive(true);
	}

	public virtual void ParserBattleNewState(revPck_BattleNewState pck)
	{
		EntityMgr.Instance.BattleType = pck.byBattleType;
		// State 1 means the battle is running; any other value stops setup in Update.
		bBattle = pck.byBattleState == 1;
		SetBattleInfo(pck.battleArr);
	}

	public virtual void ParserBattleAction(revPck_BattleAction pck, byte attackType)
	{
		BattleTurn turn = new BattleTurn();
		turn.byAttackType = attackType;
		turn.action = pck;
		turns.Enqueue(turn);
	}

	// 보낸 아이템(전투 창이 적어 둔)의 사용: 공격처럼 차례가 오면 연출한다.
	public virtual void ParserBattleItemUse(revPck_BattleItemUse pck)
	{
		BattleTurn turn = new BattleTurn();
		turn.byAttackType = BattleSubID.ItemUse;
		turn.action = new revPck_BattleAction();
		turn.action.battleArr = pck.battleArr;
		// The item comes from what NGBattle last sent, or 0 if the panel is gone.
		turn.dwItemID = NGBattle.Inst != null ? NGBattle.Inst.dwUseItemID : 0;
		turns.Enqueue(turn);
	}

	public virtual void ParserBattleRestore(int dwHP, int dwMP)
	{
		BattleInfo info = new BattleInfo();
		// Keeps the player's dwSid and replaces only the HP/MP.
		info.dwSid = battleInfo[PLAYER].dwSid;
		info.dwCurHP = dwHP;
		info.dwCurMP = dwMP;
		SetBattleInfo(new BattleInfo[] { info });
	}

	// 1: 승리. 앞의 공격 연출이 끝난 뒤에 끝낸다.
	public virtual void ParserBattleEnd(byte byResult)
	{
		BattleTurn turn = new BattleTurn();
		turn.bEnd = true;
		turn.byResult = byResult;
		turns.Enqueue(turn);
	}

	protected virtual void Finish(byte byResult)
	{
		// Clears the battle flags and closes the panel; the panel's OnDisable then snaps its
		// gauges to the final values.
		bBattle = false;
		bReady = false;
		bFighterDown = false;

		EntityFSM fsm = GetFSM(PLAYER);
		if (fsm != null && byResult == 1)
			fsm.ChangeState(PlayerWin.Instance);
		if (UIManager.Inst.ngBattle != null)
			UIManager.Inst.ngBattle.gameObject.SetActive(false);
	}
}
