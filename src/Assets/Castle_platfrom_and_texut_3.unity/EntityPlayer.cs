/*
 * Base for daughter characters. EntityCharBuild copies the user info into body values, makes a
 * GameObject with a collider and a character generator, equips items and creates the character. A
 * missing animation clip is loaded from a bundle, bone-scaled to height, scale state and breast
 * type, added, and then played by calling PlayAnimation again. OnCharacterStateChanged recomputes
 * the scale state and idle animation after body or state changes, and Tick starts an EntityBodyUp
 * when m_bAgeUpDirty is set.
 */
using System;
using UnityEngine;

// 딸 캐릭터 엔티티 (다른 유저, 내 캐릭터의 기반)
public class EntityPlayer : Entity
{
	public enum CharacterState
	{
		Normal,
		Sick,		// 병
		Bad,		// 비행
		Love,		// 연애
	}

	public UserIn m_userinfo = new UserIn();
	public PMO_CharacterGenerator gen;

	/// <summary>
	/// Default used when the user info has no positive height.
	/// </summary>
	public int nHeight = CharacterScale.MaxHeight;
	public int nWeight;
	public int nBreastType;
	public int nHipType;
	public CharacterScale.SCALE_STATE eScaleState = CharacterScale.SCALE_STATE.eNormal;

	/// <summary>
	/// When set, the next Tick starts the growth effect.
	/// </summary>
	public bool m_bAgeUpDirty = false;
	/// <summary>
	/// Starting values for the growth effect when positive; otherwise the current body values are
	/// used.
	/// </summary>
	public int m_nLastHeight;
	public int m_nLastWeight;

	// 스케줄 중 상태 갱신을 저장해 두었다가 나중에 반영할 때 true
	public bool bSaveStatusUpdate = false;
	public bool bDress = false;
	public string szCharName = string.Empty;
	public string szIdleAni = CharacterCommon.szPlayerIdleAnimation;
	public CharacterState eCharState = CharacterState.Normal;

	public static CharacterScale.SCALE_STATE GetEntityScaleState(int nHeight, int nWeight)
	{
		return TableHelper.GetScaleState(TableHelper.GetHeightIndex(nHeight), nWeight);
	}

	public override bool EntityCharBuild(UserIn userinfo)
	{
		m_userinfo = userinfo;
		m_dwSocketID = userinfo.sid;
		m_ucid = userinfo.ucid;
		m_strName = userinfo.strDaughter;
		szCharName = userinfo.strDaughter;
		// A height of 0 or less falls back to CharacterScale.MaxHeight, and the scale state comes
		// from the height index and weight.
		nHeight = userinfo.dwHeight > 0 ? userinfo.dwHeight : CharacterScale.MaxHeight;
		nWeight = userinfo.dwWeight;
		nBreastType = userinfo.dwBreastType;
		nHipType = userinfo.dwHipType;
		eScaleState = GetEntityScaleState(nHeight, nWeight);
		m_vPos = new Vector3(userinfo.fromX, userinfo.fromY, userinfo.fromZ);
		m_vTargetPos = new Vector3(userinfo.toX, userinfo.toY, userinfo.toZ);
		if (userinfo.fSpeed > 0)
			m_fSpeed = userinfo.fSpeed;

		entityGO = new GameObject(string.IsNullOrEmpty(m_strName) ? "girl" : m_strName);
		entityGO.layer = CharacterCommon.POCX;
		entityGO.transform.position = m_vPos;

		m_Collider = entityGO.AddComponent<CapsuleCollider>();
		m_Collider.height = m_fHeight;
		m_Collider.radius = m_fRadius;
		m_Collider.center = new Vector3(0.0f, m_fHeight * 0.5f, 0.0f);

		gen = entityGO.AddComponent<PMO_CharacterGenerator>();
		// Any item whose dress type is non-zero sets bDress, which picks the dress idle in
		// GetIdleAnimation; an item id of 0 is not equipped but is still checked for dress type.
		foreach (EquipItem item in userinfo.EquipList)
		{
			if (item.dwItemID != 0)
				gen.EquipItem(item.sSlot, item.dwItemID);
			if (TableHelper.GetItemDressType(item.dwItemID) != 0)
				bDress = true;
		}

		CharData data = new CharData();
		data.szName = m_strName;
		data.vPos = m_vPos;
		data.szBody = PlayerInstance.szDefalutModel;
		data.szFace = PlayerInstance.szDefalutFace;
		data.szHair = AssetBundleHelper.GetHairBundleName(userinfo.byHairType);
		data.bySkinClr = userinfo.bySkinColor;
		data.byEyeClr = userinfo.byEyeColor;
		data.byHairClr = userinfo.byHairColor;
		data.byTatoo = userinfo.byTatooType;
		data.nCustomEyeShadow = userinfo.nCustomEyeShadow;
		data.nCustomEyelashes = userinfo.nCustomEyelashes;
		data.nCustomBrush = userinfo.nCustomBrush;
		data.nCustomLib = userinfo.nCustomLib;
		// The low four bits of nFaceType are the face and the rest the eyebrow colour; for
		// example, 0x23 gives face 3 and colour 2.
		data.nCustomFace = userinfo.nFaceType & 0xF;
		data.nCustomEyeBrowClr = userinfo.nFaceType >> 4;
		gen.CreateCharacter(data);
		gen.character.GetComponent<Event_Script>().OwnerEntity = this;

		EntityMgr.Instance.SetEntityHeight(this);
		IsShapeLoad = true;
		m_bRun = true;
		return true;
	}

