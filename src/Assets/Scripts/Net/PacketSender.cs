/*
 * Builds and sends the client's login, character, system and item requests. Each method fills a
 * sendPck data object from its arguments, the static SessionLogin values or Managers.FamilyData,
 * then passes it to SendPacket with its own name as a label, a PacketID and a sub id.
 * sendCharacterVersion and sendCharacterLoad read account state at call time, so that state has to
 * be filled in before they run.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class PacketHandler : MonoBehaviour
{
	public void sendSessionLoginUserInfo(sendPck_SessionLoginUserInfo data)
	{
		SendPacket("sendSessionLoginUserInfo", PacketID.SessionLogin, SessionLoginSubID.UserInfo, data);
	}

	public void sendSessionLoginGameserver(sendPck_SessionLoginGameserver data)
	{
		SendPacket("sendSessionLoginGameserver", PacketID.SessionLogin, SessionLoginSubID.Gameserver, data);
	}

	// called when the game server connects
	public void sendCharacterVersion()
	{
		sendPck_CharacterVersion data = new sendPck_CharacterVersion();
		data._ver = SessionLogin.gamever;
		// Each length byte comes from Managers.StrLength of the string written with it; the cast
		// to byte keeps only the low 8 bits, so a length of 300 would go out as 44.
		data._accountidLength = (byte)Managers.StrLength(Managers.FamilyData.Userid);
		data._accountid = Managers.FamilyData.Userid;
		SendPacket("sendCharacterVersion", PacketID.Character, CharacterSubID.Version, data);
	}

	public void sendCharacterLoad()
	{
		sendPck_CharacterLoad data = new sendPck_CharacterLoad();
		data._sflag = SessionLogin.sflag;
		data._ver = SessionLogin.gamever;
		data._sgroup = SessionLogin.sergroup;
		data._accountidLength = (byte)Managers.StrLength(Managers.FamilyData.Userid);
		data._accountid = Managers.FamilyData.Userid;
		// A null otp becomes an empty string, so _passLength below is computed from the value
		// actually sent, which is 0 in that case.
		data._pass = Managers.FamilyData.Account.otp ?? string.Empty;
		data._passLength = (byte)Managers.StrLength(data._pass);
		data._pcroomidLength = (byte)Managers.StrLength(SessionLogin.pcroomid);
		data._pcroomid = SessionLogin.pcroomid;
		SendPacket("sendCharacterLoad", PacketID.Character, CharacterSubID.Load, data);
	}

	public void sendCharacterSelect(int ucid)
	{
		sendPck_CharacterSelect data = new sendPck_CharacterSelect();
		data.ucid = ucid;
		SendPacket("sendCharacterSelect", PacketID.Character, CharacterSubID.Select, data);
	}

	public void sendBlockAccount()
	{
		// No data object is passed, so the request carries only its packet id and sub id.
		SendPacket("sendBlockAccount", PacketID.System, SystemSubID.BlockAccount);
	}

	public void sendItemInherit(List<sendPck_Inherit.InheritData> listInheritData)
	{
		sendPck_Inherit data = new sendPck_Inherit();
		// A null list throws here before anything is sent; byCount wraps past 255, so 256 entries
		// give a count of 0 while all 256 stay in listInheritData.
		data.byCount = (byte)listInheritData.Count;
		data.listInheritData = listInheritData;
		SendPacket("sendItemInherit", PacketID.Item, ItemSubID.Inherit, data);
	}
}
