/*
 * Drives one game entity as a MonoBehaviour. It holds the owning Entity, a FiniteStateMachine
 * whose states receive this object, simple battle stats and a timed move toward a destination.
 * Unity's Update does nothing until InitFSM or InitFsmNoStateChange creates the machine. After
 * that, each frame first advances any move in Tick and then runs the current state's Execute.
 * States start moves with MoveToPos and poll IsArrived, play clips through SetAnimation, and
 * switch through ChangeState. Setting OwnerEntity caches the Animation component, adjusts
 * non-player wrap modes and records the start position, so it must happen before the animation or
 * position helpers are used.
 */
using UnityEngine;



public class EntityFSM : MonoBehaviour
{
	// Entity 정보
	protected FiniteStateMachine<EntityFSM> FSM;
	/// <summary>
	/// Entity this one acts on: TargetPos is built from it, and item states switch its state
	/// directly.
	/// </summary>
	protected EntityFSM targetFSM;
	protected Entity ownerEntity;
	/// <summary>
	/// Filled by the OwnerEntity setter, or lazily by GetAnimaion if still null.
	/// </summary>
	public Animation ownerAnimaion;


	// Entity 행동
	protected Vector3 vDestPos;
	/// <summary>
	/// Recorded when the owner is assigned, or later through ResetInitPosition or SetInitPosition,
	/// and exposed read-only as InitPos.
	/// </summary>
	protected Vector3 vInitPos;
	protected float fSpeed;
	protected bool isMoving;
	/// <summary>
	/// MoveToPos sets _totalTime to distance divided by speed; Tick adds deltaTime to _time and
	/// ends the move once _time reaches _totalTime.
	/// </summary>
	protected float _totalTime;
	protected float _time;

	// Callback
	public EntityStateFunc funcStateEnter;
	public EntityStateFunc funcStateEnd;
	public BattleNextTurnFunc funcNextTurn;
	public BattleEndCheckFunc funcBattleEndCheck;



	public bool TalkHp50;
	public bool TalkHp30;
	/// <summary>
	/// Read by ReActionDamageOrDodge: zero selects the block state, any other value the damage
	/// state.
	/// </summary>
	public byte byHit;
	public float fWaitDelta;
	public float fWaitTime;
	public int MaxHP = 1000;
	public int HP = 1000;
	public int MP = 1000;
	public int nDAMAGE = 10;
	public int nFighting = 10;
	public int AttkType = 1;
	public float fBattleDistance = 2.1f;

	protected bool isBlend;

	public bool isBackMove;
	public bool bBattleMeet;


	public EntityFSM()
	{

	}

	public string GetName()
	{
		return ownerEntity.m_strModelName;
	}

	public string GetEntityName()
	{
		return ownerEntity.m_strName;
	}

	/// <summary>
	/// Clip-name prefix by entity type; other types get null, which C# string concatenation treats
	/// as empty.
	/// </summary>
	public string GetEntityPrefix()
	{
		if (ownerEntity is EntityPlayer)

			return "Gact_";
		if (ownerEntity is EntityNpc)

			return "Nact_";
		if (ownerEntity is EntityMonster)

			return "Mact_";

		return null;
	}

	public EntityFSM GetTargetFSM()
	{
		return targetFSM;
	}

	public bool IsBlend
	{
		get { return isBlend; }
	}

	/// <summary>
	/// Anything that is not an EntityPlayer counts as a monster, including NPCs and an unset owner.
	/// </summary>
	public bool IsMonster
	{
		get
		{
			if (ownerEntity is EntityPlayer)
				return false;
			return true;
		}
	}

	public bool IsMoving
	{
		get { return isMoving; }
		set { isMoving = value; }
	}


	/// <summary>
	/// False before a machine exists; compares by reference, which works because each state is a
	/// single shared instance.
	/// </summary>
	public bool IsState(FSMState<EntityFSM> e)
	{
		if (FSM == null)
			return false;
		return FSM.GetCurState() == e;
	}

	public bool IsFSM()
	{
		return (FSM != null);
	}

	public Vector3 TargetPos
	{
		get
		{
			// Point in front of the target along the target's forward axis: the attacker's
			// m_fAttOffset plus both radii, each scaled by its entity's x scale. Example: target
			// at the origin facing +z, both scales 1, offset 0.5, radii 1 and 0.8, gives (0, 0,
			// 2.3).
			return TargetFSM.ownerEntity.entityGO.transform.position
				+ TargetFSM.ownerEntity.entityGO.transform.forward * ownerEntity.m_fAttOffset * ownerEntity.entityGO.transform.localScale.x
				+ TargetFSM.ownerEntity.entityGO.transform.forward *
				(TargetFSM.ownerEntity.m_fRadius * TargetFSM.ownerEntity.entityGO.transform.localScale.x + ownerEntity.m_fRadius * ownerEntity.entityGO.transform.localScale.x);
		}
	}

