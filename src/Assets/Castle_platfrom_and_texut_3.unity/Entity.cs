/*
 * Base class for scene characters. It holds position, rotation, speed and collider data, owns the
 * character's GameObject, shadow blob and name label, and supplies virtual hooks that subclasses
 * fill in. Update runs Tick, sets or clears the rim light on every renderer according to the halo
 * option, and counts down the chat timer; FixedUpdate runs MoveTick. Yaw is kept in radians, with
 * m_fYawToReach as the goal and m_fYaw2D as the current value, set through RotateTo and
 * RotateToYaw.
 */
using System;
using UnityEngine;

public class Entity : IDisposable
{
    public bool m_bRun = false;

    public String m_strName = string.Empty;     // 캐릭터 이름
    public Vector3 m_vPos = new Vector3(0, 0, 0);
    public Vector3 m_vTargetPos = new Vector3( 0, 0, 0);         // 도착될 좌표 벡터


    public int m_dwSocketID = 0;   // 소켓 id
    public int m_dwNpcTblID = 0;   // npc테이블 id
    public int m_dwPosTblID = 0;  // 생성테이블 id
    public int m_ucid = 0;        // 존 id

    public String m_strModelName = string.Empty;

    public Vector3 m_vRot = new Vector3(0, 0, 0);  // 각도

    public float m_fSpeed;
    
    public float m_fRadius = 0.4f;  // npc 간격
    public float m_fRunSpeed = 5.0f;

    public float m_fYaw2D = 0; // 캐릭터 각도

    public float m_fYawToReach = 0;   // 이동중인 월드 yaw(도착 좌표)

    public float m_fHeight = 2.0f;

    public byte m_byType = 0;

	/// <summary>
	/// Root object of the character. The shadow blob, name label and state effect are parented
	/// under it, and the renderer helpers do nothing while it is null.
	/// </summary>
	public GameObject entityGO = null;
	public Rigidbody target;
	

	public bool     IsShapeLoad = false;	// 쉐입 로드, 플레이어만 체크

	
	private String strChat = string.Empty;	
	private Rect	rcChat = new Rect();

	/// <summary>
	/// A chat bubble lasts this many seconds and is at most this many GUI units wide before it
	/// wraps.
	/// </summary>
	private const float fChatDelayMax = 3.0f;
	private const float fChatWidthMax = 250.0f;
	private float fChatDelay;

	public float m_fAttOffset = 0.0f;

	public EntityFSM m_OwnerFSM;
    public CapsuleCollider m_Collider;

    public bool m_bEntityInAdded = false;

    // Entity에 스테이트 타임에 따른 특수효과를 스위치간에 좀더 쉽게 결합 할 수 있도록 작성
    public GameObject stateFX;
    
    public bool bIsBoss = false;
    public bool bMoveReady = false;
    

    public virtual void Init()
    {
    }

    public virtual bool EntityCharBuild(UserIn userinfo)
    {
        return false;
    }

    public virtual bool EntityNpcBuild(String szName, String szFileName, Vector3 vPos, Vector3 vRot, float fScale)
    {
        return false;
    }

    public virtual bool CharInit()
    {
        return false;
    }

	/// <summary>
	/// Entity is not a MonoBehaviour, so this and Update are plain methods that the owner of the
	/// entity must call.
	/// </summary>
	public void FixedUpdate()
	{
		MoveTick();
	}

    public void Update()
    {
        Tick();

        // This runs on every Update and rewrites _RimIntesity on all materials to 1 or 0, which
        // also replaces the value SetFocusEntity wrote.
        if (Managers.FamilyData.option.haloEffect)
            EnableRim();
        else
            DisableRim();

        if (fChatDelay > 0)
            fChatDelay -= Time.deltaTime;
    }

    public virtual void MoveTick()
    {
    }


    public virtual void Tick()
    {
    }


    /// <summary>
    /// The short overloads fill in blending on and a 0.3 second fade, then call the full overload
    /// that subclasses override.
    /// </summary>
    public virtual void ActionChange(String szActionName)
    {
        ActionChange(szActionName, true, 0.3f);
    }

    public virtual void ActionChange(String szActionName, bool bBlend)
    {
        ActionChange(szActionName, bBlend, 0.3f);
    }

    public virtual void ActionChange(String szActionName, bool bBlend, float fFadeTime)
    {
    }

    public virtual void ActionChange(String szActionName, WrapMode wrapmode)
    {
        ActionChange(szActionName, true, 0.3f, wrapmode);
    }

