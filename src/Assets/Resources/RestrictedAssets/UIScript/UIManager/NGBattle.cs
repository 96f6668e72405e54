/*
 * Battle panel for commands and gauges: button clicks become battle packets, and Update locks the
 * buttons until the action that was sent has played out. Each frame, ReadAll copies HP/MP/fighting
 * power from each fighter's EntityFSM, or from GameBattle.GetInfo when there is no fighter. It
 * then moves the view values a step toward those targets. GameBattle writes Critical and reads
 * dwUseItemID through the static Inst, so the panel must be awake before battle packets arrive for
 * those values to be shared.
 */
using UnityEngine;

// 턴 전투 패널: 딸의 공격/마법/자동/아이템(가방의 물약, 폭탄) 명령을 서버로 보내고, 양쪽의 HP/MP/전투력을 (NGStatus 가 그리는) 표시 값으로 따라간다.
// 값은 두 전투자의 EntityFSM 에서 읽고, 세울 전투자가 없는 전투(축제)는 GameBattle 의 양쪽 HP/MP 에서 읽는다. 치명타(Critical)는 전투 동작을 받는 쪽이 적는다.
public class NGBattle : MonoBehaviour
{
	public const int PLAYER = 0;
	public const int MONSTER = 1;

	public class UserData
	{
		public int HP;
		public int MP;
		public int Fighting;
		public int maxHP;
		public int maxMP;
		public byte Critical;

		/// <summary>
		/// The view values are what the gauges show; Follow moves them toward HP/MP/Fighting a step
		/// per frame.
		/// </summary>
		public int viewHP;
		public int viewMP;
		public int viewFighting;
	}

	public static NGBattle Inst;

	public UIButton btnAttack;
	public UIButton btnMagic;
	public UIButton btnAuto;
	public UIButton btnPotion;
	public UIButton btnBomb;

	// 마지막으로 쓴 아이템: 그 응답(ParserBattleItemUse)이 종류대로 연출한다
	public int dwUseItemID;

	/// <summary>
	/// Indexed by PLAYER and MONSTER.
	/// </summary>
	public UserData[] userData = new UserData[2];

	/// <summary>
	/// Sent with every command and raised by one after each send; it restarts at 0 each time the
	/// panel opens.
	/// </summary>
	byte byTurnIndex = 0;
	/// <summary>
	/// bCommandSent blocks new commands until bActionSeen shows that a fighter left idle and both
	/// fighters are idle again.
	/// </summary>
	bool bCommandSent = false;
	bool bActionSeen = false;

	void Awake()
	{
		Inst = this;
		for (int i = 0; i < userData.Length; i++)
			userData[i] = new UserData();

		EventDelegate.Set(btnAttack.onClick, OnAttack);
		EventDelegate.Set(btnMagic.onClick, OnMagic);
		EventDelegate.Set(btnAuto.onClick, OnAuto);
		EventDelegate.Set(btnPotion.onClick, OnPotion);
		EventDelegate.Set(btnBomb.onClick, OnBomb);
	}

	void OnEnable()
	{
		// A fresh UserData for each opening drops the previous battle's values; maxMP starts from
		// the current MP.
		byTurnIndex = 0;
		bCommandSent = false;
		for (int i = 0; i < userData.Length; i++)
		{
			userData[i] = new UserData();
			EntityFSM fsm = GetFSM(i);
			if (fsm == null)
				continue;
			ReadFSM(userData[i], fsm);
			userData[i].maxMP = fsm.MP;
			userData[i].viewHP = userData[i].HP;
			userData[i].viewMP = userData[i].MP;
			userData[i].viewFighting = userData[i].Fighting;
		}
	}

	EntityFSM GetFSM(int index)
	{
		if (!EntityMgr.CheckInstance())
			return null;
		Entity en = index == PLAYER ? (Entity)EntityMgr.Instance.GetEntityMySelf() : EntityMgr.Instance.TargetEntity;
		if (en == null)
			return null;
		return en.m_OwnerFSM;
	}

	static void ReadFSM(UserData data, EntityFSM fsm)
	{
		data.HP = fsm.HP;
		data.MP = fsm.MP;
		data.Fighting = fsm.nFighting;
		data.maxHP = fsm.MaxHP;
		// maxMP only grows, so it tracks the highest MP seen.
		data.maxMP = Mathf.Max(data.maxMP, fsm.MP);
	}

	// 처음 받은 값은 바로 보인다
	static void ReadInfo(UserData data, BattleInfo info)
	{
		// A maxHP of 0 means nothing has been read yet, so the view starts at the value instead of
		// animating up from 0.
		if (data.maxHP == 0)
		{
			data.viewHP = info.dwCurHP;
			data.viewMP = info.dwCurMP;
		}
		data.HP = info.dwCurHP;
		data.MP = info.dwCurMP;
		data.maxHP = Mathf.Max(data.maxHP, info.dwCurHP);
		data.maxMP = Mathf.Max(data.maxMP, info.dwCurMP);
	}

	static int Follow(int view, int target)
	{
		if (view == target)
			return target;
		// Step is one eighth of the gap, at least 1, and clamped so it never overshoots: view 100
		// and target 20 gives step 10 and 90; a gap of 5 gives step 1.
		int step = Mathf.Max(1, Mathf.Abs(target - view) / 8);
		return view < target ? Mathf.Min(view + step, target) : Mathf.Max(view - step, target);
	}

