/*
 * Builds outgoing requests and handles server replies for the friends, mail, help, invite-room,
 * GPS, shop, gacha, ranking, quest and heartbeat features of the partial PacketHandler
 * MonoBehaviour. Every send method creates a sendPacket from a command and sub-command byte, then
 * either appends fields in a fixed wire order or serializes a whole object with makeSendPacket,
 * and passes the bytes to SendPck. Strings go out as a one-byte length from Managers.StrLength
 * followed by the text, and counts and ids go out as WORD or DWORD. Most Parser methods fill a
 * typed reply object through makeClass or read raw fields in order, then write the result into
 * shared state under Managers or QuestManager and refresh UIManager windows. Several handlers act
 * only when the procedure state is named "GameRoom" or a window is open, and drop the reply
 * otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;

public partial class PacketHandler : MonoBehaviour
{
    /// <summary>
    /// Handles the reply to an add-favourite request. On result 1 the account is passed to
    /// FriendsData.sendAddDelBF with true, to add it; any other result leaves the friend data
    /// unchanged and opens an OK-only message box with a localized string.
    /// </summary>
    public void ParserAddBF(revPacket packet)
    {
        revPck_BF revPck = new revPck_BF();
        packet.makeClass(revPck);

        if (revPck.byResult == 1)
        {
            Managers.FriendsData.sendAddDelBF(revPck.strAccount, true);
        }
        else
        {
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(15034), NGMessageBox.eMessageBoxType.okey, null);
        }
    }

    /// <summary>
    /// Asks the server to remove a favourite. The body is the account's one-byte length and then
    /// the account text, so StrLength must fit 0–255: a length of 300 would be cast to the byte 44.
    /// </summary>
    public void sendRemoveBF(string userAccount)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_DELBF);
        sendPck.InsertBYTE((byte)Managers.StrLength(userAccount));            //userAccount 길이
        sendPck.InsertString(userAccount);                //userAccount
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Handles the remove-favourite reply with the same revPck_BF layout as the add reply. Only
    /// result 1 updates FriendsData, with false to remove; failure is silent here, unlike the add
    /// handler, which shows a message.
    /// </summary>
    public void ParserRemoveBF(revPacket packet)
    {
        revPck_BF revPck = new revPck_BF();
        packet.makeClass(revPck);

        if (revPck.byResult == 1)
        {
            Managers.FriendsData.sendAddDelBF(revPck.strAccount, false);
        }
    }

    /// <summary>
    /// Sends a letter: three length-prefixed strings in the order sender account, target name,
    /// message. The server reads them in that order, so swapping two Insert pairs would shift every
    /// field.
    /// </summary>
    public void sendSendLetter(string userAccount, string targetFName, string strMsg)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_SENDLETTER);
        sendPck.InsertBYTE((byte)Managers.StrLength(userAccount));            //userAccount 길이
        sendPck.InsertString(userAccount);                //userAccount
        sendPck.InsertBYTE((byte)Managers.StrLength(targetFName));            //targetFName 길이
        sendPck.InsertString(targetFName);                //targetFName
        sendPck.InsertBYTE((byte)Managers.StrLength(strMsg));            //strMsg 길이
        sendPck.InsertString(strMsg);                //strMsg
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Deserializes the send-letter reply so the packet is consumed; nothing else is done with it
    /// here.
    /// </summary>
    public void ParserSendLetter(revPacket packet)
    {
        revPck_SendLetter revPck = new revPck_SendLetter();
        packet.makeClass(revPck);
    }

    /// <summary>
    /// Requests the mailbox, at most once every 2 seconds of Time.time. NGMail.refreshTime is
    /// shared static state, so the throttle also covers the calls made from the broadcast and
    /// weekly-reward handlers. Example: a call at 10.0 sends, a call at 11.5 returns early, a call
    /// at 12.0 sends again.
    /// </summary>
    public void sendLoadLetter()
    {
        if (Time.time - NGMail.refreshTime < 2f)
            return;

        // The timestamp is stored before the send, so a call that lands within the next 2 seconds
        // is dropped even if this request gets no answer.
        NGMail.refreshTime = Time.time;

        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_LOADLETTER);
        SendPck(sendPck.Data);
    }

    public void ParserLoadLetter(revPacket packet)
    {
        revPck_LoadLetter revPck = new revPck_LoadLetter();
        packet.makeClass(revPck);

        // The whole letter list goes to the mail window, which fills its items from it.
        UIManager.Inst.ngMail.ParserLoadLetter(revPck);
    }

    /// <summary>
    /// Dispatches server broadcasts on byType. 10 and 11 pass the account and type to
    /// FriendsData.revAddDelBF. 8 and 9 do nothing. 13 updates a friend's tiara flag. 14 writes a
    /// system chat line. Every other type reloads the mailbox, which is subject to the 2-second
    /// throttle.
    /// </summary>
    public void ParserMsgBroadcasting(revPacket packet)
    {
        revPck_MsgBroadcasting revPck = new revPck_MsgBroadcasting();
        packet.makeClass(revPck);

        if (revPck.byType == 10 || revPck.byType == 11)                 // 10(즐겨찾기 추가), 11(즐겨찾기 삭제)
        {
            Managers.FriendsData.revAddDelBF(revPck.strAccount, revPck.byType);
        }
        else
        {
            if (revPck.byType == 8)
            {
            }
            else if (revPck.byType == 9)
            {
            }
            else if (revPck.byType == 13)
            {
                // dwValue is cast to byte, so only its low 8 bits reach revTiaraFlag; 258 would
                // arrive as 2.
                Managers.FriendsData.revTiaraFlag(revPck.strAccount, (byte)revPck.dwValue);
            }
            else if (revPck.byType == 14)
            {
                // The dictionary is indexed directly, so the account must already be in
                // dicAppFriendData; a missing key throws KeyNotFoundException before anything is
                // shown. The family name and szInfo fill the two placeholders of the localized
                // format string.
                string temp = string.Format(StringDefine.Get(293),
                                            Managers.FriendsData.dicAppFriendData[revPck.strAccount].familyName,
                                            revPck.szInfo);
                // UICore.Postposition runs over the formatted text before it reaches the chat
                // window as a system message.
                UIManager.Inst.ngChatting.SysMessage(UICore.Postposition(temp));
            }
            else
            {
                sendLoadLetter();
            }
        }
    }

    /// <summary>
    /// Asks the server to delete several letters. An empty list sends nothing. The body is the
    /// count as a WORD, then each id as a DWORD in list order. Example: ids [5, 7] give count 2,
    /// then 5, then 7.
    /// </summary>
    public void sendDeleteLetter(List<int> listMailID)
    {
        if (listMailID.Count == 0)
            return;

        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_DELLETTER);
        sendPck.InsertWORD((short)listMailID.Count);
        foreach (int mailId in listMailID)
        {
            sendPck.InsertDWORD(mailId);
        }
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The reply carries a single mail id as a DWORD. The mail window removes that item only while
    /// its GameObject is active; when the window is closed the id is read and nothing else happens.
    /// </summary>
    public void ParserDeleteLetter(revPacket packet)
    {
        int MailID = packet.ReadDWORD();

        if (UIManager.Inst.ngMail.gameObject.activeSelf)
        {
            UIManager.Inst.ngMail.DeleteLetterItem(MailID);
        }
    }

    /// <summary>
    /// Consumes the received-tiara list reply without using its contents.
    /// </summary>
    public void ParserRevTiaraList(revPacket packet)
    {
        revPck_RevTiaraList revPck = new revPck_RevTiaraList();
        packet.makeClass(revPck);
    }

    public void SendSendTiaraList()
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_TIARA_SENDLIST);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Marks each listed sender who is in dicAppFriendData as having sent a tiara and stores an
    /// expiry on the realtimeSinceStartup clock. Example: realtime 125.7 and dwTime 3600 give
    /// (int)125.7 + 3600 = 3725. Senders not in the dictionary are skipped. Rank data is rebuilt
    /// afterwards even when dwCount is 0.
    /// </summary>
    public void ParserSendTiaraList(revPacket packet)
    {
        revPck_ResSendTiaraList revPck = new revPck_ResSendTiaraList();
        packet.makeClass(revPck);

        // The loop runs to dwCount, so SendTiaraList must hold at least dwCount entries.
        for (int i = 0; i < revPck.dwCount; i++)
        {
            if (Managers.FriendsData.dicAppFriendData.ContainsKey(revPck.SendTiaraList[i].strSenderAccount))
            {
                Managers.FriendsData.dicAppFriendData[revPck.SendTiaraList[i].strSenderAccount].bSendTiara = true;
                Managers.FriendsData.dicAppFriendData[revPck.SendTiaraList[i].strSenderAccount].dwSendTiaraTime =
                    (int)Time.realtimeSinceStartup + revPck.SendTiaraList[i].dwTime;
            }
        }

        Managers.FriendsData.SetRankData();
    }

    /// <summary>
    /// The received-help and sent-help replies share revPck_ResultHelpList. The bool passed to
    /// ParserHelpList is the only thing that tells them apart: false here, true in
    /// ParserSendHelpList.
    /// </summary>
    public void ParserRevHelpList(revPacket packet)
    {
        revPck_ResultHelpList revPck = new revPck_ResultHelpList();
        packet.makeClass(revPck);

        Managers.FriendRoomData.ParserHelpList(revPck, false);
    }

    public void ParserSendHelpList(revPacket packet)
    {
        revPck_ResultHelpList revPck = new revPck_ResultHelpList();
        packet.makeClass(revPck);

        Managers.FriendRoomData.ParserHelpList(revPck, true);
    }

    /// <summary>
    /// Sends a help request: the target account with its one-byte length, then a one-byte help
    /// type.
    /// </summary>
    public void sendRevHelp(string userAccount, byte type)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_HELP);
        sendPck.InsertBYTE((byte)Managers.StrLength(userAccount));            //userAccount 길이
        sendPck.InsertString(userAccount);                //userAccount
        sendPck.InsertBYTE(type);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// On result 1, records the help in FriendRoomData's sent list before the help-out window
    /// starts its result display, so the window can read the updated list. Any other result is
    /// ignored.
    /// </summary>
    public void ParserSendHelp(revPacket packet)
    {
        revPck_HelpOut revPck = new revPck_HelpOut();
        packet.makeClass(revPck);
        if (revPck.byResult == 1)
        {
            Managers.FriendRoomData.AddSendHelpList(revPck.strAccount, revPck.byType);

            UIManager.Inst.ngHelpOut.ResultHelpOutStart(revPck);
        }
    }

    /// <summary>
    /// The mirror of ParserSendHelp for help this user received. On result 1 it updates the
    /// received list, then starts the be-help display.
    /// </summary>
    public void ParserRevHelp(revPacket packet)
    {
        revPck_BeHelp revPck = new revPck_BeHelp();
        packet.makeClass(revPck);
        if (revPck.byResult == 1)
        {
            Managers.FriendRoomData.UpdateRevHelpList(revPck.strAccount, revPck.byType);

            UIManager.Inst.ngHelpOut.ResultBeHelpStart(revPck);
        }
    }

    /// <summary>
    /// Reads a raw broadcast in wire order: a length byte, the account string and a type byte. The
    /// reads must stay in this order because each one advances the packet position. The help is
    /// always added to the received list.
    /// </summary>
    public void ParserSendHelpBroad(revPacket packet)
    {
        byte byLen = packet.ReadBYTE();
        string strAccount = packet.ReadSTRING_B();
        byte byType = packet.ReadBYTE();

        Managers.FriendRoomData.AddRevHelpList(strAccount, byType);

        // The help-out window is switched to the own-room layout only when the state is
        // "GameRoom", FriendRoomData does not mark a friend's room, and the window reference is
        // set (Unity's implicit bool).
        if (Managers.Procedure.CurrentState.name == "GameRoom")
        {
            if (Managers.FriendRoomData.bIsFrienRoom == false)
            {
                if (UIManager.Inst.ngHelpOut)
                    UIManager.Inst.ngHelpOut.SetFriendRoom(false);
            }
        }
    }

    /// <summary>
    /// Requests the invite list for one account and daughter name under CMD_FAMILY. The reply
    /// arrives in ParserInviteRoomList.
    /// </summary>
    public void SendInviteRoomList(string szAccount, string szDaughterName)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_FAMILY, (byte)USER_SUB_PACKET.REQ_RECVINVITEDAUGHTERLIST);

        sendPck.InsertBYTE((byte)Managers.StrLength(szAccount));
        sendPck.InsertString(szAccount);
        sendPck.InsertBYTE((byte)Managers.StrLength(szDaughterName));
        sendPck.InsertString(szDaughterName);

        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The reply is forwarded to GameRoom.Inst only while the procedure state is "GameRoom". In any
    /// other state it is parsed and dropped.
    /// </summary>
    public void ParserInviteRoomList(revPacket packet)
    {
        revPck_InviteDaughterList revPck = new revPck_InviteDaughterList();
        packet.makeClass(revPck);

        if (Managers.Procedure.CurrentState.name == "GameRoom")
        {
            GameRoom.Inst.RecvInviteRoomList(revPck);
        }
    }

    /// <summary>
    /// Writes the five length fields into the caller's InviteDaughterUpdateInfo from its current
    /// strings before serializing. The caller's object is changed, and its strings must be set
    /// before the call or the lengths will be wrong.
    /// </summary>
    public void SendInviteRoomListUpdate(InviteDaughterUpdateInfo data)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_FAMILY, (byte)USER_SUB_PACKET.REQ_UPDATEINVITEDAUGHTERLIST);

        data.bylenMyAccount = (byte)Managers.StrLength(data.strMyAccount);
        data.bylenMyDaughter = (byte)Managers.StrLength(data.strMyDaughter);
        data.bylenAccount = (byte)Managers.StrLength(data.strAccount);
        data.bylenFamilyName = (byte)Managers.StrLength(data.strFamilyName);
        data.bylenDaughter = (byte)Managers.StrLength(data.strDaughter);

        sendPck.makeSendPacket(data);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The body is the account, then the daughter name, each with a length prefix, and then
    /// inviteNum as one byte, so inviteNum must be 0–255.
    /// </summary>
    public void SendInviteRoomListDelete(int inviteNum, string szAccount, string szDaughterName)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_FAMILY, (byte)USER_SUB_PACKET.REQ_DELETEINVITEDAUGHTERLIST);

        sendPck.InsertBYTE((byte)Managers.StrLength(szAccount));
        sendPck.InsertString(szAccount);
        sendPck.InsertBYTE((byte)Managers.StrLength(szDaughterName));
        sendPck.InsertString(szDaughterName);
        sendPck.InsertBYTE((byte)inviteNum);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Like ParserInviteRoomList, the feature reply reaches GameRoom only in the "GameRoom" state.
    /// </summary>
    public void ParserInviteRoomListFeature(revPacket packet)
    {
        revPck_InviteDaughterFeature revPck = new revPck_InviteDaughterFeature();
        packet.makeClass(revPck);

        if (Managers.Procedure.CurrentState.name == "GameRoom")
        {
            GameRoom.Inst.RecvInviteRoomListFeature(revPck);
        }
    }

    /// <summary>
    /// Builds a full insert record. The sender's own account comes from FamilyData.Userid and its
    /// daughter from child.name; the target fields come from the arguments. Each string's byte
    /// length is set right after its text, so the lengths match what is serialized.
    /// </summary>
    public void SendInviteRoomListInsert(int inviteNum, byte bMydaughter, string account, string familyName, string name, float fPoint1, float fPoint2, byte playAni)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_FAMILY, (byte)USER_SUB_PACKET.REQ_INVITEDAUGHTERINSERT);
        InviteDaughterUpdateInfo sendIDUI = new InviteDaughterUpdateInfo();

        sendIDUI.strMyAccount = Managers.FamilyData.Userid;
        sendIDUI.bylenMyAccount = (byte)Managers.StrLength(sendIDUI.strMyAccount);
        sendIDUI.strMyDaughter = Managers.FamilyData.child.name;
        sendIDUI.bylenMyDaughter = (byte)Managers.StrLength(sendIDUI.strMyDaughter);
        sendIDUI.byInviteNum = (byte)inviteNum;
        sendIDUI.byMyDaughter = bMydaughter;
        sendIDUI.strAccount = account;
        sendIDUI.bylenAccount = (byte)Managers.StrLength(sendIDUI.strAccount);
        sendIDUI.strFamilyName = familyName;
        sendIDUI.bylenFamilyName = (byte)Managers.StrLength(sendIDUI.strFamilyName);
        sendIDUI.strDaughter = name;
        sendIDUI.bylenDaughter = (byte)Managers.StrLength(sendIDUI.strDaughter);
        sendIDUI.fPoint1 = fPoint1;
        sendIDUI.fPoint2 = fPoint2;
        sendIDUI.byPlayAni = playAni;

        sendPck.makeSendPacket(sendIDUI);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Only result 1 is acted on, and only in the "GameRoom" state. A failed insert gives the user
    /// no message.
    /// </summary>
    public void ParserInviteRoomListInsert(revPacket packet)
    {
        InviteDaughterInsertFeature revPck = new InviteDaughterInsertFeature();
        packet.makeClass(revPck);

        if (revPck.byResult != 1)
            return;

        if (Managers.Procedure.CurrentState.name == "GameRoom")
        {
            GameRoom.Inst.Recv_InviteDaughterInsertFeature(revPck);
        }
    }

    public void sendFriendReqTitle(string account)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_FAMILY, (byte)USER_SUB_PACKET.REQ_FRIENDREQTITLE);
        sendPck.InsertBYTE((byte)Managers.StrLength(account));
        sendPck.InsertString(account);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Shows a friend's title in a confirm box and, on OK, sends a message through KakaoManager.
    /// Replies for accounts missing from dicFriendData are ignored.
    /// </summary>
    public void ParserFriendReqTitle(revPacket packet)
    {
        revFriendReqTitle revPck = new revFriendReqTitle();
        packet.makeClass(revPck);

        if (Managers.FriendsData.dicFriendData.ContainsKey(revPck.strAccount) == false)
            return;


        FriendData friendData = Managers.FriendsData.dicFriendData[revPck.strAccount];


        // The bracketed hex codes are inline colour tags for the message box. The title sits
        // between two localized lines.
        string contents = string.Format("[FF0000]{0}\n[F1AF22]{1}\n\n[FFFFFF]{2}",
                                        StringDefine.Get(20090),
                                        revPck.strTitle,
                                        StringDefine.Get(20091) );

        // The lambda captures friendData, so the message on OK goes to the friend as stored when
        // the reply arrived, even if the dictionary changes before the user answers.
        NGMessageBox.Inst.Open(friendData.familyName, contents,
                               NGMessageBox.eMessageBoxType.okeycancel, (s) =>
                               {
                                   if (s == NGMessageBox.eMessageBoxType.okey)
                                   {
                                       KakaoManager.Instance.sendKakaoMessage(friendData.userKey,
                                                                              StringDefine.Get(
                                                                                  friendData.kakaoNickName + 5));
                                   }
                               });
    }

    /// <summary>
    /// SetNoAppData runs first. Then every listed account that is in dicUnInstallFriendData is
    /// flagged as already invited; accounts not in the dictionary are skipped.
    /// </summary>
    public void ParserRevInvite(revPacket packet)
    {
        revPck_ResultInviteList revPck = new revPck_ResultInviteList();
        packet.makeClass(revPck);

        Managers.FriendsData.SetNoAppData();

        for (int i = 0; i < revPck.dwCount; i++)
        {
            if (Managers.FriendsData.dicUnInstallFriendData.ContainsKey(revPck.InviteList[i].szAccount))
            {
                Managers.FriendsData.dicUnInstallFriendData[revPck.InviteList[i].szAccount].bInviteMsg = true;
            }
        }
    }

    /// <summary>
    /// The favourites list is stored before SetRankData, so the rank rebuild sees the new list.
    /// </summary>
    public void ParserBF(revPacket packet)
    {
        revPck_ResultBFList revPck = new revPck_ResultBFList();
        packet.makeClass(revPck);

        Managers.FriendsData.RevBFList(revPck);
        Managers.FriendsData.SetRankData();
    }

    /// <summary>
    /// Adds the received amounts to gold, sociality and the child's actingPower. These are deltas,
    /// unlike the use-counter handlers below, which overwrite. dwTiara is cast to short before it
    /// is added.
    /// </summary>
    public void ParserGetPoint(revPacket packet)
    {
        revPck_GetPoint revPck = new revPck_GetPoint();
        packet.makeClass(revPck);

        Managers.FamilyData.gold += revPck.dwMoney;
        Managers.FamilyData.sociality += revPck.dwSocial;
        Managers.FamilyData.child.actingPower += (short)revPck.dwTiara;
    }

    public void sendKakaoFriendClear()
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_KAKAOFRIENDCLEAR);
        SendPck(sendPck.Data);
    }

    public void sendKakaoAppFriend(sendPck_KakaoFriend data)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_ADDKAKAOFRIEND);
        sendPck.makeSendPacket(data);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Local friend data is cleared before the request, so the lists stay empty until the server's
    /// answer refills them.
    /// </summary>
    public void sendFriendListReq()
    {
        Managers.FriendsData.ClearFriendData();

        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_FRIENDLIST);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The room X position is always sent first, even when no visit follows. An empty account stops
    /// the method before the visit request is built.
    /// </summary>
    public void sendFriendVisit(string userAccount)
    {
        Managers.Packet.SendUserRoomPosX();

        if (userAccount == string.Empty)
        {
            return;
        }


        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_FRIEND_VISIT);
        sendPck.InsertBYTE((byte)Managers.StrLength(userAccount));            //userAccount 길이
        sendPck.InsertString(userAccount);                //userAccount
        SendPck(sendPck.Data);
    }

    public void ParserFriendVisit(revPacket packet)
    {
        revPck_FriendVisit revPck = new revPck_FriendVisit();
        packet.makeClass(revPck);

        Managers.FriendRoomData.ParserFriendVisit(revPck);
    }

    /// <summary>
    /// Sends an invitation for one account. The reply arrives in ParserFriendInvitation.
    /// </summary>
    public void sendFriendInvitation(string userAccount)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_INVITATION);
        sendPck.InsertBYTE((byte)Managers.StrLength(userAccount));            //userAccount 길이
        sendPck.InsertString(userAccount);                //userAccount
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Result 1 marks the account as invited and refreshes the invite panel if the friend window is
    /// shown. Results 2 and 3 open different localized message boxes. Any other result does
    /// nothing.
    /// </summary>
    public void ParserFriendInvitation(revPacket packet)
    {
        revPck_FriendInvitation revPck = new revPck_FriendInvitation();
        packet.makeClass(revPck);

        if (revPck.byResult == 1)
        {
            if (Managers.FriendsData.dicUnInstallFriendData.ContainsKey(revPck.strAccount))
            {
                Managers.FriendsData.dicUnInstallFriendData[revPck.strAccount].bInviteMsg = true;

                if (UIManager.Inst.ngFriendInfo.IsShow())
                    UIManager.Inst.ngFriendInfo.panelInvite.UpdateInvite(revPck.strAccount);
            }
        }
        else if (revPck.byResult == 2)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(200209), NGMessageBox.eMessageBoxType.okey, null);
        }
        else if (revPck.byResult == 3)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(58), NGMessageBox.eMessageBoxType.okey, null);
        }
    }

    /// <summary>
    /// The whole GPS update object is serialized by makeSendPacket in its own field order.
    /// </summary>
    public void sendGpsUpdate(sendPck_GpsUpdate data)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_GPSUPDATE);
        sendPck.makeSendPacket(data);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The body is the maxCount byte, always 0 here, followed by the on/off setting byte.
    /// </summary>
    public void sendGpsLoad(byte byGpsOn)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_GPSLOAD);
        sendPck.InsertBYTE((byte)0);    // maxCount
        sendPck.InsertBYTE((byte)byGpsOn);  // 설정
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Uses the same REQ_GPSLOAD sub-command as sendGpsLoad but sends a length-prefixed name
    /// instead of the two setting bytes.
    /// </summary>
    public void SendGpsFindFriend(string szName)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_GPSLOAD);
        sendPck.InsertBYTE((byte)Managers.StrLength(szName));            //szName 길이
        sendPck.InsertString(szName);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Stores the GPS result in FriendsData first. The recommend list is then rebuilt only when the
    /// friend window exists and is shown; the null check keeps a missing window from throwing.
    /// </summary>
    public void ParserGpsLoad(revPacket packet)
    {
        revPck_GpsLoad revPck = new revPck_GpsLoad();
        packet.makeClass(revPck);

        Managers.FriendsData.ParserGpsLoad(revPck);

        if (UIManager.Inst.ngFriendInfo != null && UIManager.Inst.ngFriendInfo.IsShow())
        {
            UIManager.Inst.ngFriendInfo.panelRecommendFriend.UpdateRecommendFriendList();
        }
    }

    /// <summary>
    /// The body is the account with its length prefix, followed by the item id as a DWORD.
    /// </summary>
    public void sendGiftRequest(string szAccount, int dwID)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_GIFT_REQUEST);
        sendPck.InsertBYTE((byte)Managers.StrLength(szAccount));
        sendPck.InsertString(szAccount);
        sendPck.InsertDWORD((int)dwID);
        SendPck(sendPck.Data);
    }

    public void sendBuyItemPay(int payindex)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_ITEM, (byte)ITEM_SUB_PACKET.REQ_BUYITEM_PAY);
        sendPck.InsertDWORD((int)payindex);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Only the result byte is passed on, to the shop's store-buy handler.
    /// </summary>
    public void ParserBuyItemPay(revPacket packet)
    {
        revPck_BuyItemPay revPck = new revPck_BuyItemPay();
        packet.makeClass(revPck);

        UIManager.Inst.ngShop.ParserStoreTranBuy(revPck.byResult);
    }

    /// <summary>
    /// The slot index is sent as a WORD.
    /// </summary>
    public void sendItemGacha(short sSlot)
    {
        Managers.DebugLog("sendItemGacha");

        sendPacket sendPck = new sendPacket( (byte)GAME_PACKET.CMD_ITEM, (byte)ITEM_SUB_PACKET.REQ_ITEMGACHA );
        sendPck.InsertWORD((short)sSlot);              // 인덱스
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Queues gacha rewards and plays the gacha effect. The effect object is found by name, or
    /// created with a UIGachaEffect component when absent, so StartEffect at the end always has a
    /// target. A found object must already carry UIGachaEffect, or GetComponent returns null.
    /// </summary>
    public void ParserItemGacha(revPacket packet)
    {
        Managers.DebugLog("ParserItemGacha");

        revPck_ItemGacha revPck = new revPck_ItemGacha();
        packet.makeClass(revPck);

        // 가챠 이펙트는 가챠,장비,인테리어 창을 띄우기 전에 못가져온 경우에 가져오도록 수정.
        GameObject gachaUIObj = GameObject.Find("UIGachaEffect");
        if (gachaUIObj == null)
        {
            gachaUIObj = new GameObject("UIGachaEffect", typeof(UIGachaEffect));
        }

        // Reward items are queued only when a current procedure component exists and the state is
        // "GameRoom" or "GameField". The two cases add the same items. In any other state the
        // effect still plays but no rewards are added.
        Component comp = Managers.Procedure.CurrentComponent;

        if (comp != null)
        {
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    foreach (GachaItem item in revPck.gachaItemList)
                    {
                        UIManager.Inst.ngReward.AddItem((int)item.dwItemID);
                    }
                    break;

                case "GameField":
                    foreach (GachaItem item in revPck.gachaItemList)
                    {
                        UIManager.Inst.ngReward.AddItem((int)item.dwItemID);
                    }
                    break;
            }
        }

        //****************************************************** 아이템 획득 연출부분 처리.

        DelayItem.CatchItem = false;

        // DelayItem.CatchItem is set to false just before the effect starts.
        gachaUIObj.GetComponent<UIGachaEffect>().StartEffect();
    }

    public void sendReqRankScore()
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_RANK, (byte)RANK_SUB_PACKET.REQ_RANK);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// After FriendsData takes the rank scores, KakaoManager.fRankTimer is set back to 600.0f.
    /// </summary>
    public void ParserRankScore(revPacket packet)
    {
        revPck_RankScore revPck = new revPck_RankScore();
        packet.makeClass(revPck);

        Managers.FriendsData.ParserRankScore(revPck);

        KakaoManager.fRankTimer = 600.0f;
    }

    public void ParserInitWeekPoint(revPacket packet)
    {
    }

    /// <summary>
    /// Overwrites the weekly score, accrued score, grade and refresh-days values, then calls
    /// UpdateMyPoint so it reads the new numbers.
    /// </summary>
    public void ParserRankMyPoint(revPacket packet)
    {
        revPck_RankMyScore revPck = new revPck_RankMyScore();
        packet.makeClass(revPck);

        Managers.FamilyData.WeeklyScore = revPck.dwWeeklyScore;
        Managers.FamilyData.AccrueScore = revPck.dwAccrueScore;
        Managers.FamilyData.FamilyRank = revPck.byGrade;
        Managers.FriendsData.rankRefreshRemainDay = revPck.byRankRefreshRemainDay;

        Managers.FriendsData.UpdateMyPoint();
    }

    /// <summary>
    /// Each last-week packet adds data through FriendsData. The end marker, handled next, starts
    /// the reward check.
    /// </summary>
    public void ParserLastWeekPoint(revPacket packet)
    {
        revPck_LastWeekPoint revPck = new revPck_LastWeekPoint();
        packet.makeClass(revPck);
        Managers.FriendsData.ParserLastWeekPoint(revPck);
    }

    /// <summary>
    /// Starts the coroutine on this MonoBehaviour. It stops if this component is disabled or
    /// destroyed.
    /// </summary>
    public void ParserLastWeekPointEnd(revPacket packet)
    {
        Coroutine cor = StartCoroutine(LastWeekReword());
    }

    /// <summary>
    /// Polls once per frame until the user's own entry is in dicLastWeekScoreData with uninstall
    /// set, then sends the reward request once and stops. While the entry is missing or uninstall
    /// is false, it keeps waiting at each end of frame without limit.
    /// </summary>
    IEnumerator LastWeekReword()
    {
        while (true)
        {
            FriendData friendData = null;

            if (Managers.FriendsData.dicLastWeekScoreData.ContainsKey(Managers.FamilyData.Userid))
            {
                friendData = Managers.FriendsData.dicLastWeekScoreData[Managers.FamilyData.Userid];
            }

            if (friendData == null)
            {
                // 탈퇴함.
            }
            else if (friendData.uninstall)
            {
                // 1회 실행만 하자.
                if (Managers.FamilyData.dwLastWeekRank <= 1) // 1등
                {
                    // A stored rank of 1 or less, such as 0, becomes 1 and is sent with a count of
                    // 1. Otherwise the rank goes out with the number of last-week entries.
                    // Example: rank 3 with 12 entries sends (3, 12).
                    Managers.FamilyData.dwLastWeekRank = 1;

                    sendLastWeekReword(Managers.FamilyData.dwLastWeekRank, 1);
                    break;
                }
                else
                {
                    sendLastWeekReword(Managers.FamilyData.dwLastWeekRank, Managers.FriendsData.dicLastWeekScoreData.Count);
                    break;
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// A rank of 0 or less ends the handler with no effect. Otherwise the mailbox is reloaded,
    /// within the 2-second throttle. The message shows FamilyData.dwLastWeekRank, which
    /// sendLastWeekReword stored, not the dwRank read here.
    /// </summary>
    public void ParserLastWeekReword(revPacket packet)
    {
        int dwRank = packet.ReadDWORD();

        if (dwRank <= 0)
            return;

        sendLoadLetter();
        NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15044), Managers.FamilyData.dwLastWeekRank), NGMessageBox.eMessageBoxType.okey, null);
    }

    /// <summary>
    /// Stores the rank locally before sending, so ParserLastWeekReword can show it when the reply
    /// comes back.
    /// </summary>
    public void sendLastWeekReword(int dwRank, int dwCount)
    {
        Managers.FamilyData.dwLastWeekRank = dwRank;

        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_RANK, (byte)RANK_SUB_PACKET.REQ_LASTWEEKREWORD);
        sendPck.InsertDWORD(dwRank);
        sendPck.InsertDWORD(dwCount);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The heartbeat ping has no body.
    /// </summary>
    public void sendpckPing()
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_HEART_BEAT, (byte)HEART_BEAT_SUB_PACKET.NOT_PING);
        SendPck(sendPck.Data);
    }

    public void sendpckState()
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_HEART_BEAT, (byte)HEART_BEAT_SUB_PACKET.REQ_STATE);
        SendPck(sendPck.Data);
    }

    public void ParserpckState(revPacket packet)
    {
    }

    /// <summary>
    /// The quest replies are deserialized here and handed to the static QuestManager, which does
    /// all further handling.
    /// </summary>
    public void ParserCurrQuest(revPacket packet)
    {
        revPck_CurrQuest revPck = new revPck_CurrQuest();
        packet.makeClass(revPck);
        QuestManager.ParserCurrQuest(revPck);
    }

    public void ParserCompletedQuest(revPacket packet)
    {
        revPck_CompletedQuest revPck = new revPck_CompletedQuest();
        packet.makeClass(revPck);
        QuestManager.ParserCompletedQuest(revPck);
    }

    public void ParserMainQuestInfo(revPacket packet)
    {
        revPck_MainQuestInfo revPck = new revPck_MainQuestInfo();
        packet.makeClass(revPck);
        QuestManager.ParserMainQuest(revPck);
    }

    public void sendQuestDataClick(int dwIdx)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.REQ_QUEST_CLICK);
        sendPck.InsertDWORD(dwIdx);
        SendPck(sendPck.Data);
    }

    public void sendMainQuestEnding(int dwIdx)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.REQ_MAIN_QUEST_ENDING);
        sendPck.InsertDWORD(dwIdx);
        SendPck(sendPck.Data);
    }

    public void sendMainQuestReq()
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.REQ_MAIN_QUEST_STAT);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The main-quest items are removed from the quest window before the completion request goes
    /// out, so the window is empty until the server's answer repopulates it.
    /// </summary>
    public void sendMainQuestCompleteReward()
    {
        UIManager.Inst.ngQuest.DeleteMainQuestItemAll();

        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.REQ_MAIN_QUEST_COMPLETE);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The quest slot is sent as a single byte.
    /// </summary>
    public void sendMainQuestImmediateComplete(byte bySlot)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.REQ_MAINQUEST_IMMEDIATE_COMPLETE);
        sendPck.InsertBYTE(bySlot);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The quest index and sub id are sent as two DWORDs, in that order.
    /// </summary>
    public void sendQuestDataImmediateClick(int dwIdx, int subId)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.QUEST_IMMEDIATE_COMPLETE);
        sendPck.InsertDWORD(dwIdx);
        sendPck.InsertDWORD(subId);
        SendPck(sendPck.Data);
    }

    public void sendQuestActive(int dwIdx)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.REQ_RESET_ACTIVECOMPLETE);
        sendPck.InsertDWORD(dwIdx);
        SendPck(sendPck.Data);
    }

    public void sendQuestComfirmReward(int dwIdx)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.REQ_CONFIRM_REWARD);
        sendPck.InsertDWORD(dwIdx);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The command and sub-command are literal bytes rather than enum members. The body is one
    /// DWORD index.
    /// </summary>
    public void sendTutorialQuestComplete(int dwIdx)
    {
        sendPacket sendPck = new sendPacket((byte)101, (byte)1);
        sendPck.InsertDWORD(dwIdx);
        SendPck(sendPck.Data);
    }

    public void sendSkipTutorial()
    {
        Managers.DebugLog("sendSkipTutorial", 1);

        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.REQ_TUTORIAL_INIT);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Event lists are ignored once dwEndingIndex is above 0. The return happens before makeClass,
    /// so the packet body is never read.
    /// </summary>
    public void ParserEventList(revPacket packet)
    {
        if (Managers.FamilyData.dwEndingIndex > 0)
            return;

        revPck_SystemEventList revPck = new revPck_SystemEventList();
        packet.makeClass(revPck);

        QuestManager.ParserEventList(revPck);
    }

    public void ParserSystemEventNew(revPacket packet)
    {
        revPck_SystemEventNew revPck = new revPck_SystemEventNew();
        packet.makeClass(revPck);

        QuestManager.ParserSystemEventNew(revPck);
    }

    public void ParserSystemEventEnd(revPacket packet)
    {
        revPck_SystemEventEnd revPck = new revPck_SystemEventEnd();
        packet.makeClass(revPck);

        QuestManager.ParserSystemEventEnd(revPck);
    }

    public void ParserEventLoadComplete(revPacket packet)
    {
        revPck_SystemEventLoadComplete revPck = new revPck_SystemEventLoadComplete();
        packet.makeClass(revPck);

        QuestManager.ParserEventLoadComplete(revPck);
    }

    public void ParserEventComplete(revPacket packet)
    {
        revPck_SystemEventComplete revPck = new revPck_SystemEventComplete();
        packet.makeClass(revPck);

        QuestManager.ParserEventComplete(revPck);
    }

    /// <summary>
    /// The ruby and tiara use counters, and sociality below, overwrite the stored value with the
    /// server's number instead of adding to it.
    /// </summary>
    public void ParserUseRuby1(revPacket packet)
    {
        revPck_UseRuby1 revPck = new revPck_UseRuby1();
        packet.makeClass(revPck);

        Managers.FamilyData.dwUseRuby1 = revPck.dwRuby1;
    }

    public void ParserUseRuby2(revPacket packet)
    {
        revPck_UseRuby2 revPck = new revPck_UseRuby2();
        packet.makeClass(revPck);

        Managers.FamilyData.dwUseRuby2 = revPck.dwRuby2;
    }

    public void ParserUseTiara1(revPacket packet)
    {
        revPck_UseTiara1 revPck = new revPck_UseTiara1();
        packet.makeClass(revPck);

        Managers.FamilyData.dwUseTiara1 = revPck.dwTiara1;
    }

    public void ParserUseTiara2(revPacket packet)
    {
        revPck_UseTiara2 revPck = new revPck_UseTiara2();
        packet.makeClass(revPck);

        Managers.FamilyData.dwUseTiara2 = revPck.dwTiara2;
    }

    public void ParserSociality(revPacket packet)
    {
        revPck_Sociality revPck = new revPck_Sociality();
        packet.makeClass(revPck);

        Managers.FamilyData.dwEventSociality = revPck.dwEventSociality;
    }

    public void sendTutorialAfterEvent()
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.REQ_TUTORIAL_AFTER_EVENT_COMPLETE);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Here result 0 means success. On success it plays the item sound, increments the chest-up
    /// count, and, when the local entity exists, attaches an EntityBrestUp component with the old
    /// and new values and stores the new type. The ability value is updated either way.
    /// </summary>
    public void ParserChestUp(revPacket packet)
    {
        revPck_ItemChestUp revPck = new revPck_ItemChestUp();
        packet.makeClass(revPck);

        if (revPck.byResult == 0)
        {
            AudioManager.Instance.PlayItemUseSound(revPck.dwItem);

            Managers.FamilyData.child.byBreastUpCnt++;
            EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
            if (entityMySelf != null)
            {
                // A new component is added on every successful reply. It is given the previous and
                // new values so it can change between them.
                EntityBrestUp eff = entityMySelf.entityGO.AddComponent<EntityBrestUp>();	// component 에서 해제됨.
                eff.Init(entityMySelf, revPck.dwPreBrest, revPck.dwBrest);
                entityMySelf.nBreastType = revPck.dwBrest;
            }

            // The new value is boxed as object for SetAbility under the BreastSize key.
            Managers.FamilyData.child.ability.SetAbility((int)AbilityList.BreastSize, (object)(int)revPck.dwBrest);

            // 인벤토리 UI는 최신화 시켜준다.
            UIManager.Inst.ngStorage.Show(false);
        }
        else
        {
            // Any non-zero result shows a localized error in an OK-only box and changes no local
            // state.
            NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(56), NGMessageBox.eMessageBoxType.okey, null);
        }
    }

    /// <summary>
    /// The body is the slot as a WORD, the item as a DWORD and the inventory type as a BYTE.
    /// </summary>
    public void sendChestUp(short sSlot, int dwItem, byte byInvenType)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_ITEM, (byte)ITEM_SUB_PACKET.REQ_ITEMCHESTUP);
        sendPck.InsertWORD((short)sSlot);
        sendPck.InsertDWORD(dwItem);
        sendPck.InsertBYTE(byInvenType);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The notice text is shown as-is in an OK-only message box under a localized title.
    /// </summary>
    public void ParserChatNotice(revPacket packet)
    {
        Managers.DebugLog("ParserChatNotice", 1);

        revPck_ChatNotice revPck = new revPck_ChatNotice();
        packet.makeClass(revPck);

        NGMessageBox.Inst.Open(StringDefine.Get(15), revPck.strChat, NGMessageBox.eMessageBoxType.okey, null);
    }

    public void sendSetSex(byte bySex)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_CHANGE_USER_INFO, (byte)CHANGE_USER_INFO_SUB_PACKET.REQ_SEX);

        // 성별
        sendPck.InsertBYTE(bySex);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The flag is sent and stored locally right away, without waiting for a server reply, so the
    /// local value changes even if the server refuses.
    /// </summary>
    public void sendGpsFlag(byte byType)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_GPSFLAG);
        sendPck.InsertBYTE(byType);
        SendPck(sendPck.Data);

        Managers.FamilyData.GpsFlag = byType;
    }

    public void sendTiaraFlag(byte byType)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_TIARAFLAG);
        sendPck.InsertBYTE((byte)byType);   // 티아라 타입: 0 - 주기, 1 - 받기, 2 - 공개, 3 - 비공개
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The body is the item index as a DWORD, then the account with its length prefix.
    /// </summary>
    public void sendItemPresent(int nIndex, string szAccount)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_ITEM, (byte)ITEM_SUB_PACKET.REQ_ITEMPRESENT);
        sendPck.InsertDWORD((int)nIndex);
        sendPck.InsertBYTE((byte)Managers.StrLength(szAccount));            //szAccount 길이
        sendPck.InsertString(szAccount);                //szAccount
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// Requests a package by type, sent as one byte under the heartbeat command.
    /// </summary>
    public void sendReqPacket(byte byPckType)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_HEART_BEAT, (byte)HEART_BEAT_SUB_PACKET.NOT_REQPACKAGE);
        sendPck.InsertBYTE(byPckType);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The single DWORD in this reply is stored in FamilyData.dwMailCount.
    /// </summary>
    public void ParserGPSCoin(revPacket packet)
    {
        Managers.FamilyData.dwMailCount = packet.ReadDWORD();
    }

    /// <summary>
    /// Reads the state byte, so the packet is consumed; the value has no further effect here.
    /// </summary>
    public void ParserAutoSchedule(revPacket packet)
    {
        byte byState = packet.ReadBYTE();
    }

    public void ParserAutoRollBack(revPacket packet)
    {
        byte byResult = packet.ReadBYTE();  // 결과: 0-실패, 1-성공 
    }

    /// <summary>
    /// The flag is inverted on the wire: privateProfile true sends 0 and false sends 1.
    /// </summary>
    public void SendPrivateProfile()
    {
        byte byState = (byte)(Managers.FamilyData.privateProfile ? 0 : 1);
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_POFILEFLAG);
        sendPck.InsertBYTE(byState);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The TG type and choice are sent as two bytes, in that order.
    /// </summary>
    public void SendTgRivalChoice(byte byTGType, byte byType)
    {
        sendPacket sendPck = new sendPacket((byte)GAME_PACKET.CMD_TG, (byte)TG_SUB_PACKET.REQ_RIVAL_CHOICE);
        sendPck.InsertBYTE(byTGType);
        sendPck.InsertBYTE(byType);
        SendPck(sendPck.Data);
    }
}
