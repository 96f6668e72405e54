/*
 * Draggable item for placing a pet. SetPetData loads the pet's model asynchronously, puts it near
 * the player and starts its idle animation. Dragging moves the model together with the item inside
 * fixed bounds. A drop sends the model's position, registers the model with the pet container, and
 * starts a short timer; when the timer ends, the placement view is closed through UIManager.
 */
using UnityEngine;

public class NGPetPositionItem : UIDragDropItem {
	
	public GameObject petModel = null;
	
	void OnEnable()
	{
		// Re-enables a collider that was left disabled and refreshes the attached UIButton's
		// colour, so the item accepts drags again when shown.
		if(null != collider && !collider.enabled)
		{
			collider.enabled = true;
			UIButton button = GetComponent<UIButton>();
			if(button)
				button.UpdateColor(true, true);
		}
	}
	
	public void SetPetData(NGPet data)
	{
		// Clears any running confirm countdown and the stored position before loading; fLandTime
		// sets the countdown length used after a drop.
		bConfirm = false;
		
		ngPet = data;
		fPosX = 0;
		fPosY = 0;
		
		fDelta = 0;
		fLandTime = 0.5f;
		CreateCharacter();
		
		
		gameObject.transform.localPosition = GetPosition();
	}
	
	void CreateCharacter()
	{
		if(null == ngPet) return;
		
		GameTableStruct.ITEM_TABLE petTable = null;
		// The model is loaded only when the pet's index has an item table row;
		// funcPetLoadCompleted receives the result.
		if(Managers.table.m_tbl_Item.TryGetValue(ngPet.dwIndex, out petTable))
		{
            AssetBundleManager.ObjectLoader.LoadObject(petTable.szItemModelName, funcPetLoadCompleted);			
		}
	}
	
	void DestroyCharacter()
	{
		if(petModel)
		{
			Destroy(petModel);	
		}
		
		
	}
	
	private bool bConfirm = false;
	private float fSavedPosY = 0;
	void ConfirmCharacter()
	{
		bConfirm 	= true;
		fDelta 		= fLandTime;
		
		if(petModel)
			fSavedPosY = petModel.transform.position.y;
	}
	
	private float 	INIT_POS_Y = 0.8f;
	private float 	INIT_POS_Z = 33;
	private Vector3 	vInitRot = new Vector3(0, 180, 0);
	private Vector3 	vInitScale = new Vector3(0.6f, 0.6f, 0.6f);
	
	/// <summary>
	/// Returns a point half a unit right of the player, at a fixed height and depth; without a
	/// player object it returns the origin.
	/// </summary>
	private Vector3 GetPosition()
	{
		Vector3 vPos = Vector3.zero;
		EntityMyself entityMe = EntityMgr.Instance.GetEntityMySelf();
		if( entityMe != null )
		{
			 if( entityMe.entityGO )
				vPos = new Vector3(entityMe.entityGO.transform.position.x+0.5f, INIT_POS_Y, INIT_POS_Z); 
		}
		
		return vPos;
	}
	
	private Vector3 GetTableScale()
	{
		// Uses the first pet-position row with this pet's index whose scene name appears in the
		// current scene name, ignoring case; otherwise the scale stays at 0.6.
		Vector3 vPos = vInitScale;
		
		if(null != ngPet)
		{
			foreach(var item in Managers.table.m_tbl_PetPos.Values)
			{
				if(item.dwID == ngPet.dwIndex)
				{
					if(AssetBundleManager.Instance.curScene.ToLower().Contains(item.szScene.ToLower()))
	   				{
						vPos = new Vector3(item.fScale, item.fScale, item.fScale); 
						break;
					}
				}
			}
		}
		return vPos;
	}
	
	void Update()
	{
		if(bConfirm)
		{
			// Counts down with RealTime.deltaTime. Land pets are held at y 0 on every frame and
			// once more when the timer ends.
			fDelta -= RealTime.deltaTime;
			
			if(null != ngPet)
			{
				if(petModel && ePetType.LandPet == ngPet.petType)
				{
					petModel.transform.position = new Vector3(petModel.transform.position.x, 
															 0, 
															 petModel.transform.position.z);
				}
			}
			
			if(fDelta <= 0)
			{
				bConfirm = false;
				
				if(petModel)
				{
					if(null != ngPet)
					{
						if(ePetType.LandPet == ngPet.petType)
						{
							petModel.transform.position = new Vector3(petModel.transform.position.x, 
																	 0, 
																	 petModel.transform.position.z);
						}
					}
				}
				
				// Closes the placement view once the countdown, 0.5 s as set by SetPetData,
				// reaches zero.
				UIManager.Inst.ngPetPosition.EndPosition();
			}
		}
	}
	