	bool IsFighterIdle(int index)
	{
		EntityFSM fsm = GetFSM(index);
		// A missing fighter, or an FSM that is not running, counts as idle, so it does not hold
		// the buttons locked.
		if (fsm == null || !fsm.IsFSM())
			return true;
		return fsm.IsState(PlayerIdle.Instance) || fsm.IsState(MonsterIdle.Instance);
	}

	// 양쪽의 값을 읽고 표시 값이 따라간다. bLast: 창이 닫힌다 (끝의 한 방을 받은 그 프레임): 마지막 값을 바로 보인다 (NGStatus 가 계속 그린다)
	void ReadAll(GameBattle battle, bool bLast)
	{
		for (int i = 0; i < userData.Length; i++)
		{
			EntityFSM fsm = GetFSM(i);
			if (fsm != null)
				ReadFSM(userData[i], fsm);
			else if (battle != null)
				ReadInfo(userData[i], battle.GetInfo(i));

			userData[i].viewHP = bLast ? userData[i].HP : Follow(userData[i].viewHP, userData[i].HP);
			userData[i].viewMP = bLast ? userData[i].MP : Follow(userData[i].viewMP, userData[i].MP);
			userData[i].viewFighting = bLast ? userData[i].Fighting : Follow(userData[i].viewFighting, userData[i].Fighting);
		}
	}

	void OnDisable()
	{
		// OnDisable passes bLast, so the gauges snap to the final values when the panel closes.
		ReadAll((GameBattle)FindObjectOfType(typeof(GameBattle)), true);
	}

	void Update()
	{
		GameBattle battle = (GameBattle)FindObjectOfType(typeof(GameBattle));
		ReadAll(battle, false);

		// 보낸 명령의 공방이 시작되었다가 양쪽이 다시 대기 자세로 돌아오고 받아 둔 차례(상대의 반격)도 끝나면 다음 턴
		bool bIdle = IsFighterIdle(PLAYER) && IsFighterIdle(MONSTER) && (battle == null || !battle.HasTurns());
		// If the reply has not started playing yet, bIdle is true but bActionSeen is false, so the
		// command stays pending instead of unlocking at once.
		if (bCommandSent)
		{
			if (!bIdle)
				bActionSeen = true;
			else if (bActionSeen)
				bCommandSent = false;
		}

		bool bEnable = !bCommandSent && bIdle;
		btnAttack.isEnabled = bEnable;
		btnMagic.isEnabled = bEnable;
		btnAuto.isEnabled = bEnable;
		// Potion and bomb buttons also need a bag item of that type with a count above 0.
		btnPotion.isEnabled = bEnable && FindItem(UIIconType.Potion) != null;
		btnBomb.isEnabled = bEnable && FindItem(UIIconType.Bomb) != null;
	}

	// 가방에서 그 종류의 첫 아이템
	static EquipItem FindItem(UIIconType type)
	{
		// Returns the first match in the inventory dictionary's enumeration order;
		// EntityMgr.Instance must exist.
		foreach (EquipItem item in EntityMgr.Instance.playerInventory.InvenList.Values)
		{
			if (item.sItemCount > 0 && TableHelper.GetItemType(item.dwItemID) == (byte)type)
				return item;
		}
		return null;
	}

	void SendCommand(byte attackType, EquipItem item = null)
	{
		// Ignored while a command is pending, or for an item use when no item was found.
		if (bCommandSent || attackType == BattleSubID.ItemUse && item == null)
			return;

		Managers.Audio.PushButtonSnd();
		// Both criticals are cleared; GameBattle.PlayTurn writes the attacker's new value when the
		// turn plays.
		userData[PLAYER].Critical = 0;
		userData[MONSTER].Critical = 0;
		bCommandSent = true;
		bActionSeen = false;

		if (item != null)
		{
			// Remembered so that GameBattle.ParserBattleItemUse can tag the reply with the item to
			// animate.
			dwUseItemID = item.dwItemID;
			Managers.Packet.sendBattleItemUse(byTurnIndex, EntityMgr.Instance.BattleType, item.sSlot, item.dwItemID);
		}
		else if (attackType == BattleSubID.AutoAct)
			Managers.Packet.sendBattleAutoAct(byTurnIndex, EntityMgr.Instance.BattleType);
		else
			Managers.Packet.sendBattleAction(attackType, byTurnIndex, EntityMgr.Instance.BattleType);
		// Raised for every command type; being a byte, it wraps from 255 to 0.
		byTurnIndex++;
	}

	void OnAttack()
	{
		SendCommand(BattleSubID.UserAttack);
	}

	void OnMagic()
	{
		SendCommand(BattleSubID.UserMagicAttack);
	}

	void OnAuto()
	{
		SendCommand(BattleSubID.AutoAct);
	}

	void OnPotion()
	{
		SendCommand(BattleSubID.ItemUse, FindItem(UIIconType.Potion));
	}

	void OnBomb()
	{
		SendCommand(BattleSubID.ItemUse, FindItem(UIIconType.Bomb));
	}
}
