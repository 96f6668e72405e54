using System;
using UnityEngine;

/// <summary>
/// The GameObject is loaded asynchronously, so entityGO stays null until funcMonsterLoadCompleted
/// runs. Every method here checks it first.
/// </summary>
public class EntityMonster : Entity
{
	public bool m_bFieldWaitMonster;
    public bool m_bFieldEventMonster;

    public EntityMonster() {}
    public EntityMonster( int sid, int tableid, int posid )
    {
        m_dwSocketID = sid; 
        m_dwNpcTblID = tableid;
        m_dwPosTblID = posid;
    }
	
	public override void Init(){}
	
	public override void MoveTick(){}
	
	/// <summary>
	/// Until the model loads, m_vPos keeps the spawn position given to EntityMonsterBuild.
	/// </summary>
	public override void Tick()
	{		
		if( entityGO )
			m_vPos = entityGO.transform.position;
	}
	
	public override void ActionChange( string szActionName, bool bBlend, float fFadeTime )
	{
		if( entityGO )
		{
			//소켓, 몸무게 테이블인 경우 엔티티와 동기화를 맞추기 위해 애니메이션의 시작과 끝을 알려준다.
			entityGO.SendMessage("OnAnimationChanged", SendMessageOptions.DontRequireReceiver);

            if (bBlend == true)
                entityGO.animation.CrossFade(szActionName, fFadeTime);
            else
                entityGO.animation.Play(szActionName);
		}
	}

	public override void ActionChange( string szActionName, bool bBlend, float fFadeTime, WrapMode wrapmode )
	{
		if( entityGO )
		{
			//소켓, 몸무게 테이블인 경우 엔티티와 동기화를 맞추기 위해 애니메이션의 시작과 끝을 알려준다.
			entityGO.SendMessage("OnAnimationChanged", SendMessageOptions.DontRequireReceiver);
			
			// Unlike the overload above, this plays only when the clip exists, because the wrap
			// mode must be set on it first.
			if( entityGO.animation[szActionName] != null )
			{
				entityGO.animation[szActionName].wrapMode = wrapmode;
				
                if (bBlend == true)
                    entityGO.animation.CrossFade(szActionName, fFadeTime);
                else
                    entityGO.animation.Play(szActionName);
			}		
		}
	}
	
	public override void StopAnimation()
	{
		if( entityGO )
		{
			if( entityGO.animation != null )
				entityGO.animation.Stop();
		}
	}
	
	public override void MoveToPos( Vector3 vDest ){}
	
	/// <summary>
	/// This always returns true. The model arrives later through the callback, so the fields it
	/// reads are assigned before the load request.
	/// </summary>
	public bool EntityMonsterBuild( string szName, string szFileName, Vector3 vPos, Vector3 vRot, float fScale )
	{
		m_vPos = vPos;
		m_vRot = vRot;
		m_strName = szName;
        m_strModelName = szFileName;

        AssetBundleManager.ObjectLoader.LoadObject(m_strModelName, funcMonsterLoadCompleted, null); // 몬스터 로드시 엔티티 메니져를 통해서 로드하는 부분 고침
	
		EntityPropertySetting();
		
		return true;
	}
	
	void funcMonsterLoadCompleted(object res, object param)// 몬스터 로드시 엔티티 메니져를 통해서 로드하는 부분 고침
	{
		UnityEngine.Object obj = res as UnityEngine.Object;
		if ( obj != null )
		{
			GameTableStruct.NPCMOB_TABLE tbl;
			float fScale = 1.0f;
			if( Managers.table.m_tbl_NpcMob.TryGetValue( m_dwNpcTblID, out tbl ) == true )
			{
                if( tbl.bBossType > 0 )
                    bIsBoss = true;
                
				// bBodyType is a percentage multiplied onto the prefab's own scale. For example,
				// 120 gives 1.2, and a missing table row keeps 1.
				fScale = tbl.bBodyType/100.0f;
			}
			entityGO = GameObject.Instantiate(obj) as GameObject;
		    if( entityGO != null )
		    {
				//2013.03.19 v1.7 리소스 장비에 쉐이더 설정
				Managers.ShaderSetting<SkinnedMeshRenderer>(entityGO);
			    entityGO.name = m_strName;
			    entityGO.transform.position = m_vPos;		
			    entityGO.transform.localEulerAngles = m_vRot;		
			    entityGO.transform.localScale *= fScale;
				
				//OnMouse 이벤트를 처리할 FSM을 붙인다.
				m_OwnerFSM = entityGO.AddComponent<EntityFSM>();
				m_OwnerFSM.InitFSM(this); 	
				
				// Dlg 구상시 파악한 내용으로 적용 (res, param 부분 함수의 parameter 부분에서 처리한다.
				// FieldSceneMgr를 통해 판단하려 하였으나 과다하게 Entity 별로 통제를 하고 있어
				// 몬스터 Entity 자체의 클래스로 통제를 넘김.
				// m_bFieldEventMonster 이벤트 몬스터 안녕 멘트 시작전 스톱
				// m_bFieldWaitMonster 현재 몬스터 번호를 사용하지 않는 몬스터
				Event_Script pkScript = entityGO.AddComponent<Event_Script>();
				pkScript.OwnerEntity = this;

                ShadowSetting();
                
				// The event flag is checked first, so it wins when both flags are set.
				if(m_bFieldEventMonster == true)
					m_OwnerFSM.ChangeState(MonsterWaitBattleReady.Instance);
				else if(m_bFieldWaitMonster == true)
					m_OwnerFSM.ChangeState(MonsterWaitIdle.Instance);
						
				// A collider is added only if none exists. Centering it at half height puts its
				// base at the object's origin; for example, height 2 gives center y 1.
				if( m_Collider == null )
				{
					entityGO.layer = CharacterCommon.POCX;
					m_Collider = entityGO.AddComponent<CapsuleCollider>();
					
					m_Collider.height = m_fHeight;
					m_Collider.radius = m_fRadius;
					m_Collider.center = new Vector3(0.0f, m_fHeight*0.5f, 0.0f);
				}
			}
		}
	}

	GameObject CreateMonster( string Name, Vector3 pos, Vector3 rot )
	{
		return null;
	}
	
	
	/// <summary>
	/// Event_Script is disposed before its GameObject is destroyed. Nulling the references makes a
	/// second Dispose a no-op.
	/// </summary>
	public override void Dispose()
	{
        Managers.DebugLog(m_strName + " : Dispose()");

        if ( entityGO )
        {
            Event_Script pkScript = entityGO.GetComponentInChildren<Event_Script>();
            if ( pkScript ) {
                pkScript.Dispose();
			}

            UnityEngine.Object.Destroy(entityGO);
            entityGO = null;
        }

        if( pShadowBlop )
        {
            UnityEngine.Object.Destroy(pShadowBlop);
            pShadowBlop = null;
        }
    }
}