    public virtual void ActionChange(String szActionName, bool bBlend, WrapMode wrapmode)
    {
        ActionChange(szActionName, bBlend, 0.3f, wrapmode);
    }

    public virtual void ActionChange(String szActionName, bool bBlend, float fFadeTime, WrapMode wrapmode)
    {
    }

    public virtual void StopAnimation()
    {
    }

    public virtual void EquipItem(Byte type, Int16 Slot, int ItemID)
    {
    }

    public virtual void UnEquipItem(Int16 Slot)
    {
    }

    public virtual void SetDayColor()
    {
    }

    public virtual void MoveToPos(Vector3 vDest)
    {
    }

    /// <summary>
    /// The PlayAnimation overloads default to blending on, WrapMode.Default and morph on.
    /// </summary>
    public virtual void PlayAnimation(String aniName)
    {
        PlayAnimation(aniName, true, WrapMode.Default, true);
    }

    public virtual void PlayAnimation(String aniName, bool bBlend)
    {
        PlayAnimation(aniName, bBlend, WrapMode.Default, true);
    }

    public virtual void PlayAnimation(String aniName, WrapMode wrapmode)
    {
        PlayAnimation(aniName, true, wrapmode, true);
    }

    public virtual void PlayAnimation(String aniName, bool bBlend, WrapMode wrapmode)
    {
        PlayAnimation(aniName, bBlend, wrapmode, true);
    }

    public virtual void PlayAnimation(String aniName, bool bBlend, WrapMode wrapmode, bool bMorph)
    {
    }

    public virtual void PlayMorph(int idx)
    {
    }

    /// <summary>
    /// Returns the yaw in radians of a direction on the X–Z plane, as atan2 of the negated
    /// components.
    /// </summary>
    public float _Yaw2D(float fDirX, float fDirZ)
    {
        return (float)(Math.Atan2(-fDirX, -fDirZ));
    }
	
	/// <summary>
	/// Targets closer than 0.01 on the X–Z plane are ignored. Example: a target along +X gives
	/// atan2(-1, -0) = -π/2, plus π, a yaw of π/2; a target along −X gives 3π/2.
	/// </summary>
	public void RotateTo(Vector3 vPos, bool bImmediately)
	{
		Vector3 vDir = vPos - m_vPos;
		vDir.y = 0;
		if (vDir.magnitude < 0.01f)
			return;

		vDir.Normalize();
		RotateToYaw(_Yaw2D(vDir.x, vDir.z) + Constant.PI, bImmediately);
	}
	
	public void RotateToYaw(float fYaw, bool bImmediately)
	{
		// Wraps the angle into 0..2π by whole turns. A value of exactly 2π is left unchanged.
		for (; fYaw > Constant.PI2; fYaw -= Constant.PI2);
		for (; fYaw < 0; fYaw += Constant.PI2);
		this.m_fYawToReach = fYaw;
		if (bImmediately)
		{
			m_fYaw2D = fYaw;
		}
		else
		{
			// When not immediate, only the current yaw is shifted by a full turn so the remaining
			// difference to the goal is the short way round. Example: current 0.1 and goal 6.2
			// differ by 6.1, but 6.2 − 2π − 0.1 ≈ −0.18, so the current yaw becomes about 6.38 and
			// the turn continues down to 6.2.
			float fCW = Math.Abs(this.m_fYawToReach - this.m_fYaw2D);
            if (fCW > Math.Abs(this.m_fYawToReach - Constant.PI2 - this.m_fYaw2D))
			{
				this.m_fYaw2D += Constant.PI2;
			}
			else if (fCW > Math.Abs(this.m_fYawToReach + Constant.PI2 - this.m_fYaw2D))
			{
				this.m_fYaw2D -= Constant.PI2;
			}
		}
	}
	
	public void SetChat(GUIStyle style, String strChat)
	{
		this.strChat = strChat;

		fChatDelay = fChatDelayMax;

		// Measuring on a copy with wrapping off gives the single-line width without changing the
		// caller's style.
		GUIStyle tempStyle = new GUIStyle(style);
		tempStyle.wordWrap = false;
		float fWidthMax = fChatWidthMax - style.padding.vertical;

		Vector2 vSize = tempStyle.CalcSize(new GUIContent(strChat));
		// Text that fits keeps its measured one-line size. Longer text gets fWidthMax as its width
		// and a height from the caller's style at that width. fWidthMax is 250 minus the style's
		// vertical padding.
		if (vSize.x < fWidthMax)
		{
			rcChat.width = vSize.x;
			rcChat.height = vSize.y;
		}
		else
		{
			rcChat.width = fWidthMax;
			rcChat.height = style.CalcHeight(new GUIContent(strChat), rcChat.width);
		}
	}