	public Vector3 InitPos
	{
		get { return vInitPos; }
	}

	public EntityFSM TargetFSM
	{
		get
		{
			return targetFSM;
		}
		set
		{
			targetFSM = value;
		}
	}

	public Animation GetAnimaion()
	{
		if (ownerAnimaion == null)
			ownerAnimaion = ownerEntity.entityGO.GetComponentInChildren<Animation>();

		return ownerAnimaion;
	}

	public bool IsArrived()
	{
		return (!isMoving);
	}

	/// <summary>
	/// Projects onto the owner's own forward axis. Moving forward, it is true once the point offset
	/// short of vDestPos lies behind the owner. Example: facing +z at z=0, dest z=5, offset 1 gives
	/// a dot of 4 (false); at z=4.5 it gives -0.5 (true). Moving backward, it is true once the
	/// point offset beyond vDestPos lies level with or in front of the owner.
	/// </summary>
	public bool IsArrived(float offset)
	{
		if (isBackMove)
		{
			if (Vector3.Dot(vDestPos + ownerEntity.entityGO.transform.forward * offset - ownerEntity.entityGO.transform.position, ownerEntity.entityGO.transform.forward) >= 0.0f)
				return true;
		}
		else
		{
			if (Vector3.Dot(vDestPos - ownerEntity.entityGO.transform.forward * offset - ownerEntity.entityGO.transform.position, ownerEntity.entityGO.transform.forward) < 0.0f)
				return true;
		}
		return false;
	}


	/// <summary>
	/// The move takes distance/fSpeed seconds, e.g. 7 units at speed 14 is 0.5 s; fSpeed must be
	/// above zero for the move to finish. Resetting _time lets a new move replace one in progress.
	/// </summary>
	public void MoveToPos(Vector3 vDest, float fSpeed, bool isBackMove)
	{
		isMoving = true;
		this.vDestPos = vDest;
		this.fSpeed = fSpeed;
		this.isBackMove = isBackMove;

		_time = 0;

		_totalTime = (ownerEntity.entityGO.transform.position - vDest).magnitude / fSpeed;
	}


	public void ChangeState(FSMState<EntityFSM> e)
	{
		if (FSM == null)
			return;
		FSM.ChangeState(e);
	}


	public void EntityUpdate()
	{
		Tick();
	}

	/// <summary>
	/// Chooses block or damage from byHit for monster or player, but leaves an entity already in
	/// MonsterDeath or PlayerLose in that state.
	/// </summary>
	public void ReActionDamageOrDodge()
	{
		if (IsMonster)
		{
			if (!IsState(MonsterDeath.Instance))
			{
				if (byHit == 0)
				{
					ChangeState(MonsterBlock.Instance);
				}
				else
				{
					ChangeState(MonsterDamage.Instance);
				}
			}
		}
		else
		{
			if (!IsState(PlayerLose.Instance))
			{
				if (byHit == 0)
				{
					ChangeState(PlayerBlock.Instance);
				}
				else
				{
					ChangeState(PlayerDamage.Instance);
				}
			}
		}
	}


	public Entity OwnerEntity
	{
		get { return ownerEntity; }
		// The Animation must be cached before AnimationDataInit, because that method checks clips
		// through HasAnimation.
		set
		{
			ownerEntity = value;
			ownerAnimaion = ownerEntity.entityGO.GetComponentInChildren<Animation>();
			AnimationDataInit();
			vInitPos = ownerEntity.entityGO.transform.position;
		}
	}

	public void ResetInitPosition()
	{
		vInitPos = ownerEntity.entityGO.transform.position;
	}

	public void SetInitPosition(Vector3 pos)
	{
		vInitPos = pos;
	}

	/// <summary>
	/// Players always get 750 whatever the id; ids 1 to 4 set a fixed HP, and any other id leaves
	/// HP unchanged. MaxHP is not touched.
	/// </summary>
	public void SetData(int id)
	{
		if (ownerEntity is EntityPlayer)
		{
			HP = 750;
			return;
		}
		switch (id)
		{
			case 1: HP = 800; break;
			case 2: HP = 1000; break;
			case 3: HP = 1000; break;
			case 4: HP = 1000; break;
		}
	}

	public bool HasAnimation(string anim)
	{
		if (ownerAnimaion == null)
			return false;
		AnimationClip c = ownerAnimaion.GetClip(anim);
		return (c != null);
	}

	public void SetAnimation(string anim, bool bBlending)
	{
		ownerEntity.ActionChange(anim, bBlending);

	}

	public void SetAnimation(string anim, float fadeTime)
	{
		ownerEntity.ActionChange(anim, true, fadeTime);
	}

