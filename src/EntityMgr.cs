/*
 * Keeps a single scene-wide registry of game entities and routes mouse input and picking to them.
 * Networked characters sit in Mgr keyed by socket id, with the local character under MySocketID
 * and the pet under EntityPet.PET_SID. Field NPCs and monsters sit in ObjectMgr keyed by
 * position-table id, and invited characters sit in dicInviteChar keyed by invite number. OnGUI
 * refreshes the cached local player that PickingEvent, GetPickingEntity and MouseOverEntity
 * dereference, so it must have run after the local character is inserted. Scene changes call
 * RemoveAll, while logout or character swap calls RemoveEntityAll to dispose everything and reset
 * MySocketID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityMgr : MonoBehaviour{
	
	
	
   // 클라이언트 생존신고를 서버 측에 보내는 시간 간격(Tick)
    public const float SEND_CLINET_ALIVE_PCK_TICK = 3.0f;
    
	// 클라이언트 생존신고를 위한 카운트
    private float mClientAliveTick = 0;

    /// <summary>
    /// PlayerInputEvent maps a left mouse press to LButtonClick and a right press to RButtonClick.
    /// EventClick marks a press already consumed by entity picking.
    /// </summary>
    public enum InputState
    {
        RButtonClick,
        LButtonClick,
        RButtonDown,
        LButtonDown,
        RButtonUp,
        LButtonUp,
        EventClick,
        None,
    };
    
    public delegate void OnNotifyEntityGoLoadComplte();

    public CharacterAnimationMgr	charcterAnimationMgr;
    public CharacterFXMgr			characterFXMgr;

	
	public Entity		TargetEntity; //강제 사라짐 유발자

    /// <summary>
    /// Socket id shared by every field monster built in CreateFieldMonster, so those monsters are
    /// told apart only by their ObjectMgr key.
    /// </summary>
    private const int MONSTER_SID = -999999;

    public  static bool bForceDispose = false;
    static EntityMgr s_Instance = null;

    /// <summary>
    /// Holds one pending callback for every running engoLoadCheck; a later EntityGOLoadCheck call
    /// replaces the one an earlier coroutine will invoke.
    /// </summary>
    public OnNotifyEntityGoLoadComplte funcEntityGoLoadComplte;
    public byte				   BattleType;
    private GUISkin skin;

    public static bool bShowInfo;
    /// <summary>
    /// Cached local character, assigned only in OnGUI; picking methods dereference it without a
    /// null check.
    /// </summary>
    private EntityMyself myPlayer;
    public Entity mMouseOverEntity;

    InputState inputType = InputState.None;

    public List<Entity> listNpcObject = new List<Entity>();
    /// <summary>
    /// -1 means no local character; GetEntityMySelf then finds nothing unless an entity is
    /// registered under -1.
    /// </summary>
    public int MySocketID = -1;
    /// <summary>
    /// Networked entities keyed by socket id; ObjectMgr holds table-placed NPCs and monsters keyed
    /// by position-table id.
    /// </summary>
    public Dictionary<int, Entity> Mgr = new Dictionary<int, Entity>();
    public Dictionary<int, Entity> ObjectMgr = new Dictionary<int, Entity>();
    public PlayerItemContainer playerInventory = new PlayerItemContainer();
    public PetContainer petContainer = new PetContainer();
    /// <summary>
    /// Queue drained and emptied by CreateReadyNpcObject.
    /// </summary>
    public List<ObjectNpcInfo> readyNpcList = new List<ObjectNpcInfo>();

    /// <summary>
    /// Stores the callback before starting the coroutine, because the coroutine reads the field
    /// rather than a captured copy.
    /// </summary>
    public void EntityGOLoadCheck( EntityPlayer en, OnNotifyEntityGoLoadComplte func )
    {
        funcEntityGoLoadComplte = func;

        Coroutine c = StartCoroutine(engoLoadCheck(en));
    }

    /// <summary>
    /// Polls once per frame until the player's game object exists. It waits a further 3 seconds
    /// when no pet items are held, then invokes the callback once and clears it so it cannot fire
    /// twice.
    /// </summary>
    IEnumerator engoLoadCheck(EntityPlayer en) 
    {
        while ( en == null )
            yield return null;
        while ( en.entityGO == null )
            yield return null;
               
        if( funcEntityGoLoadComplte != null )
        {
            if( playerInventory.PetItemList.Count == 0 ) 
            {
                yield return new WaitForSeconds(EntityMgr.SEND_CLINET_ALIVE_PCK_TICK);
            }

            funcEntityGoLoadComplte();
            funcEntityGoLoadComplte = null;
        }
    }

    public InputState InputType
    {
        get{ return inputType;}
        set{ inputType = value;}
    }

    public static bool CheckInstance()
    {
        return (s_Instance != null);
    }

    /// <summary>
    /// Finds an existing component lazily. If none exists (for example during shutdown), it creates
    /// a new GameObject with a fresh component so callers never receive null.
    /// </summary>
    public static EntityMgr Instance
    {
        get
        {
            if (s_Instance == null) 
            {
                s_Instance = FindObjectOfType(typeof(EntityMgr)) as EntityMgr;        
            }
                        
            if (s_Instance == null)  // may occur at shutdown
            {
                // 게임 종료시에 오브젝트 해제처리에 대한 예외처리.
                GameObject NewObj = new GameObject("EntityMgr");
                s_Instance = NewObj.AddComponent(typeof(EntityMgr)) as EntityMgr;
            }
            
            return s_Instance;
        }
    }    
              
    /// <summary>
    /// Clears the socket registry and creates the animation and FX helpers that the SetEntityHeight
    /// overloads forward to.
    /// </summary>
    void Awake ()
    {
		Mgr.Clear();
        charcterAnimationMgr = new CharacterAnimationMgr();
	    characterFXMgr = new CharacterFXMgr();
	    
		Managers.DontDestory(this.gameObject); //벤더에서도 DDoL객체를 사용해야 하므로
		
		Rerect();	// 플레이어 기준으로 몬스터의 상태를 결정하기 위해
    }
	
    public void Rerect() {	// 플레이어 기준으로 몬스터의 상태를 결정하기 위해, 시작 시 화면의 editor에서 테스트 하기 위해
    }
	
	/// <summary>
	/// A second entity with the same socket id replaces the first in the map; the replaced entity
	/// is not disposed here.
	/// </summary>
	public void InsertEntity(Entity en)
	{
		// 기존에 같은 sid가 있는지 확인하고
		if( Mgr.ContainsKey(en.m_dwSocketID) == false )
			Mgr.Add( en.m_dwSocketID, en );
		else
			Mgr[en.m_dwSocketID] = en;
	}

	public Entity FindSocketID(int sid)
	{
		if( Mgr.ContainsKey( sid ) == true )
			return Mgr[ sid ];
		
		return null;
	}

	/// <summary>
	/// Returns -1 when the socket id is unknown.
	/// </summary>
	public int GetTableID( int sid ) 
	{
		if( Mgr.ContainsKey( sid ) == true )
			return Mgr[ sid ].m_dwNpcTblID;
		
		return -1;
	}

	/// <summary>
	/// Clears the socket map only while the current procedure state is one of the four listed
	/// types; in any other state it does nothing.
	/// </summary>
	private void MgrClear()
	{
        // [버그 #305] 전투중 나가기 또는 다른 캐릭터 나가기 
        // 다른 씬의 유저 소켓 ID는 서버에서 받지 않기 때문
        if (Managers.Procedure.CurrentStateType == typeof(GameBattle) ||
            Managers.Procedure.CurrentStateType == typeof(GameField) ||
            Managers.Procedure.CurrentStateType == typeof(GameFieldBattle) ||
            Managers.Procedure.CurrentStateType == typeof(GameFestival) )
        {
            Mgr.Clear();
        }
    }

    /// <summary>
    /// Disposes every table-placed object, then empties both ObjectMgr and the NPC list built by
    /// CreateReadyNpcObject.
    /// </summary>
    public void RemoveObjects()
    {
        // 필드의 모든 NPC와 필드 몬스터 Clear
        foreach (Entity en in ObjectMgr.Values)
        {
            en.Dispose();
        }

        ObjectMgr.Clear();
        listNpcObject.Clear();
    }

    /// <summary>
    /// Matches on m_dwPosTblID, which equals the ObjectMgr key for entries built here. Returning
    /// right after Remove keeps the enumerator from being used on a modified dictionary; only the
    /// first match is removed.
    /// </summary>
    public void RemoveObject(int dwTblID)
    {
        // 필드의 모든 NPC와 필드 몬스터중 해당 NPC 삭제
        foreach (Entity en in ObjectMgr.Values)
        {
            if (en.m_dwPosTblID == dwTblID)
            {
                en.Dispose();
                bool result = ObjectMgr.Remove(en.m_dwPosTblID);

                return;
            }
        }    
    }

	public void DeleteEntity(int sid)
	{
		Entity en;
		if (Mgr.TryGetValue(sid, out en))
		{
			Mgr.Remove(sid);
			en.Dispose();
		}
	}

	// 씬 이동: 내 딸과 펫을 빼고 지운다.
	public void RemoveAll()
	{
		// Iterates a copied list so Dispose calls cannot disturb enumeration of Mgr.
		foreach (Entity en in new List<Entity>(Mgr.Values))
		{
			// The local character and pet are kept alive here. OtherUserMgrClear then rebuilds Mgr
			// with just those two entries, but only if the local character is present.
			if (en.m_dwSocketID != MySocketID && en.m_dwSocketID != EntityPet.PET_SID)
				en.Dispose();
		}
		OtherUserMgrClear();
		RemoveObjects();
	}

	// 로그아웃, 딸 교체: 모두 지운다.
	public void RemoveEntityAll()
	{
		// Unlike RemoveAll, nobody is spared. Invited characters are also disposed, and MySocketID
		// returns to -1.
		foreach (Entity en in new List<Entity>(Mgr.Values))
			en.Dispose();
		Mgr.Clear();
		RemoveObjects();
		DelInviteChar();
		MySocketID = -1;
	}

	/// <summary>
	/// Linear scan returning the first entity with that NPC table id, or -1 when none matches.
	/// </summary>
	public int GetSocketID( int tableID )
	{
		foreach( Entity en in Mgr.Values )
		{
			if( en.m_dwNpcTblID == tableID )
			{
				return en.m_dwSocketID;
			}
		}
		
		return -1;
	}

    /// <summary>
    /// Returns null both when no entity has MySocketID and when the entry there is not an
    /// EntityMyself.
    /// </summary>
    public EntityMyself GetEntityMySelf()
    {
	    if( Mgr.ContainsKey( MySocketID ) == true )
	    {
			if ( Mgr[ MySocketID ] is EntityMyself )
				return (EntityMyself)Mgr[ MySocketID ];
			else
				return null;
	    }
		
	    return null;
    }
	
    /// <summary>
    /// Uses a direct cast, so an entry under PET_SID that is not an EntityPet throws
    /// InvalidCastException rather than returning null.
    /// </summary>
    public EntityPet GetEntityPet()
    {
	    if( Mgr.ContainsKey( EntityPet.PET_SID ) == true )
	    {    		
			return (EntityPet)Mgr[ EntityPet.PET_SID ];
	    }
		
	    return null;
    }

	/// <summary>
	/// Resolves each entity's NPC table row and returns the first whose model name equals
	/// ModelName. Entities without a table row are skipped.
	/// </summary>
	public Entity GetEntity(string ModelName)
	{
		foreach( Entity en in Mgr.Values )
		{
			GameTableStruct.NPCMOB_TABLE mobtbl;
			// NPC 혹은 몬스터 테이블에 테이블 ID 가 존재한다면
			if( Managers.table.m_tbl_NpcMob.TryGetValue(en.m_dwNpcTblID, out mobtbl) )
			{
				// ModelName 이 같은것이 존재한다면 그것을 리턴
				if(ModelName == mobtbl.szModelName) return en;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Exact GetType comparison, so instances of classes derived from EntityPlayer are not matched
	/// by name.
	/// </summary>
	public Entity GetPlayerName(string fName)
	{
		foreach( Entity en in Mgr.Values )
		{
			if( en.GetType() == typeof(EntityPlayer) )
			{
				EntityPlayer p = en as EntityPlayer;
				if( p.m_userinfo.strName == fName) 
				{
					return p;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Both references are fetched before the clear so they can be re-added; the pet is kept only
	/// when the local character exists.
	/// </summary>
	public void OtherUserMgrClear()
	{
		Entity myentity = GetEntityMySelf();
		Entity petentity = GetEntityPet();

		if(myentity != null )
		{
			Mgr.Clear();
			Mgr.Add( MySocketID, myentity );
			if(petentity != null)
			    Mgr.Add( EntityPet.PET_SID, petentity );
		}else{
			Mgr.Clear();
		}
	}
	
	public void SetEntityHeight(EntityPlayer entity)
	{
		charcterAnimationMgr.SetEntityHeight(entity);
	}
	
	public void SetEntityHeight(GameObject character, int nHeight, int nWeight, int nBrestType)
	{
		charcterAnimationMgr.SetEntityHeight(character, nHeight, nWeight, nBrestType);
	}

	public void SetEntityHeight(GameObject character, int nHeight, CharacterScale.SCALE_STATE eScaleState, int nBrestType)
	{
		charcterAnimationMgr.SetEntityHeight(character, nHeight, eScaleState, nBrestType);
	}

	/// <summary>
	/// Removes the click, move and target effects of the local character and drops any pending
	/// input state.
	/// </summary>
	public void ClearInput()
	{
		EntityMyself entity = GetEntityMySelf();
		if( entity != null )
		{
			entity.mouseFx.DestoryClickFX();
			entity.mouseFx.DestoryMoveFX();
			entity.mouseFx.DestroyTargetFX();
		}
		
		inputType = InputState.None;
	}
	
	/// <summary>
	/// Caches the GUI skin that SetChat reads, so SetChat needs OnGUI to have run first. When the
	/// local character changes, the cache is updated and the frame ends early.
	/// </summary>
	void OnGUI()
	{
		if( skin == null )
			skin = GUI.skin;

		if( myPlayer != GetEntityMySelf() )
		{
			myPlayer = GetEntityMySelf();
			return;
		}
		
	}


    /// <summary>
    /// Guards run in order: non-mouse events, open dialog, field battle, event mode, then a
    /// consumed EventClick. A press that hits the UI camera is also ignored before button mapping.
    /// </summary>
    public void PlayerInputEvent()
    {
        // 전투물약 사용후 만에하나 음식퀵슬롯 들어갈시 튕김 수정 -목록 [버그 #1064]
        if( false == Event.current.isMouse )
            return;
        
        //UI가 보일떈 클릭 막는다. UISprite의 OnHover를 사용해서 쓸려고 하였으나 UIViewport의 자식으로 놓으면 OnHover가 동작하지 않음.
        if (Managers.uiDialog.active) { 
            return;
        }

        //전투 중에는 EntityInput 을 사용하지 않도록한다.
        if (Managers.Procedure.CurrentStateType == typeof(GameFieldBattle)) { 
            return;
        }

        // 이벤트 씬에는 엔티티 입력을 처리하지 않는다.
        if (Managers.eventMgr.IsEventMode() == true)
        {
            return;
        }

        // While EventClick is pending, every mouse event is swallowed; the following mouse-up
        // resets the state so the next press is handled normally.
        if (inputType == InputState.EventClick)
        {
            // click후 움직이지 않았으면 down을 바로 무시해준다.
            if( Event.current.type == EventType.mouseUp )
                inputType = InputState.None;

            return;
        }

        RaycastHit hit;
        if ( UICamera.Raycast(Input.mousePosition, out hit) == true ) 
        {
            return;
        }

        // Button 0 is the left mouse button and 1 the right; other buttons leave inputType
        // unchanged.
        if( Event.current.button == 0 )
        {
            if( Event.current.type == EventType.mouseDown )inputType = InputState.LButtonClick;
            if( Event.current.type == EventType.mouseUp )  inputType = InputState.LButtonUp;
        }
        else if( Event.current.button == 1 )
        {
            if( Event.current.type == EventType.mouseDown )inputType = InputState.RButtonClick;
            if( Event.current.type == EventType.mouseUp )  inputType = InputState.RButtonUp;
        }
    }

    //피킹 엔티티를 설정한다.
    public void PickingEvent()
    {
        // Needs myPlayer to be set, because any ray hit writes to myPlayer.clickEntity.
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);   // 피킹을 위해서 camera 로 레이 발사
        RaycastHit hit;     // Ray 가 충돌한 곳은 피킹
            
        if(Physics.Raycast(ray, out hit, Mathf.Infinity))   // 충돌했다면
        {
            // (피킹) 사이드 패널을 뜨게 해주면서 현재 피킹된 엔티티는 clickEntity 에 담음 
            myPlayer.clickEntity = null;
         
            // Any matching collider marks the press as consumed, even when the entity is neither
            // an NPC nor a player.
            foreach( Entity en in Mgr.Values )
            {
                if( hit.collider == en.m_Collider )
                {       // 제일 첫번째로 충돌한 Entity 가 피킹엔티티가 됨
                    InputType = InputState.EventClick;
                    if(en.GetType() == typeof(EntityNpc)) 
                    {
                        myPlayer.clickEntity = en as EntityNpc;
                            // The move target stops one unit short of the NPC along the approach
                            // line. For example, a player at (0,0,0) and an NPC at (5,0,0) give a
                            // direction of (5,0,0), normalized to (1,0,0), so the target is
                            // (4,0,0).
                            Vector3 vDir = en.m_vPos - myPlayer.m_vPos;
                            myPlayer.MoveToPos(en.m_vPos - vDir.normalized); 
                            //NPC에게 갈 때는 최소 NPC까지 갈 정도의 Tick이 필요하다.
                            myPlayer.npcClickMove = true;
                        if( Managers.uiDialog.active == false )
                        {
                            int type = Managers.table.m_tbl_NpcMob[en.m_dwNpcTblID].wDlgType;
                        }

                        // Npc는 한명이므로 이 이후의 처리는 할 필요가 없다
                        break;
                    }
                    else if(en.GetType() == typeof(EntityPlayer)) 
                    {
                        myPlayer.clickEntity = en as EntityPlayer;
                        // 피킹된 Entity 를 할당 하고 함수를 탈출함 - 이후의 충돌처리는 할 필요가 없음
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Searches ObjectMgr rather than Mgr, so only table-placed NPCs and monsters can be returned.
    /// clickEntity is cleared whenever the ray hits anything.
    /// </summary>
    public Entity GetPickingEntity()
    {
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);   // 피킹을 위해서 camera 로 레이 발사
        RaycastHit hit;     // Ray 가 충돌한 곳은 피킹
            
        if(Physics.Raycast(ray, out hit, Mathf.Infinity))   // 충돌했다면
        {
            // (피킹) 사이드 패널을 뜨게 해주면서 현재 피킹된 엔티티는 clickEntity 에 담음 
            myPlayer.clickEntity = null;
         
            foreach( Entity en in ObjectMgr.Values )
            {
                if( hit.collider == en.m_Collider )
                {       // 제일 첫번째로 충돌한 Entity 가 피킹엔티티가 됨
                    // Npc 는 Npc를 리턴 Monster면 Monster를 리턴
                    if(en.GetType() == typeof(EntityNpc)) 
                    {
                        myPlayer.clickEntity = en;
                        return en;
                    }
                    else if(en.GetType() == typeof(EntityMonster)) 
                    {
                        myPlayer.clickEntity = en;
                        return en;
                    }
                }
            }
        }

        return null;
    }

    public void GetPickingInvite()
    {
    }

    /// <summary>
    /// Returns null without casting a ray when the send button is absent. Registered EntityMyself
    /// entries are checked first, then invited characters.
    /// </summary>
    public EntityMyself GetPickingPlayer()
    {

        if (UIManager.Inst.ngSendButton == null)
            return null;
        
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);   // 피킹을 위해서 camera 로 레이 발사
        RaycastHit hit;     // Ray 가 충돌한 곳은 피킹
        
            
        if(Physics.Raycast(ray, out hit, Mathf.Infinity))   // 충돌했다면
        {
            foreach( Entity pkEntity in Mgr.Values )
            {
                if( hit.collider == pkEntity.m_Collider )
                {       // 제일 첫번째로 충돌한 Entity 가 피킹엔티티가 됨
                    // Personal 차트에서만 사용자 찾기
                    if(pkEntity.GetType() == typeof(EntityMyself)) 
                    {
                        return pkEntity as EntityMyself;
                    }
                }
            }
            
            // 친구 초대꺼 피킹
            foreach( EntityMyself pkEntity in dicInviteChar.Values )
            {
                if (null == pkEntity)
                    continue;

                if( hit.collider == pkEntity.m_Collider ) 
                {   
                    return pkEntity;
                }
            }
        }
        return null;
    }
    
	void HideSendButton()
	{
		UIManager.Inst.ngSendButton.ShowButton(false, false);
	}
 
    /// <summary>
    /// Unknown socket ids are ignored; skin.box needs OnGUI to have set skin.
    /// </summary>
    public void SetChat(int sid, string strChat)
    {
        if( Mgr.ContainsKey( sid ) == true )
            Mgr[ sid ].SetChat( skin.box, strChat );
    }
    
    //이펙트 적용 파싱 부분.
    public void parserEntityBodyUp( revPck_ScheduleBodyUp pck )
    {
        // Copies the server's new body values onto the player and sets m_bAgeUpDirty so the change
        // is applied later. Entities that are not players are ignored.
        Entity pkEntity;
        if( Mgr.TryGetValue( pck.dwSID , out pkEntity ) )
        {    	    
            EntityPlayer pkChar = pkEntity as EntityPlayer;
            if( pkChar != null )
            {
                pkChar.m_userinfo.dwHeight = pck.dwHeight;
                pkChar.m_userinfo.dwWeight = pck.dwWeight;
                pkChar.m_bAgeUpDirty = true;
                pkChar.nWeight = pck.dwWeight; 
               
                pkChar.m_nLastHeight = pck.dwLastHeight;
                pkChar.m_nLastWeight = pck.dwLastWeight;
            }
        }
    }

    public void EntityAgeUpEvent()
    {
        // The dirty flag is cleared before sending, so the request goes out once per age-up. It
        // stays pending while any of the three schedule slots is non-zero.
        if( Managers.FamilyData.child.bAgeUpDirty == true )
        {
            // 하나라도 스케줄 진행 중이면 패스한다.
            if( Managers.FamilyData.dwSchedule1 != 0 ||
                Managers.FamilyData.dwSchedule2 != 0 ||
                Managers.FamilyData.dwSchedule3 != 0 )
                return;
                
            Managers.FamilyData.child.bAgeUpDirty = false;
            Managers.Packet.sendScheduleBodyUp();
        }
    }

    // 리소스 필터링 함수
    public bool IsValidResource()
    {
        // 메인 카메라가 존재하지 않을 경우 리소스 체크를 하지 않는다.
        if (false == Camera.main)
            return false;
        
        // Renders one frame of the main camera into a 128x128 temporary target. The bottom-left
        // pixel is then read back, and the check passes only if that pixel is not pure black.
        var tempRT = RenderTexture.GetTemporary(128, 128);
        Camera.main.targetTexture = tempRT;
        Camera.main.Render();
        Camera.main.targetTexture = null;

        // ReadPixels reads from the active render texture, so the target must be made active
        // before the read and reset afterwards.
        RenderTexture.active = tempRT;
        var tempTex = new Texture2D(128, 128);

        tempTex.ReadPixels(new Rect(0, 0, 128, 128), 0, 0);
        tempTex.Apply();

        RenderTexture.active = null;
        tempRT.Release();

        if (tempTex.GetPixel(0, 0) != Color.black)
            return true;

        return false;
    }

    /// <summary>
    /// Each queued entry is built only if its position id is not already in ObjectMgr and both its
    /// NPC and position table rows exist. Entries failing these checks are dropped, since the queue
    /// is emptied at the end.
    /// </summary>
    public void CreateReadyNpcObject()
    {
        foreach(ObjectNpcInfo npcInfo in readyNpcList)
        {
            if( Instance.ObjectMgr.ContainsKey( npcInfo.dwPosTbl ) == false )
            {
                GameTableStruct.NPCMOB_TABLE tbl;

                if( Managers.table.m_tbl_NpcMob.TryGetValue(npcInfo.dwNpcTbl, out tbl) == true )
                {
                    GameTableStruct.NPC_POS_TABLE pos_tbl;
                    if( Managers.table.m_tbl_NpcPos.TryGetValue(npcInfo.dwPosTbl, out pos_tbl) == true )
                    {
                       // NPCs are created with socket id 0 and registered only in ObjectMgr and
                       // listNpcObject, not in Mgr.
                       EntityNpc pkObj= new EntityNpc( 0, npcInfo.dwNpcTbl, npcInfo.dwPosTbl );
                       // 필드 또는 GP 상점에 NPC 출력할 Prefab 이름.
                       bool bRet = pkObj.EntityNpcBuild( tbl.szName, tbl.szModelName, new Vector3(pos_tbl.fX, pos_tbl.fY, pos_tbl.fZ), new Vector3(0.0f, pos_tbl.wDirection, 0.0f), pos_tbl.fScale );
                    
                       pkObj.SetNpcObjStatus( npcInfo.byState );

                       Instance.ObjectMgr[ npcInfo.dwPosTbl ] = pkObj;
                       listNpcObject.Add( pkObj );
                    }
                }
            }
        }

        readyNpcList.Clear();
    }
    /// <summary>
    /// Builds every position-table row in the current zone whose bMOBType is 1 and that is not
    /// already placed. Calling it again adds only the missing monsters.
    /// </summary>
    public void CreateFieldMonster()
    {
        foreach( GameTableStruct.NPC_POS_TABLE struct_pos in Managers.table.m_tbl_NpcPos.Values )
        {
            if(struct_pos.wZoneID == Managers.Procedure.sCurZoneID )//zoneid
            {
                if( struct_pos.bMOBType == 1 )//몬스터 일때 / 1은 필드
                {
                    if( Instance.ObjectMgr.ContainsKey( struct_pos.wID ) == false )
                    {
                        // 14.06.24 - 몬스터의 Model을 인게임에 붙일수 있는 상태
                        GameTableStruct.NPCMOB_TABLE tbl;
                        if( Managers.table.m_tbl_NpcMob.TryGetValue( (int)struct_pos.wNPCID , out tbl ) == true )
                        {
                            EntityMonster pkObj = new EntityMonster ( MONSTER_SID, struct_pos.wNPCID, struct_pos.wID );
                            // Set before the build so the monster's load callback switches it to
                            // the idle wait state, whether the asset arrives at once or later.
                            pkObj.m_bFieldWaitMonster = true;
                            bool bRet = pkObj.EntityMonsterBuild( tbl.szName, tbl.szModelName, new Vector3(struct_pos.fX, struct_pos.fY, struct_pos.fZ), new Vector3(0.0f, struct_pos.wDirection, 0.0f), struct_pos.fScale );
                            
                            Instance.ObjectMgr[ struct_pos.wID ] = pkObj;
                        }
                    }
                }
            }
        }
    }

    // 초대 리스트 관련
    //==============================================================
    // 초대된 전체 리스트 : Key : 친구 방에서의 초대 번호, Value : 캐릭터
	public Dictionary< int, EntityMyself > dicInviteChar = new Dictionary< int, EntityMyself >();

	// 초대된 전체 리스트를 얻는다.
    public Dictionary< int, EntityMyself > GetInviteList()
	{
		return dicInviteChar;
	}

	// 초대된 전체 인원수를 얻는다.
	public int GetInviteFriendCount()
	{
		return dicInviteChar.Count;
	}

	// 빈 방에 캐릭터가 들오올 경우
    public void DelInviteChar( EntityMyself player )
	{
        // The static flag is raised only for the duration of Dispose, so Dispose code can tell
        // this forced removal apart from other removals.
        bForceDispose = true;

		dicInviteChar.Remove( player.m_nInviteNum );
        player.Dispose();
        player = null;

        bForceDispose = false;

        // Once the last invitee leaves, the selection effect is switched off. It belongs to the
        // friend-room character when in a friend room, and to the local character otherwise.
        if (dicInviteChar.Count == 0)
        {
            EntityMyself selectView = null;
            if (Managers.FriendRoomData.bIsFrienRoom == true)
            {
                selectView = Managers.FriendRoomData.friendMyself;
            }
            else
            {
                selectView = GetEntityMySelf();
            }

            if (selectView != null)
            {
                selectView.selectUserFx.EnableFx(false);
            }
        }
	}

	// 전체 캐릭터가 나갈 경우
	public void DelInviteChar()
	{
        // Same flag bracketing and selection-effect shutdown as the single-character overload,
        // applied to every invitee; null slots are skipped.
        bForceDispose = true;

        foreach( EntityMyself pkEntity in dicInviteChar.Values )
		{
            if( pkEntity != null )
			{
                pkEntity.Dispose();
			}
		}
		dicInviteChar.Clear();

        bForceDispose = false;


        EntityMyself selectView = null;
        if (Managers.FriendRoomData.bIsFrienRoom == true)
        {
            selectView = Managers.FriendRoomData.friendMyself;
        }
        else
        {
            selectView = GetEntityMySelf();
        }

        if (selectView != null)
        {
            selectView.selectUserFx.EnableFx(false);
        }
	}
	
	// 캐릭터 초대 리스트에 추가
	public void InsertInviteChar( int inviteNum , EntityInvitePlayer player )
	{
        // The selection effect is turned on only when the first invitee arrives. Dictionary.Add
        // throws if inviteNum is already present.
        if (dicInviteChar.Count == 0)
        {
            EntityMyself selectView = null;
            if (Managers.FriendRoomData.bIsFrienRoom == true)
            {
                selectView = Managers.FriendRoomData.friendMyself;
            }
            else
            {
                selectView = GetEntityMySelf();
            }

            if (selectView != null)
            {
                selectView.selectUserFx.EnableFx(true);
            }
        }

        dicInviteChar.Add( inviteNum, player );
	}
	
	// 캐릭터 바꿈
    public void SetInviteChar(int inviteNum, EntityMyself player)
	{
        // Indexer assignment adds or overwrites without disposing a replaced character.
        dicInviteChar[ inviteNum ] = player;
	}

    //=============================================================

    public void MouseOverEntity()
    {
        Component currentComponent = Managers.Procedure.CurrentComponent;

        // Hover handling runs when there is no current component, or when the state is named
        // GameField or GameRoom.
        if (currentComponent != null &&
             ((Managers.Procedure.CurrentState.name != "GameField") && (Managers.Procedure.CurrentState.name != "GameRoom")))        
            return;

        if (Camera.main)
        {
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);   // 피킹을 위해서 camera 로 레이 발사
            RaycastHit hit;     // Ray 가 충돌한 곳은 피킹
            bool Find = false;

            if(Physics.Raycast(ray, out hit, Mathf.Infinity))   // 충돌했다면
            {
                //PickingEvent 쪽에서 myPlayer.clickEntitiy를 사용하여 충돌한 엔터티의 클래스를 뽑아오는데
                //마우스오버에서도 어차피 캐릭터들의 정보를 보여주므로 myPlayer 가 있는지 체크하고 Entity를 다시 저장
                if(myPlayer != null ) myPlayer.clickEntity = null;

                // The local character is skipped so it never takes hover focus. The previous focus
                // is released before the new one is set, even when the same entity is hovered
                // again.
                foreach( Entity pkEntity in Mgr.Values )
                {
                    if( pkEntity is EntityMyself )
                    {
                        continue;
                    }
                    else if( hit.collider == pkEntity.m_Collider )
                    {   
                        Find= true;

                        if (mMouseOverEntity != null)
                            mMouseOverEntity.UnFocusEntity();

                        mMouseOverEntity = pkEntity;
                        mMouseOverEntity.SetFocusEntity();
                        break;
                    }
                }

                // A ray that hits a collider belonging to no registered entity clears the focus in
                // the same way as a miss.
                if(!Find) //Entity가 존재하지 않는다면 Focus 에디터를 Off
                {
                    if(mMouseOverEntity != null )
                    {
                        mMouseOverEntity.UnFocusEntity();
                        mMouseOverEntity = null;
                    }
                }
            }
            else //Entity가 없다면 Focus 에디터를 Off
            {
                if(mMouseOverEntity != null )
                {
                    mMouseOverEntity.UnFocusEntity();
                    mMouseOverEntity = null;
                }
                    
            }
        }
    }

	public bool IsInviteChar( string account, string name )
	{
		return false;
	}

    /// <summary>
    /// Queued NPC spawn request pairing a position-table id with an NPC table id and an initial
    /// state byte for SetNpcObjStatus.
    /// </summary>
    public class ObjectNpcInfo
    {
        public int dwPosTbl;
       
        public int dwNpcTbl;
        
        public byte byState;
        public ObjectNpcInfo( int dwPosTbl, int dwNpcTbl, byte byState )
        {
            this.dwPosTbl = dwPosTbl;
            this.dwNpcTbl = dwNpcTbl;
            this.byState = byState;
        }
    }
}
