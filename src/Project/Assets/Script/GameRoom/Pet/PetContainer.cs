/*
 * Keeps the game room's pets as one record per inventory slot, holding the spawned model, its
 * collider, its idle and touch clip names, its touch sound and a floating menu widget. Models,
 * clips and effects arrive through asynchronous loader callbacks, which fill in records that
 * CreatePetObj or AddPetObj has already registered. Update runs every frame: it returns finished
 * touch animations to idle, expires the level-up effect and turns a tap on a pet into TouchPet,
 * which opens the pet's menu and status panel. Food and friend-help data are held in separate
 * collections keyed by slot, and InitPetSNG pushes them into the menus.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetContainer
{
	/// <summary>
	/// Every model placed by GetPetPosition sits at this depth; only x and y come from the item
	/// value.
	/// </summary>
	private const float PET_POS_Z = 33.0f;

	// 펫 먹이 아이템 ID
	private const int PET_FOOD_INDEX_1 = 2005004;
	private const int PET_FOOD_INDEX_2 = 2005005;

	// 레벨업 FX 지속시간
	private const float FX_TIME = 5.5f;
	
	private Dictionary<short, PetContainerInfo> dicPetInfo = new Dictionary<short, PetContainerInfo>();					// 펫 리스트(key : slot, value : 펫 정보)
	private Dictionary<short, PetFood> dicPetFood = new Dictionary<short, PetFood>();									// 펫 먹이를 준 펫 리스트 (key : slot, value : 펫 먹이 정보)
	private List<PetHelp> listPetHelp = new List<PetHelp>();															// 펫 도우미를 해주는 펫 리스트

	private Vector3 vInitRot = new Vector3(0, 180, 0);																	// 펫 초기 회전값
	private Vector3 vInitScale = new Vector3(0.6f, 0.6f, 0.6f);															// 펫 초기 스케일값

	private PetContainerInfo _SelectInfo = null;																		// 선택한 펫

	/// <summary>
	/// These are defaults until SetFoodData finds the two food rows in the item table. AddPetFood
	/// copies the matching value into each new food entry.
	/// </summary>
	private int PET_FOOD_EXP_1 = 1000;																					// 펫 먹이 경험치 1
	private int PET_FOOD_EXP_2 = 2000;																					// 펫 먹이 경험치 2
	/// <summary>
	/// Durations are in seconds. GetFoodTime adds them to the current time to get an end timestamp.
	/// </summary>
	private int PET_FOOD_TIME_1 = 3600;																					// 펫 배고픔 지속시간 1
	private int PET_FOOD_TIME_2 = 7200;																					// 펫 배고픔 지속시간 2

	/// <summary>
	/// Only one level-up effect is tracked at a time. A new load replaces the reference and
	/// restarts the FX_TIME countdown kept in fDelta.
	/// </summary>
	private GameObject fxLevelUp = null;
	private bool		 bFXInvoke = false;
	private float		fDelta = 0;
	
	public PetContainer()
	{
	}
	
	public PetContainerInfo	GetSelectInfo()
	{
		return _SelectInfo;
	}
	/// <summary>
	/// Animation and effect upkeep run before the input checks, so they still advance on frames
	/// when a UI click or an open window makes the method return early.
	/// </summary>
	public void Update()
	{
		foreach(PetContainerInfo info in dicPetInfo.Values) 
		{
			if(info == null) continue;

			if(info.petObj)
			{
				if(info.petObj.animation)
				{
					if(info.petObj.animation.IsPlaying(info.szTouchAni))
					{
						// The switch happens 0.1 s before the touch clip ends so the crossfade to
						// idle starts while the clip is still playing. The wrap mode goes back to
						// Loop because TouchPet set it to Once.
						if(info.petObj.animation[info.szTouchAni].time >= info.petObj.animation[info.szTouchAni].length - 0.1f)
						{
							info.petObj.animation.clip = info.petObj.animation.GetClip(info.szIdleAni);
							
							if(info.petObj.animation.clip != null)
							{
								info.petObj.animation.wrapMode = WrapMode.Loop;
								info.petObj.animation.CrossFade(info.szIdleAni);
							}
						}
					}
				}
			}
		}

		// For example, with FX_TIME at 5.5 the effect is destroyed on the first frame where the
		// summed delta time passes 5.5 s after funcLevelUpFXLoad reset fDelta.
		if(bFXInvoke)
		{
			fDelta += Time.deltaTime;

			if(fDelta > FX_TIME)
			{
				DestroyFX();
				bFXInvoke = false;
			}
		}

		// No pet is touched while the room reports a UI click or while the animation-repeat or
		// emotion windows are visible.
		if( GameRoom.Inst.IsClickUI() ) return;

		if( UIManager.Inst.ngAniRepeatPlayer.gameObject.activeSelf )	return;
		if( UIManager.Inst.ngEmotion.gameObject.activeSelf )			return;

		// A touch ray must hit a pet collider and the mouse button must be released in the same
		// frame. CheckPetOver stores the hit pet in _SelectInfo before TouchPet reads it. A
		// selected player takes priority over pets.
		if( CheckPetOver() && Input.GetMouseButtonUp(0) )
		{
			if( GameRoom.Inst.GetSelectPlayer() != null )
				return;

			TouchPet( _SelectInfo );
		}
	}
	public void OnGUI(GUISkin skin)
	{
	}

	/// <summary>
	/// Returns true when the UI camera ray hits an object whose parent name contains neither
	/// "Camera" nor "Emotion"; hits without a parent count as false.
	/// </summary>
	private bool CheckUIHit()
	{
		RaycastHit hit;

		if(UICamera.Raycast(Input.mousePosition, out hit))
		{
			if( hit.transform.parent != null )
			{
				if( !hit.transform.parent.gameObject.name.Contains("Camera") && !hit.transform.parent.gameObject.name.Contains("Emotion") ) return true;
			}
		}

		return false;
	}
	/// <summary>
	/// Uses only the first touch, so it returns false when there are no touches. The ray must
	/// produce more than one hit, and the first hit in array order whose collider belongs to a pet
	/// wins. _SelectInfo keeps its last value whenever this returns false.
	/// </summary>
	private bool CheckPetOver()
	{
		if(Input.touchCount > 0)
		{
			if(Camera.main)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
				RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);

				if( hits.Length > 1 )
				{
					for (int i = 0; i < hits.Length; i++)
					{
						foreach(PetContainerInfo info in dicPetInfo.Values)
						{
							if(info == null) 						continue;
							if(info.collider == null)				continue;
							if(hits[i].collider == info.collider)
							{
								_SelectInfo = info;
								return true;
							}
						}
					}
				}
			}
		}

		return false;
	}

	public bool Contains( short slot )
	{
		return dicPetInfo.ContainsKey(slot);
	}
	public PetContainerInfo GetPetInfo( short slot )
	{
		if( dicPetInfo.ContainsKey(slot) )
			return dicPetInfo[slot];

		return null;
	}
	/// <summary>
	/// Takes a model spawned elsewhere. An existing slot has its old model destroyed and replaced.
	/// A new slot is registered only if the inventory holds an item there, so an unknown slot ends
	/// with no record and no setup.
	/// </summary>
	public void AddPetObj( short slot, GameObject go, ePetType petType )
	{
		// 해당 슬롯에 펫 정보가 존재할 경우
		if( dicPetInfo.ContainsKey(slot) )
		{
			RemovePetObject(slot);

			dicPetInfo[slot].petObj = go;
		}
		// 해당 슬롯에 펫 정보가 없을 경우
		else
		{
			// The record is built from the inventory item, so later lookups such as IsFlyingPet
			// and SetPetStatus find the same slot.
			if( EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(slot) )
			{
				PetContainerInfo info = new PetContainerInfo(slot, EntityMgr.Instance.playerInventory.PetItemList[slot] );

				dicPetInfo.Add( slot, info );

				dicPetInfo[slot].petObj = go;
			}
		}

		// 펫 초기화
		if( dicPetInfo.ContainsKey(slot) && dicPetInfo[slot] != null )
		{
			if( dicPetInfo[slot].petObj )
			{
				// Land pets are snapped to ground height. The shadow check further down then
				// always passes for them.
				if( petType == ePetType.LandPet )
				{
					Vector3 trans = dicPetInfo[slot].petObj.transform.position;

					dicPetInfo[slot].petObj.transform.position = new Vector3(trans.x, 0.0f, trans.z);
				}

				SetSound( dicPetInfo[slot] );													// 펫 사운드 효과 설정
				// The flying flag comes from the caller's pet type here, while
				// funcPetLoadCompleted derives it from the pet table.
				SetCollider(dicPetInfo[slot], petType == ePetType.FlyPet);							// 펫 충돌체 설정
				PetAnimationLoad( dicPetInfo[slot] );											// 펫 에니메이션 로드

				if( dicPetInfo[slot].petObj.transform.position.y < 0.1f )
				{
					ShadowSetting( dicPetInfo[slot].petObj );									// 펫 그림자 설정
				}

				AddPetSNG(dicPetInfo[slot]);													// 펫 메뉴 추가
			}
		}
	}
	/// <summary>
	/// Destroys only the model and leaves the record and its menu in the dictionary. Callers either
	/// replace the record or remove it afterwards.
	/// </summary>
	private void RemovePetObject( short slot )
	{
		if( dicPetInfo.ContainsKey(slot) )
		{
			GameObject.Destroy( dicPetInfo[slot].petObj );
		}
	}

	/// <summary>
	/// When the slot is taken, the old model is destroyed before the new record replaces the old
	/// one.
	/// </summary>
	public void AddPetInfo( short slot, PetContainerInfo _info )
	{
		// 해당 슬롯에 펫 정보가 존재할 경우 - 덮어쓰기함
		if( dicPetInfo.ContainsKey(slot) )
		{
			RemovePetObject(slot);

			dicPetInfo[slot] = _info;
		}
		// 해당 슬롯에 펫 정보가 없을 경우
		else
		{
			dicPetInfo.Add( slot, _info );
		}
	}
	/// <summary>
	/// Tears down in three steps: the model, then the menu widget, then the dictionary entry. The
	/// entry goes last because DestroyPetSNG looks the slot up.
	/// </summary>
	public void RemovePet( short slot )
	{
		if( dicPetInfo.ContainsKey(slot) )
		{
			RemovePetObject(slot);
			DestroyPetSNG(slot);

			dicPetInfo.Remove( slot );
		}
	}
	/// <summary>
	/// InitAllPetPosition already clears, so the first clear repeats work. InitPetSNG runs before
	/// the model loads finish; funcPetLoadCompleted places each menu once its model exists.
	/// </summary>
	public void UpdatePetPosition()
	{
		ClearAllPetObjs();
		InitAllPetPosition();
		InitPetSNG();
	}
	/// <summary>
	/// Empties the dictionary as well as destroying objects, so every slot must be registered
	/// again, for example through CreatePetObj.
	/// </summary>
	public void ClearAllPetObjs()
	{
		foreach(PetContainerInfo info in dicPetInfo.Values) 
		{
			if(info == null) continue;

			if(info.petObj)
			{
				GameObject.Destroy(info.petObj);
				info.petObj = null;
			}

			if(info.ngPetSNG)
			{
				GameObject.Destroy(info.ngPetSNG.gameObject);
				info.ngPetSNG = null;
			}
		}

		dicPetInfo.Clear();
	}
	public void HideAllPetSNG()
	{
		SetActiveAllSNG(false);
	}
	public void ReActiveAllPetSNG()
	{
		SetActiveAllSNG(true);
	}
	private void SetActiveAllSNG( bool bActive )
	{
		foreach(PetContainerInfo info in dicPetInfo.Values) 
		{
			if(info == null) continue;

			if( info.ngPetSNG )
			{
				info.ngPetSNG.gameObject.SetActive( bActive );
			}
		}
	}
	public void HideAllObjects()
	{
		SetActiveAllObjects(false);
	}
	public void ReActiveAllObjects()
	{
		SetActiveAllObjects(true);
	}
	private void SetActiveAllObjects( bool bActive )
	{
		foreach(PetContainerInfo info in dicPetInfo.Values) 
		{
			if(info == null) continue;

			if( info.petObj )
			{
				info.petObj.SetActive( bActive );

				// The idle clip is restarted each time pets are shown again.
				if( bActive )
				{
					// 펫에게 Idle 애니메이션 재생
					info.petObj.animation.Play( info.szIdleAni );
				}
			}

			if(info.ngPetSNG)
			{
				info.ngPetSNG.gameObject.SetActive( bActive );
			}
		}
	}

	/// <summary>
	/// Rebuilds the room pets from the inventory.
	/// </summary>
	public void InitAllPetPosition()
	{
		// 펫 풍선을 제거한다.
		ClearAllPetObjs();

		foreach( KeyValuePair<short, EquipItem> item in EntityMgr.Instance.playerInventory.PetItemList )
		{
			// The equipped pet's slot is skipped; CheckRemovePet treats that slot as an EntityPet.
			// Slots of 30 and above are also skipped.
			if(item.Key != Managers.FamilyData.byEquipPetSlot && item.Key < 30)
				InitPetPosition( item.Key, item.Value );
		}
	}
	private void InitPetPosition( short slot, EquipItem item )
	{
		if( item == null )	return;
		
		PetContainerInfo _info = new PetContainerInfo( slot, item );

		CreatePetObj( _info );
	}
	/// <summary>
	/// The record and its menu are registered immediately, while the model arrives later in
	/// funcPetLoadCompleted. Until then petObj is empty and the position and collider steps cannot
	/// run. Items missing from the item table are neither loaded nor registered.
	/// </summary>
	public void CreatePetObj( PetContainerInfo _info )
	{
		if(_info == null) return;

		// 게임룸에서 펫으로 나와야하는 펫인지 체크
		if( IsGameRoomPet(_info.item) )
		{
			GameTableStruct.ITEM_TABLE info = null;
			if( Managers.table.m_tbl_Item.TryGetValue((int)_info.item.dwItemID, out info) )
			{	
				AssetBundleManager.ObjectLoader.LoadObject( info.szItemModelName, new LoadCompleted(funcPetLoadCompleted), _info );
				AddPetInfo( _info.slot, _info );
				AddPetSNG(_info);
			}
		}
	}

	/// <summary>
	/// Values below 100 in magnitude give zero after dividing by 100, so such items are not shown
	/// in the room. For example, 45 gives false and 12302178 gives true.
	/// </summary>
	private bool IsGameRoomPet( EquipItem item )
	{
		bool res = false;
		if( item == null )	return res;

		if(item.dwPosEnchant / 100 == 0)
		{
			res = false;
		}
		else
		{
			res = true;
		}		
		
		return res;
	}

	// 펫 개수 체크 및 제거
	public void CheckRemovePet( byte byType, short sSlot )
	{
		// Type values other than 1 do nothing. With type 1, a slot whose item count reached zero,
		// or a slot no longer in the inventory, is removed. The equipped slot disposes the pet
		// entity instead of a room record.
		if( byType == 1 )
		{
			// 펫 개수 체크
			if(EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(sSlot))
			{
				EquipItem item = EntityMgr.Instance.playerInventory.PetItemList[sSlot];
				if(item != null)
				{
					if(item.sItemCount == 0)
					{
						if(sSlot == Managers.FamilyData.byEquipPetSlot)
						{
							EntityPet entity = EntityMgr.Instance.GetEntityPet();
							if(entity != null)
								entity.Dispose();
						}
						else
						{
							RemovePet(sSlot);
							InitPetSNG();
						}
					}
				}
			}
			else if(sSlot == Managers.FamilyData.byEquipPetSlot)
			{
				EntityPet entity = EntityMgr.Instance.GetEntityPet();
				if(entity != null)
					entity.Dispose();
			}
			else
			{
				RemovePet(sSlot);
				InitPetSNG();
			}
		}
	}
	public void ForceRemovePet(short sSlot)
	{
		RemovePet(sSlot);
		InitPetSNG();
	}

	/// <summary>
	/// param is the PetContainerInfo passed to LoadObject. If the result is not a Unity object, the
	/// record stays without a model.
	/// </summary>
	private void funcPetLoadCompleted( object res, object param ) 
	{
		PetContainerInfo _info = (PetContainerInfo)param;

		if (res as UnityEngine.Object != null) 
		{
			_info.petObj = GameObject.Instantiate(res as UnityEngine.Object) as GameObject;

			if(_info.petObj)
			{
				_info.petObj.transform.position = GetPetPosition(_info.item);
				_info.petObj.transform.localEulerAngles = vInitRot;
				_info.petObj.transform.localScale = GetTableScale(_info.item);
				
				SetSound( _info );													// 펫 사운드 효과 설정
				// The flying flag is read from the pet table by inventory slot rather than from a
				// pet type.
				SetCollider(_info, IsFlyingPet(_info.slot));						// 펫 충돌체 설정
				PetAnimationLoad( _info );											// 펫 에니메이션 로드
				InitSNGPosition( _info );											// 펫 메뉴창 초기 위치 설정

				if( _info.petObj.transform.position.y < 0.1f )
				{
					ShadowSetting( _info.petObj );									// 펫 그림자 설정
				}
			}
		}
	}

	private void SetSound( PetContainerInfo _info )
	{
		if(_info == null) return;

		if(_info.item != null)
		{
			// Every pet table row is scanned without stopping, so when several rows match, the
			// last one's sound wins.
			foreach (GameTableStruct.PET_TABLE tableData in Managers.table.m_tbl_Pet.Values)
			{
				if( tableData.dwPetID == _info.item.dwItemID )
				{
					_info.szSound = tableData.sPetTouchOgg;
				}
			}
		}
	}
	/// <summary>
	/// An existing CapsuleCollider is kept unchanged. Only a newly added one gets its centre and
	/// height set here.
	/// </summary>
	private void SetCollider( PetContainerInfo _info, bool bFlyingPet )
	{
		if(_info != null)
		{
			if(_info.petObj)
			{
				// 펫 충돌체 설정
				_info.collider = _info.petObj.GetComponent<CapsuleCollider>();

				if(_info.collider == null)
				{
					_info.collider = _info.petObj.AddComponent<CapsuleCollider>();

					// The centre is offset from the pet's current y. For example, a flying pet at
					// y 0.25 gets a centre at 1.25, while one at y 0 gets 1.6. Land pets always
					// get 0.5.
					if( bFlyingPet )
					{
						if( _info.petObj.transform.position.y > 0.1f )
							_info.collider.center = new Vector3(0, _info.petObj.transform.position.y + 1.0f, 0);					// 충돌체 위치 변경
						else
							_info.collider.center = new Vector3(0, _info.petObj.transform.position.y + 1.6f, 0);					// 충돌체 위치 변경
					}
					else
					{
						_info.collider.center = new Vector3(0, 0.5f, 0);														// 충돌체 위치 변경
					}

					_info.collider.height = 1.5f;																				// 충돌체 크기 변경
				}
			}
		}
	}
	/// <summary>
	/// Clip names come from the instance name. For example, "Cat1_00_00(Clone)" loses the suffix to
	/// give "Cat1", then loses its last character to give "Cat", which yields "Cat_IdleAll" and
	/// "Cat_Idle02". The name must be non-empty after the replace, or Remove throws.
	/// </summary>
	private void PetAnimationLoad( PetContainerInfo _info )
	{
		string szIdleAni = string.Empty;
		string szTouchAni = string.Empty;

		szIdleAni = _info.petObj.name.Replace("_00_00(Clone)", string.Empty);
		szIdleAni = szIdleAni.Remove(szIdleAni.Length - 1);

		szTouchAni = szIdleAni;

		szIdleAni += "_IdleAll";
		szTouchAni += "_Idle02";

		// 펫 Idle 에니메이션
		_info.szIdleAni = szIdleAni;
		_info.szTouchAni = szTouchAni;

		// 펫 Idle 에니메이션 로드
		LoadAnimation( szIdleAni, _info.petObj );
	}
	/// <summary>
	/// Adds an Animation component when the model has none. The wrap mode is set to Loop before the
	/// clip is looked up, so a clip loaded later through funcClipLoadCompleted also loops.
	/// </summary>
	private void LoadAnimation(string name, GameObject go)
	{
		if( go != null )
		{
			Animation com = go.GetComponent<Animation>();

			if(com == null) com = go.AddComponent<Animation>();

			com.wrapMode = WrapMode.Loop;
			com.clip = com.GetClip( name );

			// A clip not already on the component is fetched by name through the loader, with the
			// model passed along as the callback parameter.
			if( com.clip == null )
				AssetBundleManager.ObjectLoader.LoadObject( name, new LoadCompleted(funcClipLoadCompleted), go );
			else
				com.Play();
		}
	}

	/// <summary>
	/// Registers the loaded clip on the model under the clip's own name and plays it. The model
	/// must still have its Animation component, or nothing happens.
	/// </summary>
	private void funcClipLoadCompleted( object res, object param ) 
	{
		AnimationClip clip = res as AnimationClip;

		if (clip != null) 
		{
			GameObject go = (GameObject)param;

			if(go != null)
			{
				if(go.animation != null)
				{
					go.animation.AddClip(clip, clip.name);
					go.animation.Play(clip.name);
				}
			}
		}
	}

	/// <summary>
	/// Places the shadow prefab as a child just above the model's origin so it follows the pet.
	/// </summary>
	private void ShadowSetting( GameObject go )
	{
		GameObject _goShadow = GameObject.Instantiate( Resources.Load("Data/Loader/blob", typeof(GameObject)) ) as GameObject;

		if( _goShadow )
		{
			_goShadow.transform.parent = go.transform;
			_goShadow.transform.localPosition = new Vector3(0, 0.02f, 0);
		}
	}
	/// <summary>
	/// The touch clip plays once and ends with either an immediate play or an asynchronous load.
	/// Update later crossfades back to idle. While the touch clip is still playing, a repeated tap
	/// does not restart it or its sound, but the menu and status steps still run.
	/// </summary>
	private void TouchPet( PetContainerInfo _info )
	{
		if(_info == null) return;

		if(_info.petObj)
		{
			Animation com = _info.petObj.GetComponent<Animation>();

			if(com == null) com = _info.petObj.AddComponent<Animation>();

			if(com.IsPlaying(_info.szTouchAni) == false)
			{
				com.wrapMode = WrapMode.Once;
				com.clip = com.GetClip( _info.szTouchAni );

				if( com.clip == null )
					AssetBundleManager.ObjectLoader.LoadObject( _info.szTouchAni, new LoadCompleted(funcTouchClipLoadCompleted), _info );
				else
				{
					com.Play( _info.szTouchAni );							// 펫 터치 애니메이션 재생

					Managers.Audio.Play(_info.szSound);						// 펫 터치 사운드 효과 재생
				}
			}
		}

		// 펫이 도움을 줌
		if(EntityMgr.Instance.petContainer != null)
		{
			// Every menu is refreshed with food, friend and position data before this pet's menu
			// switches state.
			EntityMgr.Instance.petContainer.InitPetSNG();
		}

		// 선택된 펫이 비행형태인지 확인
		bool bFlyingPet = IsFlyingPet( _info.slot );
		if(_info.ngPetSNG)
		{
			// A menu in the friend-help state keeps that state, so the help display is not
			// replaced by the normal menu.
			if(_info.ngPetSNG.GetState() != ePetState.FriendHelp)
			{
				_info.ngPetSNG.SetFlyingPet(bFlyingPet);							// 펫 메뉴 비행 여부 설정
				_info.ngPetSNG.SetState(ePetState.Menu);							// 펫 메뉴 상태 설정
			}
		}

		SetPetStatus( _info, bFlyingPet );
	}

	/// <summary>
	/// Closes the selected pet's menu, then the shared status and menu windows, which are closed
	/// even when no pet is selected.
	/// </summary>
	public void PetSelectRelease()
	{
		if(_SelectInfo != null)
		{
			PetContainerInfo _info = EntityMgr.Instance.petContainer.GetPetInfo(_SelectInfo.slot);
			if(_info != null)
			{
				if(_info.ngPetSNG != null)
				{
					_info.ngPetSNG.funcClose(null);
				}
			}
			_SelectInfo = null;
		}

		if(UIManager.Inst.ngPetStatus)
		{
			UIManager.Inst.ngPetStatus.funcClose(null);
		}

		if(UIManager.Inst.ngPetSNGMenu)
		{
			UIManager.Inst.ngPetSNGMenu.funcClose(null);
		}
	}

	// 선택한 펫이 비행 타입일 경우 true
	private bool IsFlyingPet( short slot )
	{
		// Returns true only when the slot has an inventory item whose pet table row has move type
		// 2.
		bool bFlyingPet = false;

		if(EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(slot))
		{
			EquipItem item = EntityMgr.Instance.playerInventory.PetItemList[slot];
			if(item != null)
			{
				foreach (GameTableStruct.PET_TABLE tableData in Managers.table.m_tbl_Pet.Values)
				{
					if( tableData.dwPetID == item.dwItemID && tableData.dPetMoveType == 2 )		// 펫 비행 타입이면
					{
						bFlyingPet = true;
						break;
					}
				}
			}
		}

		return bFlyingPet;
	}

	// 펫 상태 표시
	private void SetPetStatus( PetContainerInfo _info, bool bFlyingPet )
	{
		if(UIManager.Inst.ngPetStatus)
		{
			UIManager.Inst.ngPetStatus.gameObject.SetActive(true);
			// Item id, level and experience are shown only when the pet panel exists. The status
			// window is positioned even without it.
			if(UIManager.Inst.ngPetPanel)
			{
				// 선택된 펫을 서버에서 가져와서 설정
				if(EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(_info.slot))
				{
					EquipItem item = EntityMgr.Instance.playerInventory.PetItemList[_info.slot];
					if(item != null)
					{
						UIManager.Inst.ngPetStatus.SetStatus(item.dwItemID, item.byLevel, item.dwExp);
					}
				}
			}

			if(_info.petObj)
			{
				UIManager.Inst.ngPetStatus.SetPosition(_info.petObj.transform.position, bFlyingPet);
			}
		}
	}
	/// <summary>
	/// Finds the record by its stored slot rather than by dictionary key and stops at the first
	/// match.
	/// </summary>
	public void SetPetStatus( short slot )
	{
		foreach(PetContainerInfo info in dicPetInfo.Values) 
		{
			if(info == null) continue;

			if(info.slot == slot)
			{
				SetPetStatus( info, IsFlyingPet(slot) );
				break;
			}
		}
	}

	/// <summary>
	/// param is the PetContainerInfo, so the touch sound plays together with the clip loaded late.
	/// </summary>
	private void funcTouchClipLoadCompleted( object res, object param ) 
	{
		AnimationClip clip = res as AnimationClip;

		if (clip != null) 
		{
			PetContainerInfo _info = (PetContainerInfo)param;

			if( _info != null && _info.petObj != null )
			{
				if(_info.petObj.animation != null)
				{
					_info.petObj.animation.AddClip(clip, clip.name);
					_info.petObj.animation.Play(clip.name);

					Managers.Audio.Play(_info.szSound);
				}
			}
		}
	}

	/// <summary>
	/// The previous food entries are cleared even when the new list is null. Two entries with the
	/// same slot make Dictionary.Add throw.
	/// </summary>
	public void SetFoodList( List<PetFood> listFood )
	{
		dicPetFood.Clear();
		if(listFood == null) return;

		for(int i = 0; i < listFood.Count; ++i)
		{
			if(listFood[i] != null)
			{
				dicPetFood.Add( (short)listFood[i].bySlot, listFood[i] );
			}
		}
	}
	/// <summary>
	/// Each pet that has a menu gets its food end time and experience, or zeros when no food entry
	/// has its slot. The food constants, friend icons and menu positions are then refreshed.
	/// </summary>
	public void InitPetSNG()
	{
		foreach(KeyValuePair<short, PetContainerInfo> itor in dicPetInfo)
		{
			bool bFind = false;
			if(itor.Value == null || itor.Value.ngPetSNG == null) continue;

			foreach(KeyValuePair<short, PetFood> info in dicPetFood)
			{
				if(info.Value != null)
				{
					if(info.Value.bySlot == itor.Value.slot)
					{
						itor.Value.ngPetSNG.SetData( info.Value.bySlot, info.Value.dwTime, info.Value.dwExp );
						bFind = true;
						break;
					}
				}
			}

			if(!bFind)
			{
				itor.Value.ngPetSNG.SetData( itor.Key, 0, 0 );
			}
		}
		SetFoodData();
		SetHelpFriend();
        UpdatePetSNGPosition();
	}
	/// <summary>
	/// A row that is missing leaves the earlier value of its pair unchanged. Experience comes from
	/// dwSupplyCount and the duration in seconds from IBasicOptionValue01.
	/// </summary>
	private void SetFoodData()
	{
		// 소과
		GameTableStruct.ITEM_TABLE info = null;
		if( Managers.table.m_tbl_Item.TryGetValue(PET_FOOD_INDEX_1, out info) )
		{
			PET_FOOD_EXP_1 = (int)info.dwSupplyCount;
			PET_FOOD_TIME_1 = info.IBasicOptionValue01;
		}

		// 중과
		if( Managers.table.m_tbl_Item.TryGetValue(PET_FOOD_INDEX_2, out info) )
		{
			PET_FOOD_EXP_2 = (int)info.dwSupplyCount;
			PET_FOOD_TIME_2 = info.IBasicOptionValue01;
		}
	}
	/// <summary>
	/// Clones the menu template from the UI manager once per record and parents the clone under the
	/// UI camera. A record that already has a menu is left alone.
	/// </summary>
	public void AddPetSNG(PetContainerInfo _info)
	{
		if(_info == null) return;

		if(_info.ngPetSNG == null)
		{
            if (UIManager.Inst.ngPetSNG != null)
            {
                GameObject go = GameObject.Instantiate(UIManager.Inst.ngPetSNG.gameObject) as GameObject;
                if (go)
                {
                    NGPetSNG pet = go.GetComponent<NGPetSNG>();
                    if (pet)
                    {
                        _info.ngPetSNG = pet;
                        if (UIManager.Inst.uiCamera != null)
                        {
                            _info.ngPetSNG.transform.parent = UIManager.Inst.uiCamera.transform;
                        }
                        _info.ngPetSNG.gameObject.SetActive(true);
                    }
                }
            }
		}
	}
	public NGPetSNG GetPetSNG( short slot )
	{
		if( dicPetInfo.ContainsKey(slot) )
		{
			if(dicPetInfo[slot] != null)
			{
				if(dicPetInfo[slot].ngPetSNG)
				{
					return dicPetInfo[slot].ngPetSNG;
				}
			}
		}

		return null;
	}
	public void DestroyPetSNG( short slot )
	{
		if( dicPetInfo.ContainsKey(slot) )
		{
			if(dicPetInfo[slot].ngPetSNG)
			{
				GameObject.Destroy(dicPetInfo[slot].ngPetSNG.gameObject);
				dicPetInfo[slot].ngPetSNG = null;
			}
		}
	}
	/// <summary>
	/// Does nothing unless the slot has both a record and a menu. The stored entry replaces any
	/// earlier food for that slot.
	/// </summary>
	public void AddPetFood( short slot, int foodID )
	{
		if( dicPetInfo.ContainsKey(slot) )
		{
			if(dicPetInfo[slot].ngPetSNG)
			{
				PetFood _food = new PetFood();
				_food.bySlot = (byte)slot;

				// Neither branch sets experience or time for an unknown foodID.
				if(foodID == PET_FOOD_INDEX_1)
				{
					_food.dwExp = PET_FOOD_EXP_1;
					_food.dwTime = GetFoodTime(PET_FOOD_INDEX_1);
				}
				else if(foodID == PET_FOOD_INDEX_2)
				{
					_food.dwExp = PET_FOOD_EXP_2;
					_food.dwTime = GetFoodTime(PET_FOOD_INDEX_2);
				}

				if(dicPetFood != null)
				{
					if(!dicPetFood.ContainsKey( slot ))
					{
						dicPetFood.Add( slot, _food );
					}
					else
					{
						dicPetFood[slot] = _food;
					}
				}

				// dwTime is the absolute end moment from GetFoodTime, not a duration.
				dicPetInfo[slot].ngPetSNG.SetData( slot, _food.dwTime, _food.dwExp );
			}
		}
	}
	/// <summary>
	/// Returns the end of the feeding period as whole seconds counted from the fixed start moment.
	/// For example, food 1 with a duration of 3600 gives the current count plus 3600. An unknown id
	/// gives the current count.
	/// </summary>
	private int GetFoodTime( int foodID )
	{
		System.DateTime start = new System.DateTime(1970, 1, 1, 9, 0, 0);
        System.DateTime end = System.DateTime.Now;

        if (foodID == PET_FOOD_INDEX_1)
        {
            end = end.AddSeconds(PET_FOOD_TIME_1);
        }
        else if (foodID == PET_FOOD_INDEX_2)
        {
            end = end.AddSeconds(PET_FOOD_TIME_2);
        }

		return (int)(end - start).TotalSeconds;
	}

	/// <summary>
	/// The old list is emptied, and then the caller's list itself is kept by reference, so later
	/// removals in PetHelpCheck change that list.
	/// </summary>
	public void LoadPetHelp( List<PetHelp> listHelp )
	{
		listPetHelp.Clear();
		listPetHelp = listHelp;
	}
	/// <summary>
	/// Each menu's friend list is cleared first. Then an icon is added for every help entry with
	/// the pet's slot whose check flag is 0.
	/// </summary>
	private void SetHelpFriend()
	{
		if(listPetHelp == null) return;

		foreach(KeyValuePair<short, PetContainerInfo> itor in dicPetInfo)
		{
			if(itor.Value != null)
			{
				if(itor.Value.ngPetSNG != null)
				{
					itor.Value.ngPetSNG.ClearListHelpFriend();
				}
			}

			for(int i = 0; i < listPetHelp.Count; ++i)
			{
				if(itor.Value != null)
				{
					if(itor.Value.slot == listPetHelp[i].bySlot)
					{
						if(itor.Value.ngPetSNG != null)
						{
							if(listPetHelp[i].byCheck == 0)
							{
								itor.Value.ngPetSNG.SetFriendIcon(listPetHelp[i].szAccount, true);
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Plays the result effect on the slot's menu. Then it removes the first help entry whose
	/// account matches without regard to case and whose slot matches.
	/// </summary>
	public void PetHelpCheck( byte result, byte slot, string account )
	{
		if( dicPetInfo.ContainsKey((short)slot) )
		{
			if( dicPetInfo[((short)slot)].ngPetSNG )
			{
				dicPetInfo[((short)slot)].ngPetSNG.FriendCheckEffect(result);
			}
		}

		for(int i = 0; i < listPetHelp.Count; ++i)
		{
			if(listPetHelp[i] != null)
			{
				if(listPetHelp[i].szAccount.ToLower() == account.ToLower())
				{
					if(listPetHelp[i].bySlot == slot)
					{
						listPetHelp.Remove( listPetHelp[i] );
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Claiming food plays an effect, then resets the menu and forgets the food entry.
	/// PetFoodDelete does the same without the effect. Both do nothing when the pet has no menu.
	/// </summary>
	public void PetFoodGet( short slot )
	{
		if( dicPetInfo.ContainsKey(slot) )
		{
			if( dicPetInfo[slot].ngPetSNG )
			{
				dicPetInfo[slot].ngPetSNG.FoodGetEffect();
				dicPetInfo[slot].ngPetSNG.SetData( slot, 0, 0 );

				if(dicPetFood != null)
					dicPetFood.Remove(slot);
			}
		}
	}
	public void PetFoodDelete( short slot )
	{
		if( dicPetInfo.ContainsKey(slot) )
		{
			if( dicPetInfo[slot].ngPetSNG )
			{
				dicPetInfo[slot].ngPetSNG.SetData( slot, 0, 0 );
				
				if(dicPetFood != null)
					dicPetFood.Remove(slot);
			}
		}
	}
    /// <summary>
    /// Menus are positioned only for records that have both a model and a menu. Records still
    /// waiting for their model load are skipped.
    /// </summary>
    public void UpdatePetSNGPosition()
    {
        foreach( PetContainerInfo itor in dicPetInfo.Values )
        {
            if( itor == null )
                continue;

            InitSNGPosition( itor );
        }

    }
	private void InitSNGPosition( PetContainerInfo _info )
	{
		if( _info.petObj )
		{
			if( _info.ngPetSNG )
			{
				_info.ngPetSNG.SetFlyingPet( IsFlyingPet(_info.slot) );
				_info.ngPetSNG.SetPosition( _info.petObj.transform.position );
			}
		}
	}

	/// <summary>
	/// The last two decimal digits are dropped. The millions place and up give x, and the next two
	/// digits give y, capped at 0.3.
	/// </summary>
	private Vector3 GetPetPosition( EquipItem item )
	{
		Vector3 vPosition = Vector3.zero;

		if(item != null)
		{
			// For example, 12302178 becomes 12302100, x becomes 12300000, which is 1.23, and y is
			// 2100 / 10000, which is 0.21. The result is (1.23, 0.21, 33).
			int pos = item.dwPosEnchant / 100 * 100;
			
			int x = pos / 100000 * 100000;								// x좌표 추출
			float x1 = x / 10000000.0f;

			float y = ((pos - (x1 * 10000000.0f)) / 10000.0f);			// y좌표 추출
			// A value of 12345678 would give y 4.56, which is capped to 0.3.
			if( y > 0.3f )
				y = 0.3f;

			vPosition = new Vector3(x1, y, PET_POS_Z);						// z좌표는 33으로 고정한다.
		}

		return vPosition;
	}
	/// <summary>
	/// Uses the default 0.6 scale unless a pet position row matches the item id and the current
	/// scene name. The first such row wins.
	/// </summary>
	private Vector3 GetTableScale( EquipItem item )
	{
		Vector3 vScale = vInitScale;

		if(item != null)
		{
			foreach (GameTableStruct.PET_POS_TABLE tableData in Managers.table.m_tbl_PetPos.Values)
			{
				if( tableData.dwID == item.dwItemID )
				{
					// The scene match is a case-insensitive substring test, so a row whose scene
					// name is part of the current scene name also matches.
					if( AssetBundleManager.Instance.curScene.ToLower().Contains(tableData.szScene.ToLower()) )
					{
						vScale = new Vector3(tableData.fScale, tableData.fScale, tableData.fScale);
						break;
					}
				}
			}
		}

		return vScale;
	}

	/// <summary>
	/// Loads the effect only for a slot with a live model. The model is passed to the callback to
	/// supply the position.
	/// </summary>
	public void LevelUp( short slot )
	{
		if(dicPetInfo.ContainsKey(slot))
		{
			if(dicPetInfo[slot].petObj)
			{
				AssetBundleManager.ObjectLoader.LoadObject( "FX_LevelUP", new LoadCompleted(funcLevelUpFXLoad), dicPetInfo[slot].petObj );
			}
		}
	}
	private void funcLevelUpFXLoad( object res, object param ) 
	{
		if(res != null)
		{
			fxLevelUp = GameObject.Instantiate( (UnityEngine.Object)res ) as GameObject;

			if(fxLevelUp)
			{
				GameObject go = param as GameObject;
				if(go)
				{
					// The effect appears 0.3 above the pet model's local position, and the
					// five-and-a-half-second countdown starts from zero.
					fxLevelUp.transform.localPosition = go.transform.localPosition;
					fxLevelUp.transform.localPosition += new Vector3(0, 0.3f, 0);

					bFXInvoke = true;
					fDelta = 0;

					Managers.Audio.Play("G_Bas_Age");
				}
			}
		}
	}
	private void DestroyFX()
	{
		if( fxLevelUp )
		{
			GameObject.Destroy(fxLevelUp);
		}
	}
}
