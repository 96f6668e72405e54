/*
 * Tracks up to 15 invite slots for a room, pairing an InviteDaughterInfo with an
 * InviteDaughterFeature at the same index. RecvInviteRoomList clears all slots and fills the info
 * slots from a server packet. RecvInviteRoomListFeature then builds an EntityInvitePlayer for each
 * feature whose info slot is filled and stores that feature. ReCreateInviteFriends rebuilds those
 * players from the stored pairs. Slot allocation, deletion and server updates act only when this
 * instance is the current child's roomInvite. GetEmptyPosition picks a free x position to the
 * right of the local player's entity.
 */
using UnityEngine;
using System.Collections.Generic;


public class InvitedDaughters 
{
	public bool bRecvData = false;
	/// <summary>
	/// The slot index equals the invite number, so both lists are pre-filled rather than appended
	/// to.
	/// </summary>
	List<InviteDaughterInfo> lstRoomInvite;
	List<InviteDaughterFeature> lstRoomFeature;
	
	public InvitedDaughters()
	{
		lstRoomInvite = new List<InviteDaughterInfo>(15);
		lstRoomFeature = new List<InviteDaughterFeature>(15);
		// The 15 nulls make Count 15, so SetInvite and SetDaughterFeature accept indexes 0 to 14.
		for(int i = 0; i < 15; ++i) {
			lstRoomInvite.Add(null);
			lstRoomFeature.Add(null);
		}
	}
	
	public void Clear()
	{
		bRecvData = false;
		for(int i = 0; i < lstRoomInvite.Count; ++i)
			lstRoomInvite[i] = null;
		for(int i = 0; i < lstRoomFeature.Count; ++i)
			lstRoomFeature[i] = null;
	}
	
	/// <summary>
	/// Returns -1 if this is not the active room or no slot is free. Own daughters use slots 0 to
	/// 9. Others start at 10, and the upper bound comes from bBestFriend for the current
	/// FamilyRank, or 12 (two slots) when that rank has no table entry. For example, a bBestFriend
	/// of 3 scans slots 10, 11 and 12.
	/// </summary>
	public int GetEmptyInviteNum(bool bMyDaughter)
	{
		if(Managers.FamilyData.child.roomInvite != this)
			return -1;
		
		if(bMyDaughter)
		{
			for(int i = 0; i < 10; ++i) {
				if(lstRoomInvite[i] == null)
					return i;
			}
		}
		else
		{
			int value = 12;
			GameTableStruct.PMO_FAMILY_TABLE table;
			if( Managers.table.m_tbl_Family.TryGetValue((int)Managers.FamilyData.FamilyRank, out table) )
				value = 10 + table.bBestFriend;
			
			for(int i = 10; i < value; ++i) {
				if(lstRoomInvite[i] == null)
					return i;
			}
		}
		return -1;
	}
	
	public void SetInvite(int inviteIndex, InviteDaughterInfo info)
	{
		if(inviteIndex < 0 || inviteIndex >= lstRoomInvite.Count)
			return;
		
		lstRoomInvite[inviteIndex] = info;
	}
	
	/// <summary>
	/// Unlike SetInvite there is no range check, so callers must pass 0 to 14.
	/// </summary>
	public InviteDaughterInfo GetInvitedDaughter(int inviteIndex)
	{
		return lstRoomInvite[inviteIndex];
	}
	
	/// <summary>
	/// Returns the first filled slot matching both account and daughter name, or null.
	/// </summary>
	public InviteDaughterInfo GetInvitedDaughter(string account, string name)
	{
		for(int i = 0; i < lstRoomInvite.Count; ++i)
		{
			if(lstRoomInvite[i] == null) continue;
			
			if(lstRoomInvite[i].strAccount == account)
				if(lstRoomInvite[i].strDaughter == name)
					return lstRoomInvite[i];
		}
		return null;
	}
	
	public bool IsInvitedDaughter(string account, string name)
	{
		for(int i = 0; i < lstRoomInvite.Count; ++i)
		{
			if(lstRoomInvite[i] == null) continue;
			
			if(lstRoomInvite[i].strAccount == account)
				if(lstRoomInvite[i].strDaughter == name)
					return true;
		}
		return false;
	}
	