	// 가족 데이터(내 딸)의 병, 비행, 연애 상태로 캐릭터 상태를 정한다.
	public void SetCharacterState()
	{
		ChildData child = Managers.FamilyData.child;
		// Disease comes first, then misdeed, then love; only the first positive one counts, and it
		// is read from the family's child data.
		if (child.Disease > 0)
			eCharState = CharacterState.Sick;
		else if (child.Misdeed > 0)
			eCharState = CharacterState.Bad;
		else if (child.Love > 0)
			eCharState = CharacterState.Love;
		else
			eCharState = CharacterState.Normal;
	}

	public virtual void OnCharacterStateChanged()
	{
		eScaleState = GetEntityScaleState(nHeight, nWeight);
		EntityMgr.Instance.SetEntityHeight(this);

		szIdleAni = GetIdleAnimation();
		PlayAnimation(szIdleAni, WrapMode.Loop);
	}

	public string GetIdleAnimation()
	{
		// Bad has no idle of its own and uses the dress or normal idle, the same as Normal.
		switch (eCharState)
		{
			case CharacterState.Sick:	return "Gact_FEmo_039_Tired";
			case CharacterState.Love:	return "Gact_FEmo_043_Shyness02";
		}
		return bDress ? CharacterCommon.szPlayerIdleAnimationDress : CharacterCommon.szPlayerIdleAnimation;
	}

	Animation CharAnimation
	{
		get
		{
			if (gen == null || gen.character == null)
				return null;
			return gen.character.animation;
		}
	}

	public override void ActionChange(String szActionName, bool bBlend, float fFadeTime)
	{
		// The fade time is ignored; the clip keeps its wrap mode and morph is always on.
		PlayAnimation(szActionName, bBlend, WrapMode.Default, true);
	}

	public override void ActionChange(String szActionName, bool bBlend, float fFadeTime, WrapMode wrapmode)
	{
		PlayAnimation(szActionName, bBlend, wrapmode, true);
	}

	public override void StopAnimation()
	{
		if (CharAnimation != null)
			CharAnimation.Stop();
	}

	// 클립이 없으면 번들에서 읽어 키, 체형을 맞춘 뒤 붙이고 재생한다.
	public override void PlayAnimation(String aniName, bool bBlend, WrapMode wrapmode, bool bMorph)
	{
		if (string.IsNullOrEmpty(aniName) || entityGO == null)
			return;

		Animation anim = CharAnimation;
		if (anim != null && anim.GetClip(aniName) != null)
		{
			// Default leaves the clip's wrap mode unchanged.
			if (wrapmode != WrapMode.Default)
				anim[aniName].wrapMode = wrapmode;
			if (bBlend)
				anim.CrossFade(aniName, 0.3f);
			else
				anim.Play(aniName);

			if (bMorph)
			{
				LoadMorphBundle morph = gen.GetComponent<LoadMorphBundle>();
				if (morph != null)
					morph.AddMorph(aniName);
			}
			return;
		}

		// Retries once the clip is attached; LoadAnimation calls back only when the clip is
		// present, so a failed load ends here.
		LoadAnimation(aniName, () => PlayAnimation(aniName, bBlend, wrapmode, bMorph));
	}

	// 클립을 번들에서 읽어 키, 체형을 맞춘 뒤 붙여 둔다 (붙으면 onLoaded).
	public void LoadAnimation(String aniName, Action onLoaded)
	{
		AssetBundleManager.ObjectLoader.LoadObject(aniName, (res, param) =>
		{
			AnimationClip clip = res as AnimationClip;
			Animation a = CharAnimation;
			if (clip == null || a == null)
				return;

			// Bone scale uses the body values at load time, not at the time of the request.
			EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(nHeight, clip, eScaleState, nBreastType);
			if (a.GetClip(aniName) == null)
				a.AddClip(clip, aniName);
			// The plain idle clip is also kept in CharacterCommon.idleClip.
			if (aniName == CharacterCommon.szPlayerIdleAnimation)
				CharacterCommon.idleClip = clip;
			if (a.GetClip(aniName) != null && onLoaded != null)
				onLoaded();
		}, null);
	}

	public override void EquipItem(Byte type, Int16 Slot, int ItemID)
	{
		if (gen != null)
			gen.EquipItem(Slot, ItemID);
	}

	public override void UnEquipItem(Int16 Slot)
	{
		if (gen != null)
			gen.UnEquipItem(Slot);
	}

	public override void Tick()
	{
		if (entityGO)
			m_vPos = entityGO.transform.position;

		// 나이를 먹어 키, 몸무게가 바뀌었으면 자라는 연출
		if (m_bAgeUpDirty && entityGO != null)
		{
			// The flag is cleared first so each change adds only one EntityBodyUp.
			m_bAgeUpDirty = false;
			entityGO.AddComponent<EntityBodyUp>().Init(this);
		}
	}
}
