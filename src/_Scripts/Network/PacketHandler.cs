/*
 * Turns received packets into client state and builds outgoing requests for rankings, the festival
 * mini-games, chat, rewards, appearance changes, friends and several small features. Each parser
 * either fills a typed receive class through makeClass or reads fields one at a time in wire
 * order. It then writes the values into shared manager data (FriendsData, FamilyData, the child
 * data) or passes them to a UI panel or a festival callback. Each sender builds a sendPacket,
 * appends fields in a fixed order and hands its Data to SendPck, or uses the SendPacket helper
 * with a label. Some parsers react only to a packet's arrival, by sending follow-up requests such
 * as a character reload or a letter load.
 */
using System;
using UnityEngine;
using GameTableStruct;

public partial class PacketHandler : MonoBehaviour
{
    #region TotalRank
    /// <summary>
    /// The same order and rank values are written twice, once to the FriendsData fields and once to
    /// myData, so both copies stay in step after this packet.
    /// </summary>
    public void ParserReqTotalMyinfo(revPacket packet)
    {
        revPck_TotalRankMyinfo pck = new revPck_TotalRankMyinfo();
        packet.makeClass(pck);

        Managers.FriendsData.nMyTotalOrder = pck.dwOrder;
        Managers.FriendsData.nMyTotalRank = pck.dwRank;
        Managers.FriendsData.myData.nTotalOrder = pck.dwOrder;
        Managers.FriendsData.myData.nTotalRank = pck.dwRank;

        // Festival fields use slots 1 and 2 of the score and girl-name arrays for game 1 and game
        // 2; slot 0 is not written here.
        Managers.FriendsData.myData.dwKF_DBTotalOrder = pck.dwKFOrder;
        Managers.FriendsData.myData.dwKF_DBTotalRank = pck.dwKFRank;
        Managers.FriendsData.myData.dwKF_Score[1] = pck.dwKFGame1_Score;
        Managers.FriendsData.myData.dwKF_Score[2] = pck.dwKFGame2_Score;
        Managers.FriendsData.myData.strKF_BestGirlName[1] = pck.strKFGame1DaughterName;
        Managers.FriendsData.myData.strKF_BestGirlName[2] = pck.strKFGame2DaughterName;
        Managers.FriendsData.myData.dwKF_TotalRank = pck.dwKFTotalRank;
        Managers.FriendsData.myData.dwKF_LastTotalRankIndex = pck.dwKFLastRankIndex;
        Managers.FriendsData.myData.dwKF_LastTotalRank = pck.dwKFLastRank;
    }

    public void ParserReqTotalUserInfo(revPacket packet)
    {
        revPck_TotalRankUserInfo pck = new revPck_TotalRankUserInfo();
        packet.makeClass(pck);
        // Only decodes here; all further handling of another user's total rank lives in
        // FriendsData.ParserUserTotalRank.
        Managers.FriendsData.ParserUserTotalRank(pck);
    }
    #endregion TotalRank

    #region KingdomFestival
    public void ParserKFSeseseHistory(revPacket packet)
    {
        // Layout: a one-byte entry count, then for each entry a four-byte score, a two-byte length
        // and that many bytes of log data.
        int girlCount = packet.ReadBYTE();
        int score = 0;
        int length = 0;
        byte[] g_byData = null;
        // Every entry is read in full even when no log manager exists, so the following entry
        // starts at the right place in the packet.
        for (int i = 0; i < girlCount; i++)
        {
            score = packet.ReadDWORD();
            length = packet.ReadWORD();
            g_byData = packet.ReadBYTEArray(length);
            if (null != Sesese_LogPlayManager.Inst)
            {
                // The loop index is the history slot: with a count of 2, the first byte array goes
                // to slot 0 and the second to slot 1.
                Sesese_LogPlayManager.Inst.SetLogHistory(i, g_byData);
            }
        }
    }

    public void send_KFSeseseHistory(string id)
    {
        sendPacket packet = new sendPacket(94, 33);
        // The length prefix is the C# character count narrowed to one byte, so a 300-character id
        // would be sent with a prefix of 44.
        packet.InsertBYTE((byte)id.Length);
        packet.InsertString(id);
        SendPck(packet.Data);
    }

    public void send_KFSeseseHistorySave(byte[] data)
    {
        sendPacket packet = new sendPacket(94, 32);
        // Body is a zero DWORD, then a 16-bit byte count, then the data; the Int16 cast turns a
        // count above 32767 negative, e.g. 40000 becomes -25536.
        packet.InsertDWORD(0);
        packet.InsertWORD((Int16)data.Length);
        packet.InsertBYTEArray(data);
        SendPck(packet.Data);
    }
    #endregion KingdomFestival

    #region Chatting
    public void ParserChatMsg(revPacket packet)
    {
        revPck_chatMsg pck = new revPck_chatMsg();
        packet.makeClass(pck);

        // The chat panel receives the sender name, message text, account and sex byte in that
        // order.
        UIManager.Inst.ngChatting.ParserChatMsg(pck.szName, pck.szMsg, pck.szAccount, pck.bySex);
    }

    public void ParserSecretChat(revPacket packet)
    {
        revPck_chat pck = new revPck_chat();
        packet.makeClass(pck);

        // Only the channel field of the chat packet is used; it updates the channel label in the
        // chat panel.
        UIManager.Inst.ngChatting.SetChannelText(pck.dwChannel);
    }

    public void ParserChatIn(revPacket packet)
    {
        revPck_chat pck = new revPck_chat();
        packet.makeClass(pck);

        // The panel is told first; afterwards the local channel is updated only when the account
        // entering is the user's own, so FamilyData.nChannel follows the server's confirmation
        // rather than the request.
        UIManager.Inst.ngChatting.ChatInOut(true, pck.dwChannel, pck.szName, pck.szAccount);

        if (Managers.FamilyData.Userid == pck.szAccount)
            Managers.FamilyData.nChannel = pck.dwChannel;
    }

