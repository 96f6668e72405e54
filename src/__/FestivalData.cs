/*
 * Static festival state shared by the packet handlers and the festival UI. SetMatchList rebuilds
 * athletes from the match list, resolving each sid in the NPC table and treating the rest as the
 * child. SetResultAthletes matches the child by socket id and otherwise adds only table NPCs. It
 * then assigns picture numbers or cooking titles by place, fills the dialog result fields, builds
 * rathletes and pushes the placings to the active subject. saveTextureMyCharacter renders the
 * child's face into myFaceTex, which AthleteItem polls for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public static class FestivalData
{

    /// <summary>
    /// Cleared and refilled by each SetMatchList or SetResultAthletes call, in server list order.
    /// </summary>
    public static List<Athlete>			athletes	= new List<Athlete>();
	public static List<Athlete>			rathletes	= new List<Athlete>();
	public static revPck_BattleNewState savedPck=null;
	public static FestivalType		festivalType		= FestivalType.NONE;
	public static FestivalType		festivalTypeRival	= FestivalType.NONE;
	public static Texture2D			myFaceTex = null;

	/// <summary>
	/// True only when a rival type is set and differs from the own type. NONE means there is no
	/// rival.
	/// </summary>
	public static bool RivalCheck()
	{
		if ( festivalTypeRival != FestivalType.NONE )
		{
			if ( festivalType != festivalTypeRival )
				return true;
		}
		
		return false;
	}

	public static void SetMatchList(revPck_FestivalMatchList data)
	{
		athletes.Clear();
		
		Managers.DebugLog("data.festivalMatchList.Count:  " + data.festivalMatchList.Count);

		for(int i=0;i<data.festivalMatchList.Count; ++i)
		{
			Managers.DebugLog(string.Format("festival Match dwSid:{0} byDead:{1}", data.festivalMatchList[i].dwSid, data.festivalMatchList[i].byDead));
			GameTableStruct.NPCMOB_TABLE tbl = null;
			
			//캐릭터 정보 
			if ( Managers.table.m_tbl_NpcMob.TryGetValue( data.festivalMatchList[i].dwSid, out tbl ) )
			{
				// NPC entries use the table wID as the athlete id. Sids not found in the table
				// keep the raw sid and take the child's name.
				Athlete athlete = new Athlete( (int)tbl.wID, tbl.szName, null, data.festivalMatchList[i].byDead );
				athlete.faceName = tbl.szFace.Substring(0, 10) + "01";
				athletes.Add( athlete );
			}
			
			//아이 정보
			else
			{
				athletes.Add( new Athlete( data.festivalMatchList[i].dwSid, Managers.FamilyData.child.name, null, data.festivalMatchList[i].byDead ) );
			}
		}
	}

	public static void SetResultAthletes( revPck_FestivalRank data )
	{
		athletes.Clear();

		int myPlaceRank = 0;
		
		int		socketID = EntityMgr.Instance.GetEntityMySelf().m_dwSocketID;
		for ( int i = 0; i < data.festivalRankList.Count; ++i )
		{
			//아이
			if(socketID == data.festivalRankList[i].dwSid)
			{
				if( data.bySelEvent == (int)FestivalType.DANCE )
					athletes.Add(new Athlete( data.festivalRankList[i].dwSid, Managers.FamilyData.child.name, null, data.festivalRankList[i].nTechniqueScore, data.festivalRankList[i].nArtScore, data.festivalRankList[i].nFinalScore));
				else
					athletes.Add(new Athlete( data.festivalRankList[i].dwSid, Managers.FamilyData.child.name, null, data.festivalRankList[i].nFinalScore));

				// This is the child's index in the server list. It matches the index in athletes
				// only while every earlier sid was found in the NPC table.
				myPlaceRank = i;
				continue;
			}
			
			//캐릭터 정보 
			GameTableStruct.NPCMOB_TABLE tbl = null;
			
			Managers.DebugLog("data.festivalRankList[i].dwSid: " + data.festivalRankList[i].dwSid);

			if( Managers.table.m_tbl_NpcMob.TryGetValue( data.festivalRankList[i].dwSid, out tbl ) )
			{
				if( data.bySelEvent == (int)FestivalType.DANCE )
				{
					// For DANCE, an NPC that is not spawned yet is created from its position-table
					// entry for zone 37, at that position and facing wDirection. The first match
					// ends the search.
					if(!EntityMgr.Instance.Mgr.ContainsKey(data.festivalRankList[i].dwSid))//npc 등장을 시키기 위하여
					{
						foreach(GameTableStruct.NPC_POS_TABLE tblpos in Managers.table.m_tbl_NpcPos.Values)
						{
							if(tblpos.wZoneID != (ushort)37)
								continue;
							if(tblpos.wNPCID == data.festivalRankList[i].dwSid)
							{
								EntityNpc _npc =  new EntityNpc(data.festivalRankList[i].dwSid, data.festivalRankList[i].dwSid, (int)tblpos.wID);
								bool beninit = _npc.EntityNpcBuild(tbl.szName, tbl.szModelName, 
								                                   new Vector3(tblpos.fX, tblpos.fY, tblpos.fZ),
								                                   new Vector3(0, tblpos.wDirection, 0), tblpos.fScale);
								EntityMgr.Instance.InsertEntity(_npc);
								break;
							}
						}
					}
					athletes.Add( new Athlete( (int)tbl.wID, tbl.szName, null, data.festivalRankList[i].nTechniqueScore, data.festivalRankList[i].nArtScore, data.festivalRankList[i].nFinalScore ) );
				}
				else
				{
					athletes.Add( new Athlete( (int)tbl.wID, tbl.szName, null, data.festivalRankList[i].nFinalScore ) );
				}
				
				athletes[athletes.Count - 1].faceName = tbl.szFace.Substring(0, 10) + "01";
			}
		}
		
		//그림이나 요리는 등수에 따라서 그림 번호랑 요리 칭호 부여해준다...
		if( data.bySelEvent == (int)FestivalType.PICTURE )
		{
			for(int i=0; i<athletes.Count ; ++i)
			{
				// Picture numbers count down by place: first gets 5, second gets 4, fifth gets 1,
				// and every later place also gets 1.
				athletes[i].picIndex = (5-i > 0 ? 5-i : 1);
			}
			Managers.uiDialog.resultName = athletes[0].name;
			// For example, the winner's picIndex of 5 selects StringDefine.Get(251).
			Managers.uiDialog.resultItem = StringDefine.Get(247+athletes[0].picIndex-1);
		}
		else if(data.bySelEvent == (int)FestivalType.COOKING)
		{
			for(int i=0; i<athletes.Count; ++i)
			{
				// Titles use consecutive string ids by place, so place 0 gets 12000 and place 2
				// gets 12002.
				athletes[i].title = StringDefine.Get(12000+i);
			}
			Managers.uiDialog.resultItem = athletes[0].title;
		}

		if (athletes.Count > 0)
		{
				Managers.uiDialog.resultName = athletes[0].name;
		}

		
		rathletes.Clear();

		if(data.bySelEvent == (int)FestivalType.PICTURE)
		{
			int i = 0;
			// For PICTURE, the list takes the first four entries that are not the player, in rank
			// order, then appends the player's own entry as the fifth.
			while(rathletes.Count < 4)
			{
				if(socketID != athletes[i].id ) 
				{
					rathletes.Add(athletes[i]);
				}
				i += 1;
			}
			rathletes.Add(athletes[myPlaceRank]);
		}
		else
		{
			for(int i=0 ; i<athletes.Count ; ++i)
				rathletes.Add(athletes[i]);
		}

		if(athletes.Count > 0)
		{
			if(UIManager.IsValid(UIManager.Inst.ngFestival))
				if(null != UIManager.Inst.ngFestival.uiFestivalSubject)
				{
					// First and second place are passed as athlete ids, while nMyPlace is a list
					// index.
					UIManager.Inst.ngFestival.uiFestivalSubject.nFirstPlace = athletes[0].id;
					UIManager.Inst.ngFestival.uiFestivalSubject.nSecondPlace = athletes[1].id;
					UIManager.Inst.ngFestival.uiFestivalSubject.nMyPlace = myPlaceRank;

					UIManager.Inst.ngFestival.uiFestivalSubject.SetRankingData();
				}
		}

	}

	public static string GetSubjectString( FestivalType state )
	{
		switch ( state )
		{
		case FestivalType.BATTLE:   return StringDefine.Get( 135 );
		case FestivalType.PICTURE:  return  StringDefine.Get( 136 );
		case FestivalType.DANCE:    return  StringDefine.Get( 137 );
		case FestivalType.COOKING:  return StringDefine.Get( 138 );
		}
		
		return string.Empty;
	}

	public static string GetRivalName( FestivalType state )
	{
		return TableHelper.GetNPCName( Managers.FamilyData.child.festivalRivalID );
	}
	
	const int TS		= 256;
	const int TS_line	= 4;

	public static IEnumerator saveTextureMyCharacter()
	{
		GameObject gomy = null;
		// Polls once per frame for an object named after the child, then for its head bone, then
		// for a SkinnedMeshRenderer whose name contains Hair. The capture therefore happens after
		// the hair mesh exists.
		while(gomy == null)
		{
			gomy = GameObject.Find(Managers.FamilyData.child.name);
			yield return null;
		}

		while(gomy.transform.FindChild("girl/Girl001_Root/Bip01 Head") == null)
			yield return null;

		bool ishair = false;

		while(!ishair)
		{
			SkinnedMeshRenderer[] ssmr = gomy.GetComponentsInChildren<SkinnedMeshRenderer>();
			for(int i=0; i<ssmr.Length ; ++i)
			{
				if(ssmr[i].name.Contains("Hair"))
				{
					ishair = true;
					break;
				}
			}
			yield return null;
		}

		// The target is 248x248: 256 minus a 4-pixel border on each side.
		RenderTexture tempRender = new RenderTexture(TS - (TS_line*2) , TS - (TS_line*2), 32); 
		
		GameObject tempCam = new GameObject("Texture_Camera", typeof(Camera));
		
		Camera camTexture = tempCam.GetComponent<Camera>();
		
		camTexture.clearFlags = CameraClearFlags.SolidColor;
		
		camTexture.backgroundColor = new Color(116f/255f, 83f/255f, 50f/255f);	// 배경색 고정
		
		camTexture.fieldOfView = 17f;	// 가까우면 줌인, 멀면 줌아웃이라서 시야 세팅
		
		camTexture.nearClipPlane = 0.01f;
		camTexture.farClipPlane = 2.0f;
		
		camTexture.depth = -1;
		
		if(gomy != null)
		{
			// Parenting to the head bone means the local offset and rotation frame the face
			// wherever the model stands.
			tempCam.transform.parent = gomy.transform.FindChild("girl/Girl001_Root/Bip01 Head");
			tempCam.transform.localPosition = new Vector3(-0.1f, 0.9f, 0);
			tempCam.transform.localEulerAngles = new Vector3(90f, 270f, 0f);
			
			tempCam.camera.targetTexture = tempRender;
			
			tempCam.camera.Render();
		}
		
		myFaceTex = new Texture2D(TS , TS, TextureFormat.RGB24, true);
		
		// The whole 256x256 texture is filled black first, so the 4-pixel frame around the capture
		// stays black.
		for(int x=0; x<TS; ++x)
			for(int y=0; y<TS; ++y)
				myFaceTex.SetPixel(x, y, Color.black);
		
		RenderTexture.active = tempRender;
		
		for(int i=0; i<1; ++i)
		{
			// Copies the 248x248 render into the texture at offset 4,4, inside the black border.
			myFaceTex.ReadPixels(new Rect(0, 0, TS - (TS_line*2) , TS - (TS_line*2)),TS_line,TS_line,false);
			myFaceTex.Apply();
		}
		
		RenderTexture.active = null;
		
		UnityEngine.Object.DestroyImmediate(tempRender);
		UnityEngine.Object.DestroyImmediate(tempCam);
	}
}