	/// <summary>
	/// The server is told of the deletion before both local slots are cleared.
	/// </summary>
	public void DeleteInvitedDaughter(int inviteNum)
	{ 
		if(Managers.FamilyData.child.roomInvite != this)
			return;
		
		PacketHandler.Instance.SendInviteRoomListDelete(inviteNum, Managers.FamilyData.Userid, Managers.FamilyData.child.name);
		
		lstRoomInvite[inviteNum] = null;
		lstRoomFeature[inviteNum] = null;
	}
	
	/// <summary>
	/// An empty slot is ignored. Otherwise the whole slot is resent after the new points and flag
	/// are stored.
	/// </summary>
	public void UpdateInvitedAniRepeat(int inviteNum, float fPoint1, float fPoint2, bool bPlayAni)
	{ 
		if(Managers.FamilyData.child.roomInvite != this) return;
		
		if(lstRoomInvite[inviteNum] != null)
		{
			lstRoomInvite[inviteNum].fPoint1 = fPoint1;
			lstRoomInvite[inviteNum].fPoint2 = fPoint2;
			lstRoomInvite[inviteNum].byPlayAni = bPlayAni ? (byte)1 : (byte)0;
			SendInviteRoomListUpdate(inviteNum);
		}
	}
	
	/// <summary>
	/// The slot must be filled. The current user id and child name go out as the sender, and the
	/// slot's fields as the payload.
	/// </summary>
	public void SendInviteRoomListUpdate(int inviteNum)
	{
		if(Managers.FamilyData.child.roomInvite != this) return;
		
		InviteDaughterUpdateInfo pkUpdate = new InviteDaughterUpdateInfo();
		pkUpdate.strMyAccount = Managers.FamilyData.Userid;
		pkUpdate.strMyDaughter = Managers.FamilyData.child.name;
		pkUpdate.byInviteNum = lstRoomInvite[inviteNum].byInviteNum;
		pkUpdate.byMyDaughter = lstRoomInvite[inviteNum].byMyDaughter;
		pkUpdate.strAccount = lstRoomInvite[inviteNum].strAccount;
		pkUpdate.strFamilyName = lstRoomInvite[inviteNum].strFamilyName;
		pkUpdate.strDaughter = lstRoomInvite[inviteNum].strDaughter;
		pkUpdate.fPoint1 = lstRoomInvite[inviteNum].fPoint1;
		pkUpdate.fPoint2 = lstRoomInvite[inviteNum].fPoint2;
		pkUpdate.byPlayAni = lstRoomInvite[inviteNum].byPlayAni;
		PacketHandler.Instance.SendInviteRoomListUpdate(pkUpdate);
	}	
	
	public InviteDaughterFeature GetDaughterFeature(int inviteIndex)
	{
		return lstRoomFeature[inviteIndex];
	}
	
	public void SetDaughterFeature(int inviteIndex, InviteDaughterFeature feature)
	{
		if(inviteIndex < 0 || inviteIndex >= lstRoomFeature.Count)
			return;
		
		lstRoomFeature[inviteIndex] = feature;
	}	
	
	/// <summary>
	/// Only slots that have both info and feature are rebuilt. Each rebuild first clears the entity
	/// entry for that invite number. Group dance is copied from the friend-room self in a friend
	/// room, otherwise from the local entity.
	/// </summary>
	public void ReCreateInviteFriends()
	{
		for(int i = 0; i < lstRoomFeature.Count; ++i)
		{
			InviteDaughterInfo info = lstRoomInvite[i];
			InviteDaughterFeature feature = lstRoomFeature[i];
			if(info != null && feature != null)
			{
				EntityMgr.Instance.InsertInviteChar(feature.byInviteNum, null);
				
				EntityInvitePlayer pPlayer = new EntityInvitePlayer();
				bool bRet = pPlayer.InviteCharBuild(feature);
				pPlayer.AniRepeat = (info.byPlayAni == 1 ? true : false);
				pPlayer.m_strFamilyName = info.strFamilyName;
				if(Managers.FriendRoomData.bIsFrienRoom)
				{
					pPlayer.GroupDance = Managers.FriendRoomData.friendMyself.GroupDance;
				}
				else
				{
					pPlayer.GroupDance = EntityMgr.Instance.GetEntityMySelf().GroupDance;
				}
			}
		}
	}
	