    public void ParserChatOut(revPacket packet)
    {
        revPck_chat pck = new revPck_chat();
        packet.makeClass(pck);

        // Same packet type as chat-in, but with false and no local channel change.
        UIManager.Inst.ngChatting.ChatInOut(false, pck.dwChannel, pck.szName, pck.szAccount);
    }

    public void ParserChatAllMsg(revPacket packet)
    {
        revPck_chatAllMsg pck = new revPck_chatAllMsg();
        packet.makeClass(pck);

        // Broadcast notices go to AlarmMsg with their type byte and index plus sender details.
        UIManager.Inst.ngChatting.AlarmMsg(pck.byType, pck.dwIndex, pck.szName, pck.szAccount, pck.bySex);
    }

    public void ParserChatErr(revPacket packet)
    {
        revPck_chatErr pck = new revPck_chatErr();
        packet.makeClass(pck);

        // Only the error code byte is passed on; the panel turns it into a message.
        UIManager.Inst.ngChatting.SystemErrorMsg(pck.byErrCode);
    }

    public void SendChatMsg(string szMsg)
    {
        sendPacket packet = new sendPacket(113, 53);
        // The 16-bit prefix is Managers.StrLength of the message, not szMsg.Length, so the prefix
        // uses the same length measure as the other string senders here.
        packet.InsertWORD((Int16)Managers.StrLength(szMsg));
        packet.InsertString(szMsg);
        SendPck(packet.Data);
    }
    public void SendChatIn(int nChannel)
    {
        // Entering a channel without a password sends 0 as the password field.
        SendChatIn(nChannel, 0);
    }

    public void SendChatIn(int nChannel, int nPass)
    {
        // Body is two DWORDs: channel first, then password.
        sendPacket packet = new sendPacket(113, 50);
        packet.InsertDWORD(nChannel);
        packet.InsertDWORD(nPass);
        SendPck(packet.Data);
    }
    public void SendChatSecret(int nPass)
    {
        sendPacket packet = new sendPacket(113, 51);
        packet.InsertDWORD(nPass);
        SendPck(packet.Data);
    }
    #endregion Chatting

    #region HopePurpose
    public void SendHopePurposeType(byte byType)
    {
        // Body is the single purpose type byte.
        sendPacket packet = new sendPacket(0x65, 0x27);
        packet.InsertBYTE(byType);
        SendPck(packet.Data);
    }
    #endregion HopePurpose

    #region Reward
    public void ParserRewardList(revPacket packet)
    {
        revPck_RewardList pck = new revPck_RewardList();
        packet.makeClass(pck);

        // The reply is dropped when the reward box panel has not been created.
        if (UIManager.Inst.ngRewardBox != null)
        {
            UIManager.Inst.ngRewardBox.ParserRewardList(pck);
        }
    }

    public void ParserRewardResult(revPacket packet)
    {
        revPck_RewardResult pck = new revPck_RewardResult();
        packet.makeClass(pck);

        // Same guard as the list reply: no panel, no handling.
        if (UIManager.Inst.ngRewardBox != null)
        {
            UIManager.Inst.ngRewardBox.ParserRewardResult(pck);
        }
    }

    public void SendRewardList(int index)
    {
        // Body is the reward index as one DWORD.
        sendPacket packet = new sendPacket(0x59, 0x35);
        packet.InsertDWORD(index);
        SendPck(packet.Data);
    }

    public void SendRewardSelect1()
    {
        // The three selection requests carry no body and differ only in the second constructor
        // number.
        sendPacket packet = new sendPacket(0x59, 0x36);
        SendPck(packet.Data);
    }

    public void SendRewardSelect2()
    {
        sendPacket packet = new sendPacket(0x59, 0x37);
        SendPck(packet.Data);
    }

    public void SendRewardSelect3()
    {
        sendPacket packet = new sendPacket(0x59, 0x4b);
        SendPck(packet.Data);
    }

    public void Send_KFGameReq(int gameType)
    {
        // Body is the game type as one DWORD; the reply arrives in Parser_KFGameReq.
        sendPacket packet = new sendPacket(0x4a, 0x6a);
        packet.InsertDWORD(gameType);

        SendPck(packet.Data);
    }
    public void Parser_KFGameReq(revPacket packet)
    {
        // Reads the type before the result byte; the callback receives them as (result, type).
        int type = packet.ReadDWORD();
        byte result = packet.ReadBYTE();
        // The callback is invoked only when something has subscribed to OnRecv_GameReq.
        if(null != Managers.kingdomFestival.OnRecv_GameReq)
        {
            Managers.kingdomFestival.OnRecv_GameReq(result, type);
        }
        // Type 1 maps to the PangPang achievement and any other value to Sesese, e.g. type 2
        // counts as Sesese; the achievement click is recorded whatever the result byte says.
        int achievementType = (1 == type) ? (int)AchievementUIType.KFestival_PangPang : (int)AchievementUIType.KFestival_Sesese;
        NGAchievement.EventButtonClick((AchievementUIType)achievementType);
    }
    public void send_KFGameRecord(string girlname, int gameType, int score)
    {
        sendPacket packet = new sendPacket(0x4a, 0x6b);
        // Body is the girl name with a one-byte StrLength prefix, then game type and score as
        // DWORDs.
        packet.InsertBYTE((byte)Managers.StrLength(girlname));
        packet.InsertString(girlname);
        packet.InsertDWORD(gameType);
        packet.InsertDWORD(score);
        SendPck(packet.Data);
    }
    public void Parser_KFGameRecord(revPacket packet)
    {
        // Wire order is type, score, result byte, rank; the manager call takes them as result,
        // type, score, rank.
        int type = packet.ReadDWORD();
        int score = packet.ReadDWORD();
        byte result = packet.ReadBYTE();
        int rank = packet.ReadDWORD();
        Managers.kingdomFestival.recvGameRecord(result, type, score, rank);
    }
    public void send_KFGameTotalRank(int dwLow, int dwHigh)
    {
        // Requests the rank range from dwLow to dwHigh as two DWORDs, low first.
        sendPacket packet = new sendPacket(0x4a, 0x6c);
        packet.InsertDWORD(dwLow);
        packet.InsertDWORD(dwHigh);
        SendPck(packet.Data);
    }
    public void Parser_KFGameTotalRankList(revPacket packet)
    {
        revPck_KFGameTotalRank pck = new revPck_KFGameTotalRank();
        packet.makeClass(pck);
        // Skipped when no listener is attached to OnRecv_GameTotalRank.
        if(null != Managers.kingdomFestival.OnRecv_GameTotalRank)
        {
            Managers.kingdomFestival.OnRecv_GameTotalRank(pck);
        }
    }
    public void Parser_KFLastRankList(revPacket packet)
    {
        revPck_KFLastRank pck = new revPck_KFLastRank();
        packet.makeClass(pck);
        // Unlike the total-rank reply, this calls the manager directly with no listener check.
        Managers.kingdomFestival.recvLastRankList(pck);
    }

