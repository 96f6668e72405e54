/*
 * Builds an NPC or field object. An empty GameObject with a collider, an FSM and an event script
 * is made at once; the model loads asynchronously and is parented under it when ready. Animation
 * calls go to the first Animation found under the object and do nothing when the clip is absent.
 * byObjStatus shows or hides the object and is applied during the build.
 */
using System;
using UnityEngine;

// NPC 엔티티 (방, 필드, 축제의 NPC와 필드 오브젝트)
public class EntityNpc : Entity
{
	// 필드 오브젝트 상태 (0: 숨김, 1: 보임)
	public byte byObjStatus = 1;

	public EntityNpc() {}
	public EntityNpc(int sid, int tableid, int posid)
	{
		m_dwSocketID = sid;
		m_dwNpcTblID = tableid;
		m_dwPosTblID = posid;
	}

	public override bool EntityNpcBuild(String szName, String szFileName, Vector3 vPos, Vector3 vRot, float fScale)
	{
		m_vPos = vPos;
		m_vRot = vRot;
		m_strName = szName;
		m_strModelName = szFileName;

		entityGO = new GameObject(szName);
		entityGO.layer = CharacterCommon.POCX;
		entityGO.transform.position = vPos;
		entityGO.transform.localEulerAngles = vRot;
		// A scale of zero or less falls back to 1.
		entityGO.transform.localScale = Vector3.one * (fScale > 0 ? fScale : 1.0f);

		// Runs before the collider reads m_fHeight and m_fRadius.
		EntityPropertySetting();
		m_Collider = entityGO.AddComponent<CapsuleCollider>();
		m_Collider.height = m_fHeight;
		m_Collider.radius = m_fRadius;
		m_Collider.center = new Vector3(0.0f, m_fHeight * 0.5f, 0.0f);

		m_OwnerFSM = entityGO.AddComponent<EntityFSM>();
		m_OwnerFSM.InitFSM(this);

		Event_Script pkScript = entityGO.AddComponent<Event_Script>();
		pkScript.OwnerEntity = this;

		// A status of 0 deactivates the object right after it is built.
		SetNpcObjStatus(byObjStatus);

		// With no file name the NPC stays an empty object with only its collider and scripts.
		if (!string.IsNullOrEmpty(szFileName))
			AssetBundleManager.ObjectLoader.LoadObject(szFileName, funcNpcLoadCompleted, null);
		return true;
	}

	void funcNpcLoadCompleted(object res, object param)
	{
		UnityEngine.Object obj = res as UnityEngine.Object;
		// The load is ignored if entityGO is null by the time it finishes.
		if (obj == null || entityGO == null)
			return;

		GameObject model = GameObject.Instantiate(obj) as GameObject;
		if (model == null)
			return;

		Managers.ShaderSetting<SkinnedMeshRenderer>(model);
		model.name = m_strModelName;
		model.transform.parent = entityGO.transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		// The model sits at the root's origin with unit scale, so the root's scale from the build
		// applies.
		model.transform.localScale = Vector3.one;

		ShadowSetting();
	}

	public void SetNpcObjStatus(byte byState)
	{
		byObjStatus = byState;
		if (entityGO != null)
			entityGO.SetActive(byState != 0);
	}

	public override void ActionChange(String szActionName, bool bBlend, float fFadeTime)
	{
		Animation anim = GetAnimation();
		// With no Animation yet, as before the model loads, or with a missing clip, this does
		// nothing.
		if (anim == null || anim.GetClip(szActionName) == null)
			return;

		if (bBlend)
			anim.CrossFade(szActionName, fFadeTime);
		else
			anim.Play(szActionName);
	}

	public override void ActionChange(String szActionName, bool bBlend, float fFadeTime, WrapMode wrapmode)
	{
		Animation anim = GetAnimation();
		if (anim == null || anim.GetClip(szActionName) == null)
			return;

		anim[szActionName].wrapMode = wrapmode;
		ActionChange(szActionName, bBlend, fFadeTime);
	}

	public override void PlayAnimation(String aniName, bool bBlend, WrapMode wrapmode, bool bMorph)
	{
		// The morph flag is ignored; blending always uses a 0.3 second fade.
		ActionChange(aniName, bBlend, 0.3f, wrapmode);
	}

	public override void StopAnimation()
	{
		Animation anim = GetAnimation();
		if (anim != null)
			anim.Stop();
	}

	Animation GetAnimation()
	{
		if (entityGO == null)
			return null;
		return entityGO.GetComponentInChildren<Animation>();
	}

	public override void Tick()
	{
		if (entityGO)
			m_vPos = entityGO.transform.position;
	}
}
