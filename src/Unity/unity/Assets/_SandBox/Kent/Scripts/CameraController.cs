/*
 * Keeps a camera trailing a target collider. Each LateUpdate call eases the camera toward a point
 * on the line from the target through the camera, lifted by a height derived from an angle. It
 * then aims the camera just above the target and hides cover objects lying between the two.
 * HouseZoom swaps distance and height presets, and in its table-driven state can enter a free mode
 * where the camera keeps its distance and is pinned to one z. BattleCamera sets bIgnored, so
 * LateUpdate stops moving the camera.
 */
using UnityEngine;
using System.Collections.Generic;
using GameTableStruct;

public	class	CameraController
{
	public	Camera			CameraObj
	{
		get	{return camera;}
	}
	
	bool eventMode = false;
	public bool	EventMode{
		set{eventMode = value;}
		get{return eventMode;}
	}
	
	public
		bool		bIgnored = false;
	public 
		Collider 		target;
	public
		Camera			camera;
	
	const float MIN_CAMERA_DIST = 2.2f;
	const float HOUSE_INIT_DIST = 4.0f;
	const float HOUSE_ZOOMIN_DIST = 2.5f;
	const float HOUSE_ZOOMIN_DIST_DEEP = 1.5f;
	const float LOOKAT_HEIGHT_DEFAULT = 1.0f;
	const float LOOKAT_HEIGHT_ZOOMIN = 1.0f;
	const float LOOKAT_HEIGHT_ZOOMIN_DEEP = 1.0f;
	const float OFFSET_HEIGHT_DEFAULT = 1.0f;
	const float OFFSET_HEIGHT_ZOOMIN = 1.0f;
	const float OFFSET_HEIGHT_ZOOMIN_DEEP = 1.0f;
	const float MAX_FREEZE_Z = 9.1f;
	const float HOUSE_TRIGGER_Z = 125.0f;
	
	public	
		bool		bTest = false;
	public
		float targetDistance = 7.0f;
	public
		float	nearAngle = 36.7f;
	public
		float	farAngle = 36.9f;
	public
		float	fAngle = 36.8f;
	public
		float 		minDistance = 3.0f;
	public
		float		maxDistance = 20.0f;
	
	public float charLookAtHeight= 0.8f;
	public float	cameraHeightOffset= 0.1f;
	
	public bool 	bHouseZoomIn = false;
	public bool		camAround = false;
	byte byZoomState = 0;	
	bool bHouseFreeMode = false;
	float freezeZ = 0;
	
	List<GameObject> CamHideObjList = new List<GameObject>();

	float	CurAngle
	{
		get
		{
			if( Managers.Procedure.CurrentStateType == typeof(GameHouse) )
				return 3.0f;
			else
				return 36.8f;
		}
	}
	
	public void		Init()
	{
		if( Managers.Procedure.CurrentStateType == typeof(GameHouse) )
		{
			targetDistance = HOUSE_INIT_DIST;
		}
		
		DistanceUpdate();
		// DistanceUpdate only moves one smoothing step, so the camera is not yet at its final spot
		// when first aimed.
		camera.transform.LookAt(new Vector3(target.transform.position.x, target.transform.position.y + charLookAtHeight, target.transform.position.z));
	}