    public void send_KFGameReward_Give(int rewardIndex, string name)
    {
        sendPacket packet = new sendPacket((byte)0x4a, (byte)0x71);
        // Body is the reward index DWORD, then the name with a one-byte StrLength prefix.
        packet.InsertDWORD(rewardIndex);
        packet.InsertBYTE((byte)Managers.StrLength(name));
        packet.InsertString(name);
        SendPck(packet.Data);
    }
    public void Parser_KFGameReward_Give(revPacket packet)
    {
        // Reads result, reward index, a length byte and the name string in that order before
        // passing result, index and name on.
        byte result = packet.ReadBYTE();
        int rewardIndex = packet.ReadDWORD();
        byte lenth = packet.ReadBYTE();
        string name = packet.ReadSTRING_B();
        Managers.kingdomFestival.recvGameRewardGive(result, rewardIndex, name);
    }

    public void send_KFGameMaxPointReward()
    {
        // Request with no body; the reply carries only a result byte.
        sendPacket packet = new sendPacket((byte)0x4a, (byte)0x72);
        SendPck(packet.Data);
    }
    public void Parser_KFGameMaxPointReward(revPacket packet)
    {
        byte result = packet.ReadBYTE();
        Managers.kingdomFestival.recvGameMaxPointReward(result);
    }



    public void send_KFGameLastTotalRank(int dwLow, int dwHigh)
    {
        // Same range layout as send_KFGameTotalRank, but for the previous ranking.
        sendPacket packet = new sendPacket((byte)0x4a, (byte)0x73);
        packet.InsertDWORD(dwLow);
        packet.InsertDWORD(dwHigh);
        SendPck(packet.Data);
    }
    public void Parser_KFGameLastTotalRankList(revPacket packet)
    {
        // Reuses the revPck_KFGameTotalRank layout; only the callback differs,
        // OnRecv_GameLastTotalRank.
        revPck_KFGameTotalRank pck = new revPck_KFGameTotalRank();
        packet.makeClass(pck);
        if(null != Managers.kingdomFestival.OnRecv_GameLastTotalRank)
        {
            Managers.kingdomFestival.OnRecv_GameLastTotalRank(pck);
        }
    }

    public void send_KFFriendFeature(string strAccount, string strName)
    {
        sendPacket packet = new sendPacket((byte)0x4a, (byte)0x77);
        // Account then name, each with its own one-byte StrLength prefix.
        packet.InsertBYTE((byte)Managers.StrLength(strAccount));
        packet.InsertString(strAccount);
        packet.InsertBYTE((byte)Managers.StrLength(strName));
        packet.InsertString(strName);
        SendPck(packet.Data);
    }
    public void Parser_KFFriendFeature(revPacket packet)
    {
        revPck_KFFriendFeature pck = new revPck_KFFriendFeature();
        packet.makeClass(pck);
        if(null != Managers.kingdomFestival.OnRecv_GameFriendFeature)
        {
            // Invoked only when a listener is set.
            Managers.kingdomFestival.OnRecv_GameFriendFeature(pck);
        }
    }
    #endregion KingdomFestival

    #region Orioto
    public void SendGameRoomEnter()
    {
        // No body; SendPacket is given a label string along with the two numbers.
        SendPacket("SendGameRoomEnter", 0x1d, 0x45);
    }

    public void SendGameRoomReward(byte byType)
    {
        sendPacket packet = new sendPacket(0x1d, 0x46);
        // Body is the single reward type byte.
        packet.InsertBYTE(byType);
        SendPck(packet.Data);
    }

    public void ParserGameRoomState(revPacket packet)
    {
        revPck_GameRoomState pck = new revPck_GameRoomState();
        // Decodes the state packet; no state is updated from it here.
        packet.makeClass(pck);
    }