    public void EntityPropertySetting()
    {
        // Overwrites radius, attack offset, run speed and height with the values MonsterData
        // returns for m_strModelName.
        MonsterData.GetEntityProperty(m_strModelName, out m_fRadius, out m_fAttOffset, out m_fRunSpeed, out m_fHeight);
    }


    
    protected GameObject pShadowBlop = null;
    private TextMesh textmeshName;

    /// <summary>
    /// This flag makes repeated SetFocusEntity or UnFocusEntity calls leave the materials alone.
    /// </summary>
    bool mIsFocus = false;

    /// <summary>
    /// UnFocusEntity restores these rim values, and subclasses can change them to match their
    /// materials.
    /// </summary>
    protected float mRimIntensity = 1.0f;
    protected float mRimPower = 6.1417f;

    public void SetFocusEntity()
    {
        // Applies the pick color and focus rim settings to every material of every skinned and
        // plain mesh renderer under entityGO, once until UnFocusEntity.
        if (entityGO && mIsFocus == false)
        {
            // Entity SKINNED_MESH setting.
            SkinnedMeshRenderer[] smr = entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer cr in smr)
            {
                foreach (Material m in cr.materials)
                {
                    m.SetColor("_PickColor", new Color(0.04f, 0.0f, 1.0f));
                    m.SetFloat("_RimIntesity", -10.35f);
                    m.SetFloat("_RimPower", 4.0f);
                    m.SetFloat("_ColorIntensity", 1.34f);
                }
            }

            // Entity MESH setting.
            MeshRenderer[] mr = entityGO.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer cr in mr)
            {
                foreach (Material m in cr.materials)
                {
                    m.SetColor("_PickColor", new Color(0.04f, 0.0f, 1.0f));
                    m.SetFloat("_RimIntesity", -10.35f);
                    m.SetFloat("_RimPower", 4.0f);
                    m.SetFloat("_ColorIntensity", 1.34f);
                }
            }

