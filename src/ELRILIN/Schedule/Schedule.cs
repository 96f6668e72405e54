/*
 * Subclasses override the empty stage hooks and fill the protected fields. LoadScheduleObj loads
 * each hand item from the schedule row asynchronously, attaches it to the named hand bone and
 * stores its mesh renderers, so ActiveEntity can toggle them together with the character and NPC
 * renderers. The NPC helpers do nothing when no NPC is set.
 */
using UnityEngine;
using GameTableStruct;

// 스케줄 연출의 기반: 딸, NPC, 손에 드는 소품과 그 렌더러를 가지고 GameSchedule 이 단계별로 부른다.
public class Schedule
{
	protected EntityMyself myself;
	protected PMO_CharacterGenerator gen;
	protected EntityNpc entityNpc;

	protected SkinnedMeshRenderer[] smrChar;
	protected MeshRenderer[] mrCharacter;
	protected SkinnedMeshRenderer[] smrNPC;
	protected MeshRenderer[] mrNPCobj;
	protected MeshRenderer[] mrObjRHand;
	protected MeshRenderer[] mrObjLHand;

	protected string szBasicAni = CharacterCommon.szPlayerIdleAnimation;

	public virtual void Update() {}
	public virtual void InitSchedule(EntityNpc npc) {}
	public virtual void ScheduleStart() {}
	public virtual void ScheduleNextDay() {}
	public virtual void ScheduleEnd() {}
	public virtual void ScheduleSunday() {}
	public virtual void ScheduleSkipDay() {}
	public virtual void ScheduleEventMode() {}
	public virtual void ScheduleSuccess() {}
	public virtual void ScheduleFail() {}

	// 스케줄 테이블의 손 소품(오른손, 왼손 아이템)을 딸 손에 붙인다.
	protected void LoadScheduleObj(int nTableIdx)
	{
		SCHEDULE_TABLE tbl;
		// Nothing is loaded if the daughter isn't set or the index has no SCHEDULE_TABLE row.
		if (myself == null || !Managers.table.m_tbl_Schedule.TryGetValue(nTableIdx, out tbl))
			return;

		LoadHandObject(tbl.nRHandItemID, "Bip01 R Hand", true);
		LoadHandObject(tbl.nLHandItemID, "Bip01 L Hand", false);
	}

	void LoadHandObject(int itemID, string szBone, bool bRight)
	{
		string szModel = TableHelper.GetItemModelName(itemID);
		// An item ID of zero, or one without a model name, loads nothing for that hand.
		if (itemID == 0 || string.IsNullOrEmpty(szModel))
			return;

		AssetBundleManager.ObjectLoader.LoadObject(szModel, (res, param) =>
		{
			Object obj = res as Object;
			// The load completes later, so the daughter may be gone by then; in that case the
			// result is dropped.
			if (obj == null || myself == null || myself.entityGO == null)
				return;

			GameObject go = Object.Instantiate(obj) as GameObject;
			Transform hand = TR_SysCoreManagedFX.FindTransform(myself.entityGO, szBone);
			// Without the bone, the prop is attached at the origin of the model root.
			go.transform.parent = hand != null ? hand : myself.entityGO.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			myself.AddHandObject(go);

			// A later load for the same hand replaces the stored renderers.
			if (bRight)
				mrObjRHand = go.GetComponentsInChildren<MeshRenderer>();
			else
				mrObjLHand = go.GetComponentsInChildren<MeshRenderer>();
		}, null);
	}

	// 스케줄 중 딸, NPC 를 보이거나 숨긴다.
	public void ActiveEntity(bool bActive)
	{
		SetRenderer(smrChar, bActive);
		SetRenderer(mrCharacter, bActive);
		SetRenderer(smrNPC, bActive);
		SetRenderer(mrNPCobj, bActive);
		SetRenderer(mrObjRHand, bActive);
		SetRenderer(mrObjLHand, bActive);
	}

	/// <summary>
	/// Null arrays and destroyed renderers are skipped, so hiding works before any prop has loaded.
	/// </summary>
	static void SetRenderer(Renderer[] renderers, bool bActive)
	{
		if (renderers == null)
			return;
		foreach (Renderer r in renderers)
		{
			if (r != null)
				r.enabled = bActive;
		}
	}

	protected void NPCAnimationPlay(string szAni)
	{
		// The shorter overloads blend by default and, when no mode is given, use WrapMode.Default.
		NPCAnimationPlay(szAni, true, WrapMode.Default);
	}

	protected void NPCAnimationPlay(string szAni, WrapMode wrapMode)
	{
		NPCAnimationPlay(szAni, true, wrapMode);
	}

	protected void NPCAnimationPlay(string szAni, bool bBlend, WrapMode wrapMode)
	{
		if (entityNpc == null || string.IsNullOrEmpty(szAni))
			return;
		entityNpc.PlayAnimation(szAni, bBlend, wrapMode);
	}

	// NPC 에 붙은 파티클을 지운다.
	protected void ClearNPCParticle()
	{
		if (entityNpc == null || entityNpc.entityGO == null)
			return;

		foreach (ParticleSystem ps in entityNpc.entityGO.GetComponentsInChildren<ParticleSystem>())
		{
			// Stop, then Clear, so no new particles spawn and the existing ones vanish at once.
			ps.Stop();
			ps.Clear();
		}
	}
}