	/// <summary>
	/// Lines are cast both ways because a cast does not report a collider it starts inside. Each
	/// Linecast reports only its first hit, so at most two objects are hidden per call, and both
	/// may be the same object.
	/// </summary>
	public	void	CheckHideObject()
	{
		if(CamHideObjList.Count > 0)
		{
			for( int i = 0; i < CamHideObjList.Count; ++i )
				CamHideObjList[i].SetActive(true);
			
			CamHideObjList.Clear();
		}

		RaycastHit hit;
		
		if (Physics.Linecast(camera.transform.position, target.transform.position, out hit, CharacterCommon.CharCoverObjHideMask))
		{
			CamHideObjList.Add(hit.collider.gameObject);
			hit.collider.gameObject.SetActive(false);
		}

		RaycastHit hit2;
		
		if (Physics.Linecast(target.transform.position, camera.transform.position, out hit2, CharacterCommon.CharCoverObjHideMask))
		{
			CamHideObjList.Add(hit2.collider.gameObject);
			hit2.collider.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Uses the same restore-then-hide cycle, but RaycastAll hides every cover object along the
	/// segment in both directions, not just the nearest.
	/// </summary>
	public	void	CheckHideObjects2()
	{
		if(CamHideObjList.Count > 0)
		{
			for( int i = 0; i < CamHideObjList.Count; ++i )
				CamHideObjList[i].SetActive(true);
			
			CamHideObjList.Clear();
		}
		
		Vector3 vCollisionDirFirst = target.transform.position - camera.transform.position;
		var CollisionRay =	new Ray(camera.transform.position, vCollisionDirFirst);
		
		RaycastHit[] hitsFirst = Physics.RaycastAll(CollisionRay, vCollisionDirFirst.magnitude, CharacterCommon.CharCoverObjHideMask);
		
		if(hitsFirst.Length > 0)
		{
			for( int i = 0; i < hitsFirst.Length; ++i )
			{
				CamHideObjList.Add(hitsFirst[i].collider.gameObject);
				hitsFirst[i].collider.gameObject.SetActive(false);
			}
		}
		
		Vector3 vCollisionDirSecond = camera.transform.position - target.transform.position;
		var vCollisionRaySecond =	new Ray(target.transform.position, vCollisionDirSecond);
		
		RaycastHit[] hitsSecond = Physics.RaycastAll(vCollisionRaySecond, vCollisionDirSecond.magnitude, CharacterCommon.CharCoverObjHideMask);
		
		if(hitsSecond.Length > 0)
		{
			for( int i = 0; i < hitsSecond.Length; ++i )
			{
				CamHideObjList.Add(hitsSecond[i].collider.gameObject);
				hitsSecond[i].collider.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Leaves the camera where it is while ignored, during a level load or in event mode. It also
	/// stops if the camera or target is missing, before either is used.
	/// </summary>
	public void	LateUpdate()
	{
		if(bIgnored)
			return;
		
		if( camera == null || AssetBundleManager.Instance.IsLoadingLevel )
			return;

		if(eventMode || target == null)
			return;	
		
		DistanceUpdate();
		camera.transform.LookAt(new Vector3(target.transform.position.x, target.transform.position.y + charLookAtHeight, target.transform.position.z));
		
		CheckHideObject();
	}
	
	/// <summary>
	/// The height offset is sin(angle) times distance. With the default 36.8 degrees and
	/// targetDistance 7, sin gives about 0.599, so the point sits about 4.19, plus
	/// cameraHeightOffset 0.1, above the target. The y is replaced after the point is placed along
	/// the direction, so the real distance exceeds targetDistance.
	/// </summary>
	private void DistanceUpdate()
	{
		if( bHouseFreeMode == true )
		{
			Vector3 vDist = camera.transform.position - target.transform.position;
			float fDist = vDist.magnitude;
			
			float curangle;
			
			if(byZoomState == 3)
				curangle = fAngle;
			else
				curangle= CurAngle;
						
			float fRadius = Mathf.Sin(curangle * Mathf.Deg2Rad) * fDist;
			
			// In free mode this point is the camera's own horizontal position, since it lies at
			// the current distance along the current direction. Only the height eases, and z is
			// then forced to freezeZ.
			Vector3 targetPosition = target.transform.position + vDist.normalized * fDist;
			targetPosition.y = target.transform.position.y + fRadius + cameraHeightOffset;
			
			// A Lerp factor of deltaTime times 5 closes about 8 percent of the gap per frame at 60
			// frames per second, so the camera trails rather than snaps.
			Vector3 rlt = Vector3.Lerp(camera.transform.position, targetPosition, Time.deltaTime * 5.0f);
			
			camera.transform.position = new Vector3(rlt.x, rlt.y, freezeZ);
		}
		else if( Managers.Procedure.CurrentStateType == typeof(GameField) )
		{
			float curangle;
			
			if(bTest)
				curangle = fAngle;
			else
				curangle = CurAngle;
				
			float fRadius = Mathf.Sin(curangle * Mathf.Deg2Rad) * targetDistance;
			Vector3 targetPosition = target.transform.position + (camera.transform.position - target.transform.position).normalized * targetDistance;
			targetPosition.y = target.transform.position.y + fRadius + cameraHeightOffset;
			camera.transform.position = Vector3.Lerp(camera.transform.position, targetPosition, Time.deltaTime * 5.0f);
		}
		else
		{
			float curangle;
			if(byZoomState == 3)
				curangle = fAngle;
			else
				curangle = CurAngle;

			float fRadius = Mathf.Sin(curangle * Mathf.Deg2Rad) * targetDistance;
			Vector3 targetPosition = target.transform.position + (camera.transform.position - target.transform.position).normalized * targetDistance;
			targetPosition.y = target.transform.position.y + fRadius + cameraHeightOffset;
			camera.transform.position = Vector3.Lerp(camera.transform.position, targetPosition, Time.deltaTime * 5.0f);
		}
	}
	
	/// <summary>
	/// Setting bIgnored makes LateUpdate skip from now on. The camera sits 1 to the right, 4 up and
	/// 7 divided by root 2 (about 4.95) behind the target, looking at a point shifted 1 to the
	/// right.
	/// </summary>
	public void	BattleCamera()
	{
		bIgnored = true;
		Camera.main.transform.parent = null;
		camera.transform.position = new Vector3(target.transform.position.x + 1f,
						target.transform.position.y + 4f,
						target.transform.position.z + 1f / Mathf.Sqrt(2f) * -7f);
		camera.transform.LookAt(new Vector3(target.transform.position.x + 1f, target.transform.position.y + charLookAtHeight,target.transform.position.z));
	}
	
	public void		IsBattleCam()
	{
		// Exact float comparison: any drift from target x plus 1 reapplies the battle placement.
		if( camera.transform.position.x != target.transform.position.x + 1f )
		{
			BattleCamera();
		}
	}
	
	/// <summary>
	/// 0 restores the default angle and clears test mode, which the field state reads. 1 and 2 step
	/// fAngle by 5 degrees and enable test mode. Other values change nothing.
	/// </summary>
	public	void	AngleTest(int nType = 0)
	{
		switch(nType)
		{
		case 0:
			fAngle = 36.8f;
			bTest = false;
			break;
		case 1:
			fAngle -= 5f;
			bTest = true;
			break;
		case 2:
			fAngle += 5f;
			bTest = true;
			break;
		}
	}

	public void HouseCameraSetting()
	{
		minDistance = 4.9f;
		maxDistance = 5.0f;
		cameraHeightOffset = 1f;
		nearAngle = 3f;
		farAngle = 4f;
		camera.farClipPlane = 150f;
	}

	/// <summary>
	/// Zoom states 0 to 2 choose fixed presets. Any other value keeps the current distance and
	/// angle unless the house camera table has a row for the family rank, taken from the visited
	/// friend room when its data is loaded. Free mode is cleared first and re-entered only through
	/// OutsideHouseCamera.
	/// </summary>
	public	void	HouseZoom(byte byZoom, bool bZoomIn)
	{
		byZoomState = byZoom;
		bHouseZoomIn = bZoomIn;
		
		bHouseFreeMode = false;
		
		if(byZoomState == 0 )
		{
			targetDistance = HOUSE_ZOOMIN_DIST_DEEP;
			charLookAtHeight = LOOKAT_HEIGHT_ZOOMIN_DEEP;
			cameraHeightOffset = OFFSET_HEIGHT_ZOOMIN_DEEP;
		}
		else if(byZoomState == 1)
		{
			targetDistance = HOUSE_ZOOMIN_DIST;
			charLookAtHeight = LOOKAT_HEIGHT_ZOOMIN;
			cameraHeightOffset = OFFSET_HEIGHT_ZOOMIN;
		}
		else if(byZoomState == 2)
		{
			targetDistance = HOUSE_INIT_DIST;
			charLookAtHeight = LOOKAT_HEIGHT_DEFAULT;
			cameraHeightOffset = OFFSET_HEIGHT_DEFAULT;
		}
		else
		{
			charLookAtHeight = LOOKAT_HEIGHT_DEFAULT;
			cameraHeightOffset = OFFSET_HEIGHT_DEFAULT;
			
			int nFamliyRank = 1;
			if(Managers.FriendRoomData.bIsFrienRoom && Managers.FriendRoomData.data != null)
			{
				nFamliyRank	= Managers.FriendRoomData.data.byFamilyRank;
			}
			else
			{
				nFamliyRank	= Managers.FamilyData.FamilyRank;
			}
			
			GameTableStruct.HOUSECAMERA_TABLE tblData = null; 
			if(Managers.table.m_tbl_HouseCamera.TryGetValue(nFamliyRank, out tblData))
			{
				targetDistance = tblData.fDistance;
				fAngle	= tblData.fAngle;
			}

			if(target.transform.position.z < HOUSE_TRIGGER_Z)
			{
				OutsideHouseCamera();	
			}
		}
	}
	
	public	void	InsideHouseCamera()
	{
		bHouseFreeMode = false;
	}
	
	/// <summary>
	/// Enters free mode only in zoom state 3, pinning z to the camera's current z. If that z is
	/// below 125, it becomes 125 minus targetDistance, so with a distance of 4 the camera is held
	/// at z 121.
	/// </summary>
	public	void	OutsideHouseCamera()
	{
		if(byZoomState == 3)
		{
			
			bHouseFreeMode = true;
			
			if(camera)
			{	
				freezeZ = camera.transform.position.z;
				
				if(freezeZ < HOUSE_TRIGGER_Z)
				{
					freezeZ = HOUSE_TRIGGER_Z - targetDistance;
				}
			}
		}
	}
}