	public void RecvInviteRoomList(revPck_InviteDaughterList pck)
	{
		// Clear sets bRecvData to false until every entry is placed.
		Clear ();
		
		float fWallPos = Managers.FamilyData.GetWallPos (Managers.FamilyData.FamilyRank);
		
		for (int i = 0; i < pck.InviteList.Count; ++i) 
		{
			int inviteNum = pck.InviteList[i].byInviteNum;
			InviteDaughterInfo info = pck.InviteList[i];
			
			// Each entry lands at its own invite number; SetInvite drops numbers outside 0 to 14.
			SetInvite(inviteNum, info);		
			
			if(Managers.FamilyData.child.roomInvite == this)
			{
				// Points outside the band (x from the wall position to 34, z from 31 to 33) are
				// moved 0.4 right and forward of the local player and resent. For example, an
				// fPoint2 of 30 triggers a reset.
				if(info.fPoint1 > 34f || info.fPoint1 < fWallPos || info.fPoint2 > 33f || info.fPoint2 < 31f)
				{
					Vector3 v3MyPos = EntityMgr.Instance.GetEntityMySelf().entityGO.transform.localPosition;
					info.fPoint1 = v3MyPos.x + 0.4f;
					info.fPoint2 = v3MyPos.z + 0.4f;
					SendInviteRoomListUpdate(inviteNum);
				}
			}
		}
		bRecvData = true;
	}
	
	public void RecvInviteRoomListFeature(revPck_InviteDaughterFeature pck)
	{
		for (int i = 0; i < pck.InviteList.Count; ++i)
		{
			InviteDaughterFeature feature = pck.InviteList[i];
			// Features with no filled info slot are skipped and not stored.
			InviteDaughterInfo info = GetInvitedDaughter(feature.byInviteNum);
			
			if(info != null)
			{
				EntityMgr.Instance.InsertInviteChar(info.byInviteNum, null);
				EntityInvitePlayer pPlayer = new EntityInvitePlayer();
				bool bRet = pPlayer.InviteCharBuild(feature);
				pPlayer.AniRepeat = (info.byPlayAni == 1 ? true : false);
				pPlayer.m_strFamilyName = info.strFamilyName;
				if(Managers.FriendRoomData.bIsFrienRoom)
				{
					pPlayer.GroupDance = Managers.FriendRoomData.friendMyself.GroupDance;
				}
				else
				{
					pPlayer.GroupDance = EntityMgr.Instance.GetEntityMySelf().GroupDance;
				}
				SetDaughterFeature(feature.byInviteNum, feature);
			}
		}
	}
	
	/// <summary>
	/// Only invite characters to the right of the local player count, sorted by x. For example,
	/// with self at 30 and characters at 30.5, 31.0 and 32.5, the gaps are 0.5, 0.5 and 1.5. The
	/// first gap over 0.8 gives 31.0 + 0.4 = 31.4.
	/// </summary>
	public Vector3 GetEmptyPosition()
	{
		float fMaxSize = 0.4f;
		
		Vector3 v3Ret = EntityMgr.Instance.GetEntityMySelf().entityGO.transform.localPosition;
		float fRetX = v3Ret.x + 0.4f;
		
		List<EntityMyself> lstChar = new List<EntityMyself>();
		foreach(EntityMyself pChar in EntityMgr.Instance.dicInviteChar.Values)
		{
			if(pChar == null)
				continue;
			
			if(pChar.entityGO.transform.localPosition.x > v3Ret.x)
				lstChar.Add(pChar);
		}
		
		// 정렬!!!
		lstChar.Sort((x, y) => { return x.entityGO.transform.localPosition.x.CompareTo(y.entityGO.transform.localPosition.x); });
		
		if(lstChar.Count > 0)
		{
			float fOldPos = v3Ret.x;
			for(int i = 0; i < lstChar.Count; ++i)
			{
				float fNowPos = lstChar[i].entityGO.transform.localPosition.x;
				// A gap wider than two widths (0.8) fits a new character 0.4 past the previous
				// one. With no such gap, the result is 0.4 past the last character.
				if(fNowPos - fOldPos > fMaxSize*2)
				{
					fRetX = fOldPos + fMaxSize;
					break;
				}
				else
				{
					if( i == lstChar.Count - 1 )
						fRetX = fNowPos + fMaxSize;
				}
				
				fOldPos = fNowPos;
			}
		}
		
		// x is capped at 33.8, z is shifted 0.4 forward and y is kept.
		if(fRetX > 33.8f)
			v3Ret.x = 33.8f;
		else
			v3Ret.x = fRetX;
		
		v3Ret.z += 0.4f;
		return v3Ret;
	}
}