	/// <summary>
	/// Compares the clip's current playback time; PlayerLose passes the clip length minus 0.2 s to
	/// act near the end.
	/// </summary>
	public bool IsAnimationOverTime(string anim, float time)
	{
		if (ownerAnimaion[anim] ==null)
			return false;

		if (ownerAnimaion[anim].time > time)
			return true;
		return false;
	}

	/// <summary>
	/// Treats a clip shorter than 0.04 s as a single frame; a missing component or clip gives
	/// false.
	/// </summary>
	public bool IsAnimationOneFrame(string anim)
	{
		if (ownerAnimaion == null)
			return false;

		if (ownerAnimaion[anim] == null)
			return false;


		return ownerAnimaion[anim].length < 0.04f;
	}


	public float AnimationLength(string anim)
	{
		if (ownerAnimaion == null)
			return 0.0f;

		if (ownerAnimaion[anim] == null)
			return 0.0f;

		return ownerAnimaion[anim].length;
	}


	public void SetWrapMode(string anim, WrapMode m)
	{
		if (!HasAnimation(anim))
			return;

		ownerAnimaion[anim].wrapMode = m;
	}

	/// <summary>
	/// Each frame it steps fSpeed*deltaTime toward vDestPos, recomputing the direction from the
	/// current position. The end is decided by elapsed time, not distance: it snaps exactly onto
	/// vDestPos, then clears isMoving and the owner's bMoveReady.
	/// </summary>
	private void Tick()
	{
		// Timer, Move 체크하기
		if (isMoving)
		{
			float elapsedTimeSinceLastUpdate = 0.1f;
			elapsedTimeSinceLastUpdate = Time.deltaTime;

			_time += elapsedTimeSinceLastUpdate;
			if (_time < _totalTime)
			{
				Vector3 len = vDestPos - ownerEntity.entityGO.transform.position;
				ownerEntity.entityGO.transform.position = ownerEntity.entityGO.transform.position + len.normalized * fSpeed * elapsedTimeSinceLastUpdate;
			}
			else
			{
				isMoving = false;
				_time = 0;
				ownerEntity.entityGO.transform.position = vDestPos;
				ownerEntity.bMoveReady = false;
			}
		}
	}


	/// <summary>
	/// The move runs before FSM.Update, so states polling IsArrived see this frame's result.
	/// </summary>
	public void Update()
	{
		if (FSM == null)	// #1:	FSM이 널일경우 리턴하기
			return;

		EntityUpdate();
		FSM.Update();
	}


	/// <summary>
	/// The owner is assigned first because Configure enters the idle state immediately, and that
	/// state may need the owner's animation.
	/// </summary>
	public void InitFSM(Entity ownerEnt)
	{
		OwnerEntity = ownerEnt;
		FSM = new FiniteStateMachine<EntityFSM>();

		if (ownerEnt is EntityPlayer)
			FSM.Configure(this, PlayerIdle.Instance);
		else
			FSM.Configure(this, MonsterIdle.Instance);

		this.isBlend = true;
	}

	/// <summary>
	/// Needs OwnerEntity to be already set; with no owner it falls into MonsterIdle.
	/// </summary>
	public void InitFSM()
	{
		FSM = new FiniteStateMachine<EntityFSM>();

		if (OwnerEntity is EntityPlayer)
			FSM.Configure(this, PlayerIdle.Instance);
		else
			FSM.Configure(this, MonsterIdle.Instance);

		this.isBlend = true;
	}

	/// <summary>
	/// Leaves the current state null, so FSM.Update does nothing until ChangeState is called.
	/// </summary>
	public void InitFsmNoStateChange(Entity ownerEnt)
	{
		OwnerEntity = ownerEnt;
		FSM = new FiniteStateMachine<EntityFSM>();
		this.isBlend = true;
	}

	/// <summary>
	/// Only for non-players. If the prefix + model name + "_Back" clip is missing, Attack01 and
	/// Attack02 get WrapMode.Default. Otherwise, Run and Back get WrapMode.Default, but only when
	/// that clip is a single frame.
	/// </summary>
	public void AnimationDataInit()
	{
		if (ownerEntity is EntityPlayer)
			return;

		if (!HasAnimation(GetEntityPrefix() + GetName() + "_Back"))
		{
			SetWrapMode(GetEntityPrefix() + GetName() + "_Attack01", WrapMode.Default);
			SetWrapMode(GetEntityPrefix() + GetName() + "_Attack02", WrapMode.Default);
		}
		else
		{
			if (IsAnimationOneFrame(GetEntityPrefix() + GetName() + "_Run"))
				SetWrapMode(GetEntityPrefix() + GetName() + "_Run", WrapMode.Default);

			if(IsAnimationOneFrame(GetEntityPrefix() + GetName() + "_Back"))
				SetWrapMode(GetEntityPrefix() + GetName() + "_Back", WrapMode.Default);
		}
	}

}