    public void ParserGameRoomEnter(revPacket packet)
    {
        byte byResult = packet.ReadBYTE();

        // A result of 0 shows a message box; any nonzero result counts as success and starts the
        // mini-game.
        if (byResult == 0)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(1402), StringDefine.Get(1403), NGMessageBox.eMessageBoxType.okey);
        }
        else
        {
            Managers.FamilyData.GoMiniGame();
        }
    }

    public void SendRubyScehdule()
    {
        // Request with no body; the reply is handled by ParserRubySchedule.
        sendPacket packet = new sendPacket(0x1d, 0x47);
        SendPck(packet.Data);
    }

    public void ParserRubySchedule(revPacket packet)
    {
        revPck_RubySchedule pck = new revPck_RubySchedule();
        // Decodes the schedule; nothing is stored from it here.
        packet.makeClass(pck);
    }

    #endregion Orioto

    #region BreakAgeLimit
    public void SendBreakAgeLimit(byte byType)
    {
        // Uses a typed send class instead of inserting fields by hand; SendPacket serialises it.
        sendPck_BreakAgeLimit pck = new sendPck_BreakAgeLimit();
        pck.byType = byType;
        SendPacket("SendBreakAgeLimit", 0x1d, 0x48, pck);
    }

    public void ParserBreakAgeLimit(revPacket packet)
    {
        revPck_BreakAgeLimit pck = new revPck_BreakAgeLimit();
        packet.makeClass(pck);
        if (pck != null)
        {
            // Only a result of 1 updates the age flag and the schedule panel; other results leave
            // dwBreakAgeFlag untouched.
            if (pck.byResult == 1)
            {
                Managers.FamilyData.dwBreakAgeFlag = pck.dwFlagValue;

                // The schedule panel is notified only if it exists.
                if (UIManager.Inst.ngMonthlySchedule != null)
                    UIManager.Inst.ngMonthlySchedule.BreakAgeLimit(pck.byType);
            }
        }
    }
    #endregion BreakAgeLimit

    #region Collection
    public void SendReadCollection(string szAccount)
    {
        sendPacket packet = new sendPacket(0x20, 0x08);
        // Body is the account with a one-byte StrLength prefix.
        packet.InsertBYTE((byte)Managers.StrLength(szAccount));
        packet.InsertString(szAccount);
        SendPck(packet.Data);
    }

    public void ParserReadCollection(revPacket packet)
    {
        revPck_ReadCollection pck = new revPck_ReadCollection();
        packet.makeClass(pck);

        // Collection data is applied only while the album is visible; a reply arriving after it
        // closes is dropped and not cached.
        if (UIManager.Inst.ngAlbum.IsVisible())
        {
            // The static collection data is set before the panel is told, so ReceiveReadCollection
            // reads the new data.
            NGAlbum.SetCollectionData(pck);
            UIManager.Inst.ngAlbum.ReceiveReadCollection();
        }
    }

    public void SendSwapAlbumCharacter(string szName)
    {
        // The room position is saved first, which may send nothing if SendUserRoomPosX's checks
        // fail, and then the swap request goes out.
        Managers.Packet.SendUserRoomPosX();

        sendPacket packet = new sendPacket(0x20, 0x09);
        packet.InsertBYTE((byte)Managers.StrLength(szName));
        packet.InsertString(szName);
        SendPck(packet.Data);
    }

    public void ParserCharacterSwap(revPacket packet)
    {
        int nResult = packet.ReadDWORD();
        // Reloads the character whatever the result value is.
        sendCharacterLoad();
    }

    public void SendSwapGrowing()
    {
        // Same position save as the album swap, then a swap request with no body.
        Managers.Packet.SendUserRoomPosX();

        sendPacket packet = new sendPacket(0x20, 0x0a);
        SendPck(packet.Data);
    }
    #endregion Collection

    #region nBage
    public void SendImeEnding()
    {
        // No body; the reply is handled by ParserImeEnding.
        SendPacket("SendImeEnding", 0x1e, 0x04);
    }

    public void ParserImeEnding(revPacket packet)
    {
        byte byResult = packet.ReadBYTE();

        // Only a result of 1 leads to the age update request.
        if (byResult == 1)
        {
            sendScheduleUpdateAge();
        }
    }
    #endregion nBage

    #region EndingRank
    public void SendEndingRank(byte byEndingGroup)
    {
        sendPacket packet = new sendPacket(0x5e, 0x25);
        // Body is the ending group byte.
        packet.InsertBYTE(byEndingGroup);
        SendPck(packet.Data);
    }

    public void ParserEndingRank(revPacket packet)
    {
        revPck_EndingRank pck = new revPck_EndingRank();
        packet.makeClass(pck);

        // The ending rank panel is called without a null check.
        UIManager.Inst.ngEndingRank.ParserEndingRank(pck);
    }
    #endregion EndingRank

    #region ChangeAppearance
    // item
    public void SendItemChangeAppearance(byte bySlot, int dwItemID)
    {
        // Body is a fixed inventory byte of 20, the slot byte and the item id as a DWORD.
        sendPacket packet = new sendPacket(0x59, 0x48);
        packet.InsertBYTE(20);              // 모텔인벤
        packet.InsertBYTE(bySlot);
        packet.InsertDWORD(dwItemID);
        SendPck(packet.Data);
    }

    public void ParserItemChangeAppearance(revPacket packet)
    {
        revPck_ChangeAppearance pck = new revPck_ChangeAppearance();
        packet.makeClass(pck);

        // Success means the result byte is exactly 1.
        UIManager.Inst.ngChangingAppearance.ParserChangeAppearance(pck.byResult == 1);
    }

    // item Wall
    public void SendItemChangeAppearanceWall(byte bySlot, int dwPattIndex, int dwPattColor, int dwTableIdx, int dwWallColor)
    {
        // Layout: inventory byte 20, slot, pattern index byte, pattern color, table index, a
        // constant byte 1, then wall color.
        sendPacket packet = new sendPacket(0x59, 0x4c);
        packet.InsertBYTE(20);              // 모텔인벤
        packet.InsertBYTE(bySlot);

        // The pattern index is narrowed to one byte, so a value of 260 would go out as 4.
        packet.InsertBYTE((byte)dwPattIndex);
        packet.InsertDWORD(dwPattColor);
        packet.InsertDWORD(dwTableIdx);
        packet.InsertBYTE(1);
        packet.InsertDWORD(dwWallColor);

        SendPck(packet.Data);
    }


    // 딸 꾸미기 결과: 새 모습을 딸 데이터에 두고 방으로 돌아간다 (방이 그 데이터로 딸을 다시 세운다).
    public void ParserItemChangeFace(revPacket packet)
    {
        revPck_ItemChangeFace pck = new revPck_ItemChangeFace();
        packet.makeClass(pck);

        // Any result other than 1 shows an error box and returns, leaving the child data unchanged
        // and the customizing panel open.
        if (pck.byResult != 1)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(56), NGMessageBox.eMessageBoxType.okey, null);
            return;
        }

        ChildData child = Managers.FamilyData.child;
        // All appearance fields are copied into the shared child data before the zone change,
        // since the room rebuilds the daughter from that data.
        child.hairType = pck.byHairType;
        child.hairColor = pck.byHairColor;
        child.eyeColor = pck.byEyeColor;
        child.skinColor = pck.bySkinColor;
        child.TatooType = pck.byTatooType;
        child.nCustomEyeShadow = pck.nCustomEyeShadow;
        child.nCustomEyelashes = pck.nCustomEyelashes;
        child.nCustomBrush = pck.nCustomBrush;
        child.nCustomLib = pck.nCustomLib;
        // nFaceType packs two values: the low 4 bits are the face and the remaining bits are the
        // eyebrow color, e.g. 0x35 gives face 5 and eyebrow color 3.
        child.nCustomFace = pck.nFaceType & 0x0f;
        child.nCustomEyeBrowClr = pck.nFaceType >> 4;

        // The existing own entity is deleted so the zone change creates it afresh from the updated
        // child data instead of keeping the old one.
        EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
        if (myself != null)
            EntityMgr.Instance.DeleteEntity(myself.m_dwSocketID);
        UIManager.Inst.ngCustomizing.gameObject.SetActive(false);
        // Returns to the family zone with the customizing panel already hidden.
        Managers.Procedure.ZoneChange((short)ZoneType.FAMILY, 0);
    }

    public void ParserItemChangeAppearanceWall(revPacket packet)
    {
        revPck_ChangeAppearanceWall pck = new revPck_ChangeAppearanceWall();
        packet.makeClass(pck);

        // Shares the appearance panel's result handler with the item change above.
        UIManager.Inst.ngChangingAppearance.ParserChangeAppearance(pck.byResult == 1);
    }
    #endregion ChangeAppearance

    #region Inventory
    public void SendInvenSort(byte byInvenType)
    {
        // Body is the inventory type byte to sort.
        sendPacket packet = new sendPacket(0x59, 0x49);
        packet.InsertBYTE(byInvenType);
        SendPck(packet.Data);
    }
    #endregion Inventory

    #region Tutorial
    public void CompleteTutorialStep(byte byIndex)
    {
        // Body is the completed step index byte.
        sendPacket packet = new sendPacket(0x65, 0x12);
        packet.InsertBYTE(byIndex);
        SendPck(packet.Data);
    }

    public void ParserTutorialStepResult(revPacket packet)
    {
        revPck_TutorialStepResult pck = new revPck_TutorialStepResult();
        // Decodes the step result; nothing is stored from it here.
        packet.makeClass(pck);
    }

    public void ParserTutorialReward(revPacket packet)
    {
        revPck_TutorialReward pck = new revPck_TutorialReward();
        packet.makeClass(pck);

        // Each currency is added only when its amount is positive, so zero amounts never appear in
        // the reward popup.
        if(pck.byRuby > 0)
        {
            UIManager.Inst.ngReward.AddRuby(pck.byRuby);
        }

        if (pck.byTiara > 0)
        {
            UIManager.Inst.ngReward.AddTiara(pck.byTiara);
        }

        if (pck.dwMoney > 0)
        {
            UIManager.Inst.ngReward.AddGold(pck.dwMoney);
        }

        // The popup is shown after all amounts are added; closing it calls uiDialog.NextData so
        // the dialog flow continues.
        UIManager.Inst.ngReward.ShowReward(StringDefine.Get(112), new OnEndCallback(Managers.uiDialog.NextData));

        // Reports a first-time event labeled TutorialComplete.
        KakaoManager.Instance.ADBrixFirstTimeExperience("TutorialComplete");
    }
    #endregion Tutorial

    #region Message
    // SendKakaoMsgRevSet
    public void SendKakaoMsgRevSet(byte byValue)
    {
        sendPacket packet = new sendPacket(0x4b, 0x0a);
        // Body is the single setting byte.
        packet.InsertBYTE(byValue);
        SendPck(packet.Data);
    }

    public void ParserKakaoMsgRevSet(revPacket packet)
    {
        byte byValue = packet.ReadBYTE();
    }

    // SendKakaoMsgRevCheck
    public void SendKakaoMsgRevCheck(string szAccount, int nMsgType)
    {
        sendPacket packet = new sendPacket(0x4b, 0x0b);
        // Body is the account with a one-byte StrLength prefix, then the message type as a DWORD.
        packet.InsertBYTE((byte)Managers.StrLength(szAccount));
        packet.InsertString(szAccount);
        packet.InsertDWORD(nMsgType);
        SendPck(packet.Data);
    }

    public void ParserKakaoMsgRevCheck(revPacket packet)
    {
        revPck_KakaoMessageCheck pck = new revPck_KakaoMessageCheck();
        // Decodes the check result; nothing is stored from it here.
        packet.makeClass(pck);
    }

    // 안읽은 편지 체크
    public void ParserFriendNewLetterCheck(revPacket packet)
    {
        // The packet body is not read; its arrival alone triggers a letter load.
        sendLoadLetter();
    }
    #endregion Message

    #region FBuff
    public void ParserFBuffList(revPacket packet)
    {
        revPck_FBuffList pck = new revPck_FBuffList();
        packet.makeClass(pck);

        // Entry i reuses the item already at FBuffList[i], so FBuffList needs at least as many
        // entries as the packet carries.
        for (int i = 0; i < pck.listFBuffData.Length; i++)
        {
            EquipItem item = EntityMgr.Instance.playerInventory.FBuffList[i];
            // Slots start at 29: entry 0 goes to slot 29 and entry 2 to slot 31.
            item.sSlot = (Int16)(29 + i);
            item.dwItemID = pck.listFBuffData[i].dwItemID;
            // Counts and ability values are narrowed to Int16, so values above 32767 wrap
            // negative.
            item.sItemCount = (Int16)pck.listFBuffData[i].dwRemainCount;
            // State, level, experience and enchant are reset to zero because the buff data carries
            // none of them.
            item.byItemState = 0;
            item.byLevel = 0;
            item.dwExp = 0;
            item.dwPosEnchant = 0;
            item.byAbilIndex1 = pck.listFBuffData[i].byOption1;
            item.sAblity1 = (Int16)pck.listFBuffData[i].nValue1;
            item.byAbilIndex2 = pck.listFBuffData[i].byOption2;
            item.sAblity2 = (Int16)pck.listFBuffData[i].nValue2;
            item.byAbilIndex3 = pck.listFBuffData[i].byOption3;
            item.sAblity3 = (Int16)pck.listFBuffData[i].nValue3;
            item.byAbilIndex4 = pck.listFBuffData[i].byOption4;
            item.sAblity4 = (Int16)pck.listFBuffData[i].nValue4;

            // The item is added to the FITEM storage before any UI refresh, so the slot update
            // reads the new data.
            EntityMgr.Instance.playerInventory.AddSlot(e_StorageType.FITEM, item);

            // The visible slot is refreshed only while the storage panel is active; otherwise the
            // panel picks up the data when it next draws.
            if (UIManager.Inst.ngStorage.gameObject.activeSelf)
            {
                UIManager.Inst.ngStorage.UpdateInventorySlot((byte)e_StorageType.FITEM, item.sSlot, false);
            }
        }
    }

    public void SendFBuffAdd(byte bySlot)
    {
        // Body is the slot byte to add.
        sendPacket packet = new sendPacket(0x59, 0x46);
        packet.InsertBYTE(bySlot);
        SendPck(packet.Data);
    }

    public void ParserFBuffAdd(revPacket packet)
    {
        byte byResult = packet.ReadBYTE();
    }

    public void SendFBuffRemove(byte bySlot)
    {
        sendPacket packet = new sendPacket(0x59, 0x47);
        // Body is the slot byte to remove.
        packet.InsertBYTE(bySlot);
        SendPck(packet.Data);
    }

    public void ParserFBuffRemove(revPacket packet)
    {
        byte byResult = packet.ReadBYTE();
    }
    #endregion FBuff

    #region Stress
    public void SendChangeStress(int abilityType)
    {
        sendPacket packet = new sendPacket(0x59, 0x5c);
        // Body is the ability type as one DWORD.
        packet.InsertDWORD(abilityType);
        SendPck(packet.Data);
    }

    public void ParserChangeStress(revPacket packet)
    {
        byte byResult = packet.ReadBYTE();
    }
    #endregion Stress

    #region Friend
    public void SendFriendDBInfoAll(string strAccount, string strDaughterName)
    {
        sendPacket packet = new sendPacket(0x4B, 0x0D);
        // Account then daughter name, each with a one-byte StrLength prefix.
        packet.InsertBYTE((byte)Managers.StrLength(strAccount));
        packet.InsertString(strAccount);
        packet.InsertBYTE((byte)Managers.StrLength(strDaughterName));
        packet.InsertString(strDaughterName);
        SendPck(packet.Data);
    }

    public void ParserFriendDBInfoAll(revPacket packet)
    {
        revPck_FriendDBInfoAll pck = new revPck_FriendDBInfoAll();
        packet.makeClass(pck);
        // Handling is delegated to FriendRoomData as an album visit.
        Managers.FriendRoomData.ParserFriendVisitInAlbum(pck);
    }

    public void SendFriendAwakeListReq()
    {
        // No body; the label passed to SendPacket is SendFriendAwakeList.
        SendPacket("SendFriendAwakeList", 0x4B, 0x11);
    }

    public void ParserFriendAwakeList(revPacket packet)
    {
        revPck_FriendAwakeList pck = new revPck_FriendAwakeList();
        packet.makeClass(pck);
        // Handling is delegated to FriendsData.ParserFriendAwakeList.
        Managers.FriendsData.ParserFriendAwakeList(pck);
    }

    public void SendFriendAwake(string strAccount)
    {
        // 75 and 18 are the decimal forms of 0x4B and 0x12, the same first number as the other
        // friend requests here.
        sendPacket packet = new sendPacket(75, 18);
        packet.InsertBYTE((byte)Managers.StrLength(strAccount));
        packet.InsertString(strAccount);
        SendPck(packet.Data);
    }

    public void ParserFriendAwakeSend(revPacket packet)
    {
        revPck_FriendAwake pck = new revPck_FriendAwake();
        packet.makeClass(pck);

        // Only a result of 1 has any effect; other results show nothing.
        if (pck.byResult == 1)
        {
            if (Managers.FriendsData.dicFriendData.ContainsKey(pck.szAccount))
            {
                // A known friend's wake-up timer is reset to a fresh remaining time.
                Managers.FriendsData.dicFriendData[pck.szAccount].dwWakeupTime = KakaoManager.GetInitRemainTime();
            
                if (UIManager.Inst.ngFriendInfo != null )
                {
                    // Only the panel that matches the friend's type, KAKAO or GAME, is refreshed;
                    // other types are not redrawn.
                    if(Managers.FriendsData.dicFriendData[pck.szAccount].friendType == (int)FRIEND_TYPE.KAKAO)
                    {
                        UIManager.Inst.ngFriendInfo.panelMyFriendKakao.UpdateFriend(Managers.FriendsData.dicFriendData[pck.szAccount]);
                    }
                    else if (Managers.FriendsData.dicFriendData[pck.szAccount].friendType == (int)FRIEND_TYPE.GAME)
                    {
                        UIManager.Inst.ngFriendInfo.panelMyFriendGame.UpdateFriend(Managers.FriendsData.dicFriendData[pck.szAccount]);
                    }
                }
            }

            // The confirmation appears on success even when the account is not in dicFriendData.
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(34002), NGMessageBox.eMessageBoxType.okey);
        }
    }
    #endregion Friend

    #region SpecialPurchase
    public void ParserSpecialPurchase(revPacket packet)
    {
        // The step is taken straight from one byte.
        Managers.FamilyData.bySpecialPurchaseStep = packet.ReadBYTE();
    }
    #endregion SpecialPurchase

    #region NotifyDisconnect
    public void NotifyDisConnect()
    {
        // Request with no body.
        sendPacket packet = new sendPacket(0x72, 0x3c);
        SendPck(packet.Data);
    }
    #endregion NotifyDisconnect

    #region MonthlyRewardBox
    public void ParserMonthlyRewardBox(revPacket packet)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the byte is read unless the ignore
        // flag is exactly 1; when ignored, the box is forced off without reading the packet.
        if (PlayerPrefs.GetInt("Ignore_MonthlyRewardBox") == 1)
        {
            Managers.FamilyData.MonthlyRewardBox = false;
            return;
        }
        // Only a byte value of 1 turns the box on.
        Managers.FamilyData.MonthlyRewardBox = 1 == packet.ReadBYTE();
    }
    #endregion MonthlyRewardBox

    #region AniRepeatPlayer
    public void ParserAniRepeatSlot(revPacket packet)
    {
        revPck_AniRepeatSlot pck = new revPck_AniRepeatSlot();
        packet.makeClass(pck);
        // The slot count changes only on success, but the panel is always told the outcome.
        if (pck.byResult == 1)
            Managers.FamilyData.child.byAniRepeatSlotCount = pck.bySlotCount;
        UIManager.Inst.ngAniRepeatPlayer.SlotExtend(pck.byResult == 1);
    }

    public void ParserCacheInfo(revPacket packet)
    {
        // Wire order is two DWORD counts followed by two byte counts.
        int nMinigameCacheCount = packet.ReadDWORD();
        int nDaughterCacheCount = packet.ReadDWORD();
        byte nWashCount = packet.ReadBYTE();
        byte nWashTotalCount = packet.ReadBYTE();

        Managers.FamilyData.SetCacheInfo(nMinigameCacheCount, nDaughterCacheCount, nWashCount, nWashTotalCount);
    }

    public void SendAniRepeatSlot()
    {
        // Request with no body; the reply is handled by ParserAniRepeatSlot.
        sendPacket packet = new sendPacket((byte)0x59, (byte)0x4e);
        SendPck(packet.Data);
    }

    public void ParserAniRepeatSet(revPacket packet)
    {
        revPck_AniRepeatSet pck = new revPck_AniRepeatSet();
        packet.makeClass(pck);
        if (pck.byResult == 1)
        {
            // On success all five slots are copied into the child data, even those beyond the
            // unlocked slot count.
            Managers.FamilyData.child.byAniRepeat[0] = pck.bySlot1;
            Managers.FamilyData.child.byAniRepeat[1] = pck.bySlot2;
            Managers.FamilyData.child.byAniRepeat[2] = pck.bySlot3;
            Managers.FamilyData.child.byAniRepeat[3] = pck.bySlot4;
            Managers.FamilyData.child.byAniRepeat[4] = pck.bySlot5;

            EntityMyself myInfo = EntityMgr.Instance.GetEntityMySelf();
            // The entity's repeat list is cleared and rebuilt, so stale animations do not survive
            // a change.
            myInfo.AniRepeatClear();
            // Only the first byAniRepeatSlotCount slots are used, and a value of 0 marks an empty
            // slot: with a count of 3 and slots {4,0,7,9,2}, animations 4 and 7 are added.
            for (int i = 0; i < Managers.FamilyData.child.byAniRepeatSlotCount; ++i)
            {
                int anino = Managers.FamilyData.child.byAniRepeat[i];
                if (0 < anino)
                    myInfo.AddAniRepeat(anino);
            }
        }
        // The panel is told the outcome whether or not the data changed.
        UIManager.Inst.ngAniRepeatPlayer.Apply(pck.byResult == 1);
    }

    public void SendAniRepeatSet(byte[] slot)
    {
        sendPacket packet = new sendPacket((byte)0x59, (byte)0x50);
        // The array needs at least five entries; each goes out as one byte in slot order.
        packet.InsertBYTE(slot[0]);
        packet.InsertBYTE(slot[1]);
        packet.InsertBYTE(slot[2]);
        packet.InsertBYTE(slot[3]);
        packet.InsertBYTE(slot[4]);
        SendPck(packet.Data);
    }
    #endregion AniRepeatPlayer

    #region TutorialSkip
    public void ParserTutorialSkip(revPacket packet)
    {
        // The packet body is not read; its arrival sends a request with no body first and then
        // reloads the character.
        sendPacket data = new sendPacket(0x60, 0x02);
        SendPck(data.Data);
        sendCharacterLoad();
    }

    public void SendAniRepeatPlay(byte byPlay)
    {
        // 89 and 82 are 0x59 and 0x52, the same first number as the other animation-repeat
        // requests.
        sendPacket packet = new sendPacket(89, 82);
        packet.InsertBYTE(byPlay);
        SendPck(packet.Data);
    }
    #endregion TutorialSkip

    #region Group Dance Minigame
    public void SendGroupDancePlay(byte byPlay)
    {
        // Body is the single play byte.
        sendPacket packet = new sendPacket((byte)8, (byte)41);
        packet.InsertBYTE(byPlay);
        SendPck(packet.Data);
    }

    public void ParserGroupDanceFlag(revPacket packet)
    {
    }
    #endregion

    #region SaveWallPosX
    public void SendUserRoomPosX()
    {
        // Returns silently when the entity manager, the own entity or its game object is missing.
        if (EntityMgr.Instance == null || EntityMgr.Instance.GetEntityMySelf() == null || EntityMgr.Instance.GetEntityMySelf().entityGO == null)
            return;

        // Saves only in the user's own room: a friend's room or any state other than GameRoom
        // sends nothing.
        if (Managers.FriendRoomData.bIsFrienRoom || Managers.Procedure.CurrentStateType != typeof(GameRoom))
            return;

        var x = EntityMgr.Instance.GetEntityMySelf().entityGO.transform.localPosition.x;
        // x must lie between the wall position for the current family rank and 34; e.g. with a
        // wall at 10, x = 12 is sent and x = 36 is not.
        if (x < Managers.FamilyData.GetWallPos(Managers.FamilyData.FamilyRank) || x > 34f)
            return;

        sendPacket packet = new sendPacket(8, 48);
        // The x position goes out as a float.
        packet.InsertFLOAT(x);
        SendPck(packet.Data);

        // The local child position is updated only when the packet is actually sent, so client and
        // server values stay the same.
        Managers.FamilyData.child.position.x = x;
    }

    public void ParserUserRoomPosX(revPacket packet)
    {
    }

    #endregion
    
    public void ParserApplicationQuit(revPacket packet)
    {
        // The flag is set before Managers.ApplicationQuit runs, so code run during the quit
        // already sees it.
        bApplicationQuit = true;
        Managers.ApplicationQuit();
    }

    #region FamilyChange
    public void SendFamilyChange(sendPck_FamilyChange data)
    {
        // Sends the typed family change data through the labeled SendPacket helper.
        SendPacket("SendFamilyChange", 0x59, 0x5d, data);
    }
    public void ParserFamilyChange(revPacket packet)
    {
        revPck_FamilyChange pck = new revPck_FamilyChange();
        packet.makeClass(pck);
        // The family change panel is called without a null check.
        UIManager.Inst.ngFamilyChange.ParserFamilyChange(pck);
    }
    #endregion FamilyChange

    // 경영 시뮬 보상 수령
    public void SendTgFightSimuation()
    {
        // The reward flag is set before the request is sent and does not wait for the reply.
        Managers.FamilyData.bSimuationReward = true;
        SendPacket("SendTgFightSimuation", 169, 20);
    }

    // 경영 시뮬 보상 수령 응답
    public void ParserTgFightSimuation(revPacket packet)
    {
        Managers.FamilyData.nFestivalBattleReturnHome = packet.ReadBYTE();      // 0 : 대회재시작, 1 : 본가귀환
        // After storing the return choice, the day index is requested and the festival start menu
        // flag is cleared.
        sendDayIndex(null);
        Managers.FamilyData.bMenuStartFestival = false;
    }
    public void ParserVIPLevel(revPacket packet)
    {
        byte byVIPLevel = packet.ReadBYTE();

        // The status bar always gets the new level; the VIP message box opens only for levels
        // above 0.
        UIManager.Inst.ngStatus.SetVIP(byVIPLevel);

        if (byVIPLevel > 0)
        {
            UIManager.Inst.ngMessageBoxVIP.Open(NGMessageBoxVIP.eVIPMessageType.get, byVIPLevel);
        }
        
    }

    public void ParserRubyConsume(revPacket packet)
    {
        // Stored on the status panel as one DWORD.
        UIManager.Inst.ngStatus.nRubyConsume = packet.ReadDWORD();
    }

    public void ParserRubyPayment(revPacket packet)
    {
        // Stored on the status panel as one DWORD.
        UIManager.Inst.ngStatus.nRubyPayment = packet.ReadDWORD();
    }

    public void ParserFriendListStart(revPacket packet)
    {
        // The packet body is not read; its arrival triggers the friend list request.
        sendFriendListReq();
    }
    
    public void SendFirstPayIndex()
    {
        // Request with no body; the reply is handled by ParserFirstPayIndex.
        sendPacket packet = new sendPacket(0x59, 0x64);
        SendPck(packet.Data);
    }

    public void ParserFirstPayIndex(revPacket packet)
    {
        // The index is read before the early return check.
        int nPayIndex = packet.ReadWORD();

        // Once a first purchase is recorded, the sale list is left as it is.
        if (Managers.FamilyData.byFirstPurchase != 0)
            return;

        // The list is cleared first, so it ends empty for any other store ID or when the index is
        // missing from the table.
        SpecialPurchase.listSale.Clear();

        // Each of the two store IDs checked uses its own pay table; a matching row adds its icon
        // ID to the sale list.
        if (SectManager.eStoreID == STORE_ID.eSI_AOS_GooglePlay)
        {
            PAY_AOS_TABLE tbl;
            if (Managers.table.m_tbl_Pay.TryGetValue(nPayIndex, out tbl))
            {
                SpecialPurchase.listSale.Add((int)tbl.dPayIconID);
            }
        }
        else if(SectManager.eStoreID == STORE_ID.eSI_AOS_Naver)
        {
            PAY_NAVER_TABLE tbl;
            if (Managers.table.m_tbl_PayNaver.TryGetValue(nPayIndex, out tbl))
            {
                SpecialPurchase.listSale.Add((int)tbl.dPayIconID);
            }
        }        
    }

    public void ParserAchievementValue(revPacket packet)
    {
        Int16 type = packet.ReadWORD();
        int value = packet.ReadDWORD();
        // The value is stored under its type before UpdataRate recomputes that type's rate.
        NGAchievement.achieveData[type] = value;
        NGAchievement.UpdataRate(type);
    }

    public void ParserAchievementLevel(revPacket packet)
    {
        Int16 type = packet.ReadWORD();
        byte achievementLevel = packet.ReadBYTE();
        NGAchievement.achieveLevel[type] = achievementLevel;
        NGAchievement.UpdataRate(type);
        // The achievement item is redrawn only while its panel is active.
        if (UIManager.Inst.ngAchievement.gameObject.activeSelf)
        {
            UIManager.Inst.ngAchievement.UpdateItem(type);
        }
    }
    public void SendAchievementLevelUpReward(Int16 level)
    {
        sendPacket packet = new sendPacket(0x08, 0x08);
        // Body is the level as one 16-bit value.
        packet.InsertWORD(level);
        SendPck(packet.Data);
    }
    public void ParserDayAchievementValue(revPacket packet)
    {
        byte type = packet.ReadBYTE(); // 일일 퀘스트 타입
        int count = packet.ReadDWORD(); // 횟수
    }
}