	private void funcPetLoadCompleted(object res, object param)
	{
		Object resPet = res as Object;
		if(resPet != null)
		{
            petModel = Object.Instantiate(resPet) as GameObject;
			if(petModel)
			{
				petModel.transform.position = GetPosition();
				if(null != ngPet)
				{
					// Fly pets are raised to y 0.4; others keep the player-based height from
					// GetPosition.
					if(ePetType.FlyPet == ngPet.petType)
					{
						Vector3 vPos = petModel.transform.position;
						petModel.transform.position = new Vector3(vPos.x, 0.4f, vPos.z);
					}
				}
				petModel.transform.localEulerAngles = vInitRot;
				petModel.transform.localScale = GetTableScale();
				PetAnimationLoad(petModel);
			}
		}
	}
	
	
	private void PetAnimationLoad(GameObject go)
	{
		// Derives the idle clip name from the instance name. For example, "Cat1_00_00(Clone)"
		// becomes "Cat1", then "Cat" after the last character is dropped, then "Cat_IdleAll".
		string szName = go.name.Replace("_00_00(Clone)", string.Empty);
		szName = szName.Remove(szName.Length-1);
		szName += "_IdleAll";

		LoadAnimation(szName);
		
	}
	
	private void LoadAnimation(string name)
	{
		if(petModel == null)
			return;
			
		Animation ani = petModel.GetComponent<Animation>();
		if(ani == null)
		{
			ani = petModel.AddComponent<Animation>();
		}
		
		ani.wrapMode = WrapMode.Loop;
		
		// Plays the clip if the Animation already has it by that name. Otherwise the clip is
		// loaded asynchronously, and funcClipLoadCompleted adds and plays it.
		ani.clip = ani.GetClip(name);
		if(ani.clip == null)
		{
            AssetBundleManager.ObjectLoader.LoadObject(name, funcClipLoadCompleted);
		}
		else
		{
			bool bSucceeded = ani.Play();	
		}
       
	}
	
	private void funcClipLoadCompleted(object res, object pram)
	{
		AnimationClip clip = res as AnimationClip;
		if(clip != null)
		{
			if(petModel != null)
			{
				if(petModel.animation != null)
				{
					
					petModel.animation.AddClip(clip, clip.name);
					bool bSucceeded = petModel.animation.Play(clip.name);
				}
			}
		}
	}	
	
	private float		fPosX;
	private float		fPosY;
	private float		fDelta;
	private float		fLandTime;
	private NGPet		ngPet;
	
	/// <summary>
	/// When a move is blocked, the base class gets a zero delta so the item stays put. Otherwise
	/// the model moves by the raw delta and the item by delta times 250.
	/// </summary>
	protected override void OnDragDropMove (Vector3 delta)
	{
		// check position
		if(false == IsMovablePlace(delta))
		{
			base.OnDragDropMove(Vector3.zero);
			return;
		}
		
		if(petModel)
		{
			petModel.transform.localPosition += delta;
		}
		
		base.OnDragDropMove(delta*250);
	}
	
	private bool IsMovablePlace(Vector3 delta)
	{
		if(!IsMovableX(delta))
			return false;
		
		if(!IsMovableY(delta))
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Above y 150, only downward moves pass; below y -150, only upward moves pass; inside that
	/// band, any move passes.
	/// </summary>
	private bool IsMovableX(Vector3 delta)
	{
		// 위쪽 경계선상에 도달했을 때
		if(gameObject.transform.position.y > 150)
		{
			if(delta.y > 0)
				return false;
			
			return true;
		}
		// 아래쪽 경계선상에 도달했을 때
		else if(gameObject.transform.position.y < -150)
		{
			if(delta.y < 0)
				return false;
			
			return true;
		}
		
		return true;	// default : true
	}
	
	/// <summary>
	/// Right of x 450, only leftward moves pass; left of x -550, only rightward moves pass.
	/// </summary>
	private bool IsMovableY(Vector3 delta)
	{
		// 오른쪽 경계선상에 도착했을 때
		if(gameObject.transform.position.x > 450)
		{
			if(delta.x > 0)
				return false;
			
			return true;
		}
		else if(gameObject.transform.position.x < -550)
		{
			if(delta.x < 0)
				return false;
			
			return true;
		}
		
		return true;	// default : true
	}
	
	private void OnDrop (GameObject go)
	{
		sendPckPetPosition();
	}
	
	private void funcPetMove(NGMessageBox.eMessageBoxType type)
	{
		if(NGMessageBox.eMessageBoxType.okey == type)
		{
			sendPckPetPosition();
		}
	}	
	
	private void sendPckPetPosition()
	{
		if(null != ngPet)
		{
			if(petModel != null)
			{
				fPosX = petModel.transform.position.x;
				if(ePetType.LandPet != ngPet.petType)
					fPosY = petModel.transform.position.y;
				else
					fPosY = 0;
			}
			
			
			// Nothing is sent or confirmed while x is exactly zero. Coordinates are sent as
			// truncated hundredths, e.g. x 1.237 is sent as 123; land pets always send y 0.
			if(fPosX != 0)
			{
				if(null != Managers.Packet)
				{
					Managers.Packet.sendItemPetPosition((byte)ngPet.wSlot, (int)(fPosX*100), (int)(fPosY*100));	
				}
				
				// Registers the placed model with the pet container, then starts the confirm
				// countdown that ends the placement.
				EntityMgr.Instance.petContainer.AddPetObj(ngPet.wSlot, petModel, ngPet.petType);
				ConfirmCharacter();
			}					
		}		
	}
}
