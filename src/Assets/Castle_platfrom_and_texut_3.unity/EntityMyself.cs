/*
 * Controls the player's own daughter character, and also invited characters built from a feature
 * packet. In the room, left and right input moves her along x between a rank-dependent wall
 * position and ROOM_MAX_X. In the field, MoveToPos sets a target that MoveTick walks toward, and
 * Tick starts an auto-move to a warp table point while bAutoSchedule and destIndex are set. It
 * also cycles a list of repeat animations, starts and stops group dance with invited characters,
 * and tracks hand objects that Dispose destroys along with the pet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 내가 조작하는 딸 캐릭터 (방, 집에서 좌우 이동, 필드에서 클릭 이동)
public class EntityMyself : EntityPlayer
{
	public enum ControllerState
	{
		none,
		eventMode,		// 연출 중 (조작 불가)
		dialogClick,	// 대화 상대 클릭
		autoMove,		// 자동 스케줄 이동
	}

	/// <summary>
	/// Right limit of room movement on x; the left limit comes from FamilyData.GetWallPos for the
	/// family rank.
	/// </summary>
	public const float ROOM_MAX_X = 34.0f;
	const float ROOM_WALK_SPEED = 2.0f;
	const string szWalkAnimation = "Gact_Basic_Walk";
	/// <summary>
	/// Gap after each repeat animation starts; if a clip is still playing, the next one waits up to
	/// one more term, so at most twice this.
	/// </summary>
	const float ANI_REPEAT_TERM = 1.0f;

	// 튜토리얼 등에서 목적지(워프 인덱스)까지 자동으로 이동
	public static bool bAutoSchedule = false;
	/// <summary>
	/// Warp table key to walk to in auto schedule; -1 means none, and Tick only moves when it is 0
	/// or more.
	/// </summary>
	public static int destIndex = -1;

	public ControllerState MySelfState = ControllerState.none;
	public CameraController CameraCon;
	public Camera commonCamera;
	public MouseRClickFx mouseFx;
	public SelectUserFx selectUserFx;
	public EntityPet entityPet;
	public Entity clickEntity;
	public bool npcClickMove = false;
	public bool bInputCheck = true;

	// 초대된 캐릭터 번호 (내 딸은 -1)
	public int m_nInviteNum = -1;
	public string m_strAccount = string.Empty;
	public string m_strFamilyName = string.Empty;
	public PlayerLoadState mLoadState = PlayerLoadState.None;

	public bool AniRepeat = false;
	public bool GroupDance = false;
	/// <summary>
	/// Animation table numbers played in turn by updateAniRepeat; only positive numbers are added.
	/// </summary>
	List<int> listAniRepeat = new List<int>();
	int nAniRepeatIndex = 0;
	float fAniRepeatTime = 0;

	int nMoveDir = 0;			// 방에서 -1 왼쪽, 1 오른쪽
	/// <summary>
	/// True while a walk is in progress; the auto schedule in Tick waits for it to be false, and
	/// updateAniRepeat pauses while it is true.
	/// </summary>
	bool bMoving = false;
	List<GameObject> listHandObject = new List<GameObject>();

	public EntityMyself()
	{
		// Room walk speed is the default; EntityPlayer.EntityCharBuild replaces it with the user
		// info speed when that is positive.
		m_fSpeed = ROOM_WALK_SPEED;
	}

	public override bool EntityCharBuild(UserIn userinfo)
	{
		bool bRet = base.EntityCharBuild(userinfo);
		UnityEngine.Object.DontDestroyOnLoad(entityGO);	// 방, 필드, 스케줄 씬을 오가도 딸은 남는다
		// Her own daughter takes the family's user id as the account.
		m_strAccount = Managers.FamilyData.Userid;
		SettingRigidbody();
		mouseFx = entityGO.AddComponent<MouseRClickFx>();
		selectUserFx = entityGO.AddComponent<SelectUserFx>();
		selectUserFx.LoadSelectFx(true, false);
		mLoadState = PlayerLoadState.Complete;
		return bRet;
	}

	// 초대된 딸: 특징 패킷으로 캐릭터를 만든다.
	public bool InviteCharBuild(InviteDaughterFeature pck)
	{
		UserIn user = new UserIn();
		// Invite number 0 becomes sid -1 and 1 becomes -2, so invited characters get negative
		// sids.
		user.sid = -1 - pck.byInviteNum;
		user.strName = pck.strAccount;
		user.strDaughter = pck.strName;
		user.byHairType = pck.byHairType;
		user.byHairColor = pck.byHairColor;
		user.byEyeColor = pck.byEyeColor;
		user.bySkinColor = pck.bySkinColor;
		user.byTatooType = pck.byTatoo;
		user.nCustomEyeShadow = pck.nCustomEyeShadow;
		user.nCustomEyelashes = pck.nCustomEyelashes;
		user.nCustomBrush = pck.nCustomBrush;
		user.nCustomLib = pck.nCustomLib;
		user.nFaceType = pck.nFaceType;
		user.dwHeight = pck.dwHeight;
		user.dwWeight = pck.dwWeight;
		user.dwBreastType = pck.dwBreast;
		// Only non-zero item ids are equipped; each slot comes from the item table.
		foreach (int itemID in new int[] { pck.dress, pck.underwear, pck.glasses, pck.cap })
		{
			if (itemID == 0)
				continue;
			EquipItem item = new EquipItem();
			item.sSlot = TableHelper.GetItemType(itemID);
			item.dwItemID = itemID;
			user.EquipList.Add(item);
		}

		// Builds through EntityPlayer rather than this class's override, so the invited character
		// skips DontDestroyOnLoad, the account and the click effects.
		base.EntityCharBuild(user);
		SettingRigidbody();
		// Registers under m_nInviteNum as it stands at this moment, so that number must be set
		// before calling.
		EntityMgr.Instance.SetInviteChar(m_nInviteNum, this);
		mLoadState = PlayerLoadState.Complete;
		return true;
	}

	public void SettingRigidbody()
	{
		if (entityGO == null)
			return;

		// Reuses an existing Rigidbody; with gravity off and rotation frozen, only code moves and
		// turns the character.
		target = entityGO.GetComponent<Rigidbody>();
		if (target == null)
			target = entityGO.AddComponent<Rigidbody>();
		target.useGravity = false;
		target.constraints = RigidbodyConstraints.FreezeRotation;
	}

	// 방 안의 저장된 위치(가족 랭크에 따른 벽 위치 ~ 34)에 세운다.
	public void PlayerPosSetting()
	{
		if (entityGO == null)
			return;

		float fMin = Managers.FamilyData.GetWallPos(Managers.FamilyData.FamilyRank);
		float x = Managers.FamilyData.child.position.x;
		// A saved x outside the range from the wall to ROOM_MAX_X is replaced by the midpoint; for
		// example, a wall at 10 gives x 22.
		if (x < fMin || x > ROOM_MAX_X)
			x = (fMin + ROOM_MAX_X) * 0.5f;

		entityGO.transform.position = new Vector3(x, 0.0f, 31.99f);
		// Y rotation 180 is the same facing that AnimationUpdate uses when she stops.
		entityGO.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
		m_vPos = entityGO.transform.position;
	}

	public void SetHeight(int height)
	{
		nHeight = height;
		OnCharacterStateChanged();
	}

	public void InitMorph()
	{
		if (gen == null || gen.character == null)
			return;

		LoadMorphBundle morph = gen.GetComponent<LoadMorphBundle>();
		if (morph == null)
			morph = gen.gameObject.AddComponent<LoadMorphBundle>();
		morph.Setup(gen.character);

		int nFace = gen.chardata.nCustomFace;
		morph.AddMorph(nFace > 0 ? CharacterCommon.szPlayerIdleAnimation + "_Face00" + nFace : CharacterCommon.szPlayerIdleAnimation);
	}

	#region 방 이동
	public void OnLeftPress(bool bPress)
	{
		OnPress(bPress, -1);
	}

	public void OnRightPress(bool bPress)
	{
		OnPress(bPress, 1);
	}

	/// <summary>
	/// Releasing stops her and plays idle even in event mode; pressing is ignored in event mode and
	/// otherwise only sets the direction and facing (270 left, 90 right).
	/// </summary>
	void OnPress(bool bPress, int nDir)
	{
		if (!bPress)
		{
			StopMove();
			AnimationUpdate();
			return;
		}

		if (MySelfState == ControllerState.eventMode)
			return;

		nMoveDir = nDir;
		if (entityGO != null)
			entityGO.transform.eulerAngles = new Vector3(0.0f, nDir < 0 ? 270.0f : 90.0f, 0.0f);
	}

	/// <summary>
	/// Moves along x by speed times deltaTime, clamped between the wall and ROOM_MAX_X; for
	/// example, speed 2 and a 0.02 s frame move 0.04. In a friend's room the wall uses the friend's
	/// family rank, any state other than left or right stops her, and the walk animation starts
	/// only on the first moving call.
	/// </summary>
	public void UpdateRoomMove(NGRoomInput.InputState state)
	{
		if (entityGO == null)
			return;

		if (state == NGRoomInput.InputState.LeftMove)
			nMoveDir = -1;
		else if (state == NGRoomInput.InputState.RightMove)
			nMoveDir = 1;
		else
		{
			StopMove();
			return;
		}

		float fMin = Managers.FriendRoomData.bIsFrienRoom ? Managers.FamilyData.GetWallPos(Managers.FriendRoomData.data.byFamilyRank) : Managers.FamilyData.GetWallPos(Managers.FamilyData.FamilyRank);
		Vector3 pos = entityGO.transform.position;
		pos.x = Mathf.Clamp(pos.x + nMoveDir * m_fSpeed * Time.deltaTime, fMin, ROOM_MAX_X);
		entityGO.transform.position = pos;
		entityGO.transform.eulerAngles = new Vector3(0.0f, nMoveDir < 0 ? 270.0f : 90.0f, 0.0f);
		m_vPos = pos;

		if (!bMoving)
		{
			bMoving = true;
			PlayAnimation(szWalkAnimation, WrapMode.Loop);
		}
	}

	public void StopMove()
	{
		nMoveDir = 0;
		bMoving = false;
		npcClickMove = false;
		// Sets the target to the current position so MoveTick has nowhere left to go.
		m_vTargetPos = m_vPos;
		if (target != null)
			target.velocity = Vector3.zero;
	}

	// 멈춘 뒤 정면을 보고 대기 애니메이션
	public void AnimationUpdate()
	{
		// Outside the field state she turns to face 180 degrees; in the field she keeps her last
		// walking direction.
		if (entityGO != null && Managers.Procedure.CurrentStateType != typeof(GameField))
			entityGO.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);

		szIdleAni = GetIdleAnimation();
		PlayAnimation(szIdleAni, WrapMode.Loop);
	}
	#endregion

	#region 필드 이동
	public override void MoveToPos(Vector3 vDest)
	{
		m_vTargetPos = vDest;
		// bMoving is set while nMoveDir is left as it is, and MoveTick walks only while nMoveDir
		// is 0.
		bMoving = true;
		RotateTo(vDest, true);
		PlayAnimation(szWalkAnimation, WrapMode.Loop);
	}

	public override void MoveTick()
	{
		// Room direction input blocks field movement.
		if (!bMoving || nMoveDir != 0 || entityGO == null)
			return;

		Vector3 pos = entityGO.transform.position;
		Vector3 dir = m_vTargetPos - pos;
		dir.y = 0;
		// The step is m_fRunSpeed per fixed time step, for example 5 times 0.02 gives 0.1. When
		// the remaining distance is no more than one step she snaps to the target, keeping her own
		// y, then stops and idles.
		float fStep = m_fRunSpeed * Time.fixedDeltaTime;
		if (dir.magnitude <= fStep)
		{
			entityGO.transform.position = new Vector3(m_vTargetPos.x, pos.y, m_vTargetPos.z);
			m_vPos = entityGO.transform.position;
			StopMove();
			AnimationUpdate();
			return;
		}

		entityGO.transform.position = pos + dir.normalized * fStep;
		entityGO.transform.rotation = Quaternion.LookRotation(dir.normalized);
		m_vPos = entityGO.transform.position;
	}

	public override void Tick()
	{
		base.Tick();

		// Drives the camera controller from here only when it has both a camera and a target.
		if (CameraCon != null && CameraCon.camera != null && CameraCon.target != null)
			CameraCon.LateUpdate();

		// When she is idle and not in event mode, this starts a walk to the warp point for
		// destIndex at y 0; an unknown key does nothing. The state becomes autoMove until
		// AutoScheduleEnd.
		if (bAutoSchedule && !bMoving && destIndex >= 0 && MySelfState != ControllerState.eventMode)
		{
			GameTableStruct.WARP_TABLE warp;
			if (Managers.table.m_tbl_Warp.TryGetValue(destIndex, out warp))
			{
				MySelfState = ControllerState.autoMove;
				MoveToPos(new Vector3(warp.fX, 0.0f, warp.fZ));
			}
		}
	}

	public void AutoScheduleEnd()
	{
		bAutoSchedule = false;
		destIndex = -1;
		// Only autoMove is cleared; eventMode or dialogClick stays.
		if (MySelfState == ControllerState.autoMove)
			MySelfState = ControllerState.none;
		StopMove();
		AnimationUpdate();

		// 필드 메뉴와 미니맵도 걷기 전으로 돌린다.
		if (UIManager.Inst.ngFieldMenu != null)
			UIManager.Inst.ngFieldMenu.SetIcon_AutoPlay(false);
		if (UIManager.Inst.ngMinimap != null)
			UIManager.Inst.ngMinimap.UnSelectAllIcon();
	}
	#endregion

	#region 반복 애니메이션, 단체 춤
	// 반복할 애니메이션 (애니메이션 테이블 번호)
	public void AddAniRepeat(int nAni)
	{
		// Zero and negative numbers are dropped.
		if (nAni > 0)
			listAniRepeat.Add(nAni);
	}

	public void AniRepeatClear()
	{
		listAniRepeat.Clear();
		nAniRepeatIndex = 0;
		fAniRepeatTime = 0;
	}

	// 반복 애니메이션 목록을 차례로 재생한다.
	public void updateAniRepeat()
	{
		// Does nothing while group dancing or walking, with an empty list, or without a character.
		if (!AniRepeat || GroupDance || listAniRepeat.Count == 0 || bMoving || gen == null || gen.character == null)
			return;

		Animation anim = gen.character.animation;
		fAniRepeatTime -= Time.deltaTime;
		// Example: after a play the timer is 1.0; the next clip plays when the timer reaches 0 if
		// no clip is playing, or at -1.0 regardless, so clips start 1 to 2 seconds apart.
		if (fAniRepeatTime > 0 || (anim != null && anim.isPlaying && fAniRepeatTime > -ANI_REPEAT_TERM))
			return;

		// Wrapping keeps the index valid at the end of the list or after it shrinks; an id missing
		// from the table plays nothing but still uses a turn.
		nAniRepeatIndex %= listAniRepeat.Count;
		GameTableStruct.ANIMATION_TABLE tbl;
		if (Managers.table.m_tbl_Animation.TryGetValue(listAniRepeat[nAniRepeatIndex], out tbl))
			PlayAnimation(tbl.szName, true, WrapMode.Once, true);
		nAniRepeatIndex++;
		fAniRepeatTime = ANI_REPEAT_TERM;
	}

	// 1: 시작, -1: 초대한 친구가 없음, -2: 반복 애니메이션 중
	public int GroupDanceOn()
	{
		if (EntityMgr.Instance.GetInviteFriendCount() == 0)
			return -1;
		if (AniRepeat)
			return -2;

		// Invited characters in the manager's list dance the same loop; null entries are skipped.
		GroupDance = true;
		PlayAnimation("Gact_GroupDance", true, WrapMode.Loop, true);
		foreach (EntityMyself invite in EntityMgr.Instance.GetInviteList().Values)
		{
			if (invite == null)
				continue;
			invite.GroupDance = true;
			invite.PlayAnimation("Gact_GroupDance", true, WrapMode.Loop, true);
		}
		return 1;
	}

	public void GroupDanceOff()
	{
		// She and every non-null invited character go back to idle through AnimationUpdate.
		GroupDance = false;
		AnimationUpdate();
		foreach (EntityMyself invite in EntityMgr.Instance.GetInviteList().Values)
		{
			if (invite == null)
				continue;
			invite.GroupDance = false;
			invite.AnimationUpdate();
		}
	}
	#endregion

	#region 스케줄
	// 스케줄 애니메이션의 기본 옷 (드레스, 수영복이면 드레스용 대기)
	public int GetScheduleItemID()
	{
		EquipItem item;
		// Returns the item id in the Dress slot, or 0 when that slot is empty.
		if (EntityMgr.Instance.playerInventory.EquipItemList.TryGetValue((short)UIIconType.Dress, out item))
			return item.dwItemID;
		return 0;
	}

	public void AddHandObject(GameObject go)
	{
		if (go != null)
			listHandObject.Add(go);
	}

	public void DestroyHandObject()
	{
		// Objects already destroyed are skipped, and the list is emptied either way.
		foreach (GameObject go in listHandObject)
		{
			if (go != null)
				GameObject.Destroy(go);
		}
		listHandObject.Clear();
	}
	#endregion

	public override void Dispose()
	{
		// Hand objects and the pet are disposed first, then the camera references are dropped
		// before base cleanup.
		DestroyHandObject();
		if (entityPet != null)
		{
			entityPet.Dispose();
			entityPet = null;
		}
		CameraCon = null;
		commonCamera = null;
		base.Dispose();
	}
}
