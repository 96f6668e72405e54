/*
 * Sends requests to the server and parses their replies for daily achievements, account migration,
 * social account binding and UUID checks. Each parsed result goes to the login, option or
 * social-login handler. Migration runs over sub ids of packet id 39: a successful orig reply logs
 * into the session with the returned account. A finished process reply disconnects the session
 * and, on code 1, restarts the UUID login. The class also holds quit callbacks for message boxes,
 * a coroutine for character selection and a repeating ping coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PacketHandler : MonoBehaviour
{
    public delegate void FunctionMeetMonster();

#region Coding Function Header
	public void SendDayAchievementComplete(byte byIndex)
	{
		// Unlike the other senders, builds the packet by hand with id 8, sub id 10 and one byte,
		// and sends its raw data.
		sendPacket pck = new sendPacket((byte)8, (byte)10);
		
		pck.InsertBYTE(byIndex);
		
		SendPck(pck.Data);
	}
	
	public void ParserDayAchievementComplete(revPacket packet)
	{
		int dwReard = packet.ReadDWORD();
	}
	
	public void SendMigrateCheck(sendPck_MigrateCheck data)
	{
		SendPacket("SendMigrateCheck", 39, 1, data);
	}
	
	public void ParserMigrateCheck(revPacket packet)
	{
		revPck_MigrateCheck pck = new revPck_MigrateCheck();
		
		packet.makeClass(pck);
		
		UIManager.Inst.ngLogin.parserCheckMigrate(pck);
	}
	
	public void SendMigrateOrig(sendPck_MigrateOrig data)
	{
		SendPacket("SendMigrateOrig", 39, 2, data);
	}
		
	public void ParserMigrateOrig(revPacket packet)
	{
		revPck_MigrateOrig pck = new revPck_MigrateOrig();
		
		packet.makeClass(pck);
		
		// Return code 1 stores the account as the user id, then sends a session login with that
		// account and a fixed one-character password. Other codes do nothing.
		if (pck.sReturnCode == 1)
		{
			sendPck_SessionLoginUserInfo data = new sendPck_SessionLoginUserInfo();
			
			data._userinfo = 0;
			data._accountidsize = pck.sAccountlen;
			data._accountid = pck.szAccount;
			data._passwordsize = 1;
			data._password = "1";
			
			Managers.FamilyData.Userid = pck.szAccount;
			Managers.Packet.sendSessionLoginUserInfo(data);
		}
	}


	// 서버로 인증 코드를 요청 한다.
	public void SendMigrateCode()
	{
		SendPacket("SendMigrateCode", 2, 5);
	}

	// 서버에서 인증 코드를 보내 줬다.
	public void ParserMigrateCode(revPacket packet)
	{
		revPck_MigrateCode pck = new revPck_MigrateCode();
		
		packet.makeClass(pck);

		UIManager.Inst.ngOption.parserMC(pck);
	}



	// 인증 코드를 입력 받아 보 낸다.
	public void SendMigrateProcess(sendPck_MigrateProcess data)
	{
		SendPacket("SendMigrateProcess", 39, 3, data);
	}

	// 계정 이전 완료
	public void ParserMigrateProcess(revPacket packet)
	{
		short sReturnCode = packet.ReadWORD();
		
		// The session socket is closed before the result is checked, so it is closed on failure as
		// well. Only code 1 continues to the UUID login.
		Managers.Packet.DisConnectSocket(0, "Session");
		
		if(1 == sReturnCode)
		{
			UIManager.Inst.ngLogin.OnClickuuidLogin(null);
		}	
	}
	
	
	public void SendMigrateProcessBind(sendPck_MigrateProcessBind data)
	{
		SendPacket("SendMigrateProcessBind", 39, 4, data);
	}

	public void ParserSendMigrateProcessBind(revPacket packet)
	{
		short sReturnCode = packet.ReadWORD();

		KakaoManager.Instance.ParserSendMigrateProcessBind(sReturnCode);
	}



	// 서버로 연동 하기 한다.
	public void SendBindAccountreg(sendPck_BindAccountreg data)
	{
		SendPacket("SendBindAccountreg", 2, 6, data);
	}

	// 연동 하기 결과
	public void ParserBindAccountreg(revPacket packet)
	{
		short sReturnCode = packet.ReadWORD();

		KakaoManager.Instance.parserSocialRegister(sReturnCode);
	}


	// 서버로 연동 하기 해제 한다.
	public void SendBindAccountUnreg(sendPck_BindAccountUnreg data)
	{
		SendPacket("SendBindAccountUnreg", 2, 7, data);
	}

	// 연동 하기 해제 결과
	public void ParserBindAccountUnreg(revPacket packet)
	{
		short sReturnCode = packet.ReadWORD();

		KakaoManager.Instance.parserSocialUnRegister(sReturnCode);
	}

	/// <summary>
	/// UUID와 연동 체크
	/// </summary>
	public void sendPck_CheckRegistUUID()
	{
		sendPck_CheckRegistUUID pck = new sendPck_CheckRegistUUID();
		
		pck.sUUIDlen = (short)Managers.StrLength(Managers.FamilyData.szDeviceID);
		pck.szUUID = Managers.FamilyData.szDeviceID;
		
		SendPacket("sendPck_CheckRegistUUID: " + Managers.FamilyData.szDeviceID,
			2, 8, pck);
	}

	public void ParserCheckRegistUUID(revPacket packet)
	{
		short sReturnCode = packet.ReadWORD();

		// Only code 0 is acted on, and it is handled as an unregister result of 0. Other codes are
		// ignored.
		if (sReturnCode == 0)
		{
			KakaoManager.Instance.parserSocialUnRegister(0);
		}
	}
#endregion

    /// <summary>
    /// Quits only when OK was pressed, calling Managers.ThreadKill first. Any other button leaves
    /// the game running. ClientVersionOKEvent behaves the same way.
    /// </summary>
    private static void AssetbundleDownLoadOkEvent(NGMessageBox.eMessageBoxType param)
    {
        if (param == NGMessageBox.eMessageBoxType.okey)
        {
            Managers.ThreadKill();
            Application.Quit();
        }
    }


    private static void ClientVersionOKEvent(NGMessageBox.eMessageBoxType param)
    {
        if (param == NGMessageBox.eMessageBoxType.okey)
        {
            Managers.ThreadKill();
            Application.Quit();
        }
    }

    /// <summary>
    /// When tables load on a thread, waits one frame at a time until resources are initialised.
    /// Then a re-create starts at the daughter-name step, and a new character starts at the prefer
    /// step with first-connect set. Otherwise character ucid is selected. bRCreate takes priority
    /// over bCreate.
    /// </summary>
    private IEnumerator _ParserCharSelect(bool bRCreate, bool bCreate, int ucid)
    {
        if (AssetBundleManager.s_bTabelLoadThread)
        {
            while(!UIManagers.Instance.ResInit)
            {
                yield return null;                
            }
        }

        if (bRCreate)
        {
            UIManager.Inst.ngCreate.StartCreate(NGCreate.eCreateType.DaughterName);                 
        }
        else if (bCreate)
        {
            Managers.FamilyData.bFirstGameConnect = true;
            UIManager.Inst.ngCreate.StartCreate(NGCreate.eCreateType.Prefer);            
        }
        else
            Managers.Packet.sendCharacterSelect(ucid);
    }
    
    /// <summary>
    /// Waits 5 seconds before requesting last week's reward. Stopping the coroutine before then
    /// cancels the request.
    /// </summary>
    IEnumerator _SendPing()
    {
        yield return new WaitForSeconds(5.0f); // for Seconds
        Managers.FriendsData.sendLastWeekReword();
    }

    /// <summary>
    /// Sends a ping at once, then waits 30 seconds when UIDevelop.fPckDelay is positive and 1
    /// second otherwise. It then starts itself again by name, so pings repeat until
    /// StopCoroutine("SendPing") is called or the object is disabled. Each round ends the old
    /// coroutine and continues in a new one.
    /// </summary>
    IEnumerator SendPing()
    {
        sendpckPing();

        if (UIDevelop.fPckDelay > 0)
        {
            yield return new WaitForSeconds(30f); // for Seconds
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        Coroutine coroutine = StartCoroutine("SendPing");
    }
}