            mIsFocus = true;
        }
    }

    public void UnFocusEntity()
    {
        if (entityGO)
        {
            // Sets a white pick color, the rim values from mRimIntensity and mRimPower, and color
            // intensity 1.12, whatever the materials held before focus.
            if (mIsFocus == true)
            {
                // Entity SKINNED_MESH setting.
                SkinnedMeshRenderer[] smr = entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer cr in smr)
                {
                    foreach (Material m in cr.materials)
                    {
                        m.SetColor("_PickColor", Color.white);
                        m.SetFloat("_RimIntesity", mRimIntensity);
                        m.SetFloat("_RimPower", mRimPower);
                        m.SetFloat("_ColorIntensity", 1.12f);
                    }
                }

                // Entity MESH setting.
                MeshRenderer[] mr = entityGO.GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer cr in mr)
                {
                    foreach (Material m in cr.materials)
                    {
                        m.SetColor("_PickColor", Color.white);
                        m.SetFloat("_RimIntesity", mRimIntensity);
                        m.SetFloat("_RimPower", mRimPower);
                        m.SetFloat("_ColorIntensity", 1.12f);
                    }
                }

                mIsFocus = false;
            }
        }
    }


    public void EnableRim()
    {
        if (entityGO)
        {
            // Entity SKINNED_MESH setting.
            SkinnedMeshRenderer[] smr = entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer cr in smr)
            {
                foreach (Material m in cr.materials)
                {
                    m.SetFloat("_RimIntesity", 1.0f);
                }
            }

            // Entity MESH setting.
            MeshRenderer[] mr = entityGO.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer cr in mr)
            {
                foreach (Material m in cr.materials)
                {
                    m.SetFloat("_RimIntesity", 1.0f);
                }
            }
        }
    }

    public void DisableRim()
    {
        if (entityGO)
        {
            // Entity SKINNED_MESH setting.
            SkinnedMeshRenderer[] smr = entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer cr in smr)
            {
                foreach (Material m in cr.materials)
                {
                    m.SetFloat("_RimIntesity", 0.0f);
                }
            }

            // Entity MESH setting.
            MeshRenderer[] mr = entityGO.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer cr in mr)
            {
                foreach (Material m in cr.materials)
                {
                    m.SetFloat("_RimIntesity", 0.0f);
                }
            }
        }
    }

	public virtual void Dispose()
	{
        Managers.DebugLog(m_strName + " : Dispose()");

        // Event_Script's Dispose runs before the object is destroyed. entityGO is cleared, so a
        // second Dispose skips this block.
        if (entityGO)
        {
            Event_Script _eventScript = entityGO.GetComponentInChildren<Event_Script>();
            if (_eventScript)
            {
                // 타워 디스폰시 이펙트 초기화
                _eventScript.Dispose();
            }
            GameObject.Destroy(entityGO);
            entityGO = null;
        }

        if (pShadowBlop)
        {
            GameObject.Destroy(pShadowBlop);
            pShadowBlop = null;
        }
	}

	/// <summary>
	/// The rotation in Euler angles comes first, then the position. Nothing happens without
	/// entityGO.
	/// </summary>
	public void SetPos(Vector3 eulerAngle, Vector3 vPos)
	{
		if (entityGO)
		{
			entityGO.transform.position = vPos;
			entityGO.transform.eulerAngles = eulerAngle;
		}
	}


    public void SetStateFX()
    {
        if (stateFX == null)
            return;

        if (entityGO != null)
        {
            // The world rotation is read before reparenting and written back after. The effect is
            // then given unit scale under entityGO and placed 0.1 below its origin.
            Vector3 rotVec = stateFX.transform.eulerAngles;

            stateFX.transform.parent = entityGO.transform;
            
            stateFX.transform.eulerAngles = rotVec;

            stateFX.transform.localScale = Vector3.one;
            stateFX.transform.position = entityGO.transform.position;
            stateFX.transform.position += new Vector3(0, -0.1f, 0);
        }
    }

    /// <summary>
    /// Uses the flat blob offset when the current procedure state is GameRoom.
    /// </summary>
    public void ShadowSetting()
    {
        ShadowSetting( Managers.Procedure.CurrentStateType == typeof(GameRoom) );
    }

    /// <summary>
    /// The field is not cleared. Unity reports a destroyed object as null only after the destroy
    /// completes at the end of the frame, and after that ShadowSetting creates a new blob.
    /// </summary>
    public void RemoveShadow()
    {
        if (pShadowBlop)
        {
            GameObject.Destroy(pShadowBlop);
        }
    }

    public void ShadowSetting(bool bGameRoom)
    {
        // Creates the blob from the Data/Loader/blob resource only once and parents it under
        // entityGO, which must be set. Later calls only move it.
        if (pShadowBlop == null)
        {
            pShadowBlop = UnityEngine.Object.Instantiate(Resources.Load("Data/Loader/blob", typeof(GameObject))) as GameObject;
            pShadowBlop.transform.parent = entityGO.transform;
            pShadowBlop.transform.localScale = Vector3.one;

        }

        if (pShadowBlop)
        {
            // In a game room the blob sits at the entity origin; elsewhere it is raised 0.03.
            if (bGameRoom)
            {
                pShadowBlop.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                pShadowBlop.transform.localPosition = new Vector3(0, 0.03f, 0);
            }
        }
    }

	public void SetNameLabel( String strName )
	{
		// The label is created only on the first call. Later calls change the text and reactivate
		// it.
		if (textmeshName == null)
		{
			GameObject goresName = UnityEngine.Object.Instantiate(Resources.Load("Data/Loader/NameLabel", typeof(GameObject))) as GameObject;
			goresName.transform.parent = entityGO.transform;
			goresName.transform.localScale = new Vector3(0.05f, 0.05f, 0f);
			// Label height is the capsule height plus 0.4, capped at 1.7, so height 1.0 gives 1.4
			// and height 2.0 gives 1.7. The object needs a CapsuleCollider, and the label prefab
			// needs a UIBillboard.
			float fHeightPos = entityGO.GetComponent<CapsuleCollider>().height + 0.4f;
			goresName.transform.localPosition = new Vector3(0, ( fHeightPos > 1.7f ? 1.7f : fHeightPos ), 0.1f);
			goresName.GetComponent<UIBillboard>().target = Camera.main;
			textmeshName = goresName.GetComponent<TextMesh>();
		}

		if (textmeshName != null)
		{
			textmeshName.text = strName;
			if (textmeshName.gameObject.activeSelf == false)
				textmeshName.gameObject.SetActive(true);
		}
	}

}
