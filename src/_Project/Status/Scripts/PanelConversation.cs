/*
 * Drives the child's speech bubble, which shows one of nine messages chosen from the child's
 * state. nType indexes both strLabel and the cases of CheckType: -1 means nothing chosen yet
 * ("..."), and 8 or more hides the bubble. For ten seconds after Start or Reset, Update re-runs
 * NextType once per whole second, starting from the top of the list. After that window it keeps
 * the chosen message while its condition holds, and otherwise steps to the next index. OnClick
 * opens the dialog or sends the request that matches the message on show. parserEnterManConnection
 * then handles the server reply to that request.
 */
using UnityEngine;

public class PanelConversation : MonoBehaviour
{
    public UIPanel panelBubble;
    public GameObject goPosition;
    public UILabel labelBubble;

    /// <summary>
    /// Index of the message on show. Lower numbers are checked first, so they win when several
    /// conditions hold.
    /// </summary>
    private int nType = -1;

    private string[] strLabel;

    private const float CHECKTIME = 10.0f;
    /// <summary>
    /// Length of the re-evaluation window in seconds. It counts down in Update and is restarted by
    /// Reset.
    /// </summary>
    private float fUpdateTime = CHECKTIME;

    /// <summary>
    /// Set while a father-meeting request is waiting for its reply, and cleared in
    /// parserEnterManConnection.
    /// </summary>
    public bool bBubbleSend = false;

    private void Start()
    {
        nType = -1;
        labelBubble.text = "...";
        gameObject.SetActive(false);

        // Order must match the cases of CheckType. Index 8 is the closing "..." entry, shown just
        // before the bubble hides.
        strLabel = new string[9] { StringDefine.Get(216), StringDefine.Get(217), StringDefine.Get(218), StringDefine.Get(215), StringDefine.Get(213), StringDefine.Get(8005), StringDefine.Get(219), StringDefine.Get(220), "..." };
    }

    public void Show(bool bShow)
    {
        // Once the list is exhausted, the bubble cannot be shown again through this method.
        if (nType >= 8)
        {
            bShow = false;
        }

        if (gameObject.activeSelf == bShow)
        {
            return;
        }

        gameObject.SetActive(bShow);

        if (!bShow)
        {
            return;
        }

        // Showing the bubble always starts again from "...", but the countdown is left as it was.
        nType = -1;
        labelBubble.text = "...";
    }

    public void Reset()
    {
        nType = -1;

        labelBubble.text = "...";

        gameObject.SetActive(true);

        fUpdateTime = CHECKTIME;
    }

    /// <summary>
    /// These cached values are refreshed only by NextType, and CheckType reads them. Cases 3 to 6
    /// therefore judge against the state as of the last NextType call.
    /// </summary>
    float weightRate = 0.0f;
    int obesity = 0;
    int stress = 0;
    int fatherConnection = 0;
    public void NextType()
    {
        // A missing stress value is taken to mean the child's abilities are not loaded yet, so
        // nothing is chosen and nType stays unchanged.
        if (Managers.FamilyData.child.ability.GetAbility((int)ABILITY.ABILITY_STRESS) == null)
        {
            return;
        }

        float curHeight = (int)Managers.FamilyData.child.ability.GetAbility((int)ABILITY.ABILITY_CURRENT_HEIGHT) * 0.01f;
        float curWeight = (int)Managers.FamilyData.child.ability.GetAbility((int)ABILITY.ABILITY_CURRENT_WEIGHT) * 0.001f;

        // Weight is compared with (height - 100) * 0.85. For stored height 15000 and weight 50000:
        // 150.0 and 50.0 give 50 / 42.5 ≈ 1.18, which is above the 1.1 overweight threshold.
        weightRate = curWeight / ((curHeight - 100) * 0.85f);

        obesity = (byte)Managers.FamilyData.child.ability.GetAbility((int)ABILITY.ABILITY_OBESITY);        // 비만도.

        stress = (short)Managers.FamilyData.child.ability.GetAbility((int)ABILITY.ABILITY_STRESS);           // 스트레스 수치

        fatherConnection = (short)Managers.FamilyData.child.ability.GetAbility((int)ABILITY.ABILITY_RELATION_PAPA);         // 아빠친밀도.

        // The scan starts after the current index. Case 7 always matches, so from -1 it ends at 7
        // or lower. From 7 it reaches 8, which hides the bubble.
        for (int i = nType + 1; i < 9; ++i)
        {
            int nResult = 0;
            if (CheckType(i, out nResult))
            {
                nType = nResult;
                break;
            }
        }

        labelBubble.text = strLabel[nType];
    }

    private void Update()
    {
        if (nType >= 8)
        {
            gameObject.SetActive(false);
            return;
        }

        if (fUpdateTime > 0)
        {
            // Comparing the integer parts before and after the subtraction fires once per whole
            // second. Over the ten-second window that gives about ten fresh top-down picks.
            int nPrevTimer = (int)fUpdateTime;
            fUpdateTime -= Time.deltaTime;

            if (nPrevTimer != (int)fUpdateTime)
            {
                nType = -1;
                NextType();
            }
        }
        else
        {
            // A window that ended with nothing chosen (for example, abilities not yet loaded)
            // simply starts again.
            if (nType == -1)
            {
                fUpdateTime = CHECKTIME;
            }
            else
            {
                int nOut;
                // On failure, nOut still holds the current nType. The else branch therefore moves
                // one index down the list, and the label changes only when a later index passes
                // this check.
                if (CheckType(nType, out nOut))
                {
                    nType = nOut;

                    if (labelBubble.text != strLabel[nType])
                    {
                        labelBubble.text = strLabel[nType];
                    }
                }
                else
                {
                    nType = nOut + 1;
                }
            }
        }

		// The bubble stays hidden while a dialog is open.
		if ( Managers.uiDialog.active == true )
		{
			if ( gameObject.activeSelf )
			{
				gameObject.SetActive(false);	
			}
		}
		else
		{
			if ( !gameObject.activeSelf )
				gameObject.SetActive(true);	
		}
    }

    public bool CheckType(int i, out int outType)
    {
        // Defaulting to the current nType means a failed check hands the caller back the index it
        // already had.
        outType = nType;
        bool bResult = false;

        switch (i)
        {
            case 0:     // 아파요.
                // Illness counts once the disease value reaches 10.
                if (Managers.FamilyData.child.Disease >= 10)
                {
                    outType = i;
                    bResult = true;
                }
                break;
            case 1:     // 사고쳤어요.
                if (Managers.FamilyData.child.Misdeed != 0)
                {
                    outType = i;
                    bResult = true;
                }
                break;
            case 2:     // 아빠 만나고 싶어요. (매월 1회 안 만난 경우)
                if (!Managers.FamilyData.child.bManConnection)
            {
                // This request is only raised on the first day of the month, and only if no
                // meeting has happened yet.
                if (Managers.FamilyData.child.curDate.Day == 1) // 월급날
                    {
                    outType = i;
                    bResult = true;
                }
            }
                break;
            case 3:     // 소식이가 살이 쪘어요.
                if (weightRate > 1.1f)
            {
                    if (Managers.FamilyData.child.byDietType == 1 || Managers.FamilyData.child.byDietType == 2)
                {
                        outType = i;
                        bResult = true;
                }
            }
                break;
            case 4:     // 소식이가 힘이 없어요
                if (weightRate < 0.9f && Managers.FamilyData.child.byDietType == 4)
                {
                    outType = i;
                    bResult = true;
                }
                break;
            case 5:     // 용돈 주세요.
                // Asking for pocket money needs stress of at least 50, and enough family gold to
                // cover the amount.
                if (!Managers.FamilyData.child.bPocketMoney && stress >= 50)
                {
                    if (Managers.FamilyData.gold >= CommunicationHelper.GetPocketMoney())
                {
                        outType = i;
                        bResult = true;
                }
                }
                break;
            case 6:     // 아빠랑 대화 하고 싶어요.
                if (Managers.FamilyData.child.curDate.Day == 1 && !Managers.FamilyData.child.bCommunication && fatherConnection < 200)
            {
                    outType = i;
                    bResult = true;
                }
                break;
            case 7:     // 항상
                outType = i;
                bResult = true;
                break;
            case 8:
                outType = i;
                bResult = true;
                break;
        }
        return bResult;
    }

    /// <summary>
    /// Clicks that are part of room input are ignored.
    /// </summary>
    public void OnClick()
    {
        if (UIManager.Inst.ngRoomInput.bInputPressed)
        {
            return;
        }
        // A bubble still showing "..." has no message to act on, so the click just restarts the
        // selection window.
        if (labelBubble.text == "...")
        {
            Reset();
            return;
        }

        // Ending the window stops the per-second re-picks, so Update keeps the message being acted
        // on for as long as it still applies.
        fUpdateTime = 0;

        switch (nType)
        {
            case 0:     // 병원입니다.
                {
                    Managers.uiDialog.SetDialog("ConversationClick_5", DialogExcuteType.ForceExcute);
                }
                break;
            case 1:     // 경찰입니다.
                {
                    Managers.uiDialog.SetDialog("ConversationClick_6", DialogExcuteType.ForceExcute);
                }
                break;
            case 2:     // 아빠에게 연락 보내기
                {
                    // 서버 보냄 표시 여기!
                    bBubbleSend = true;

                    // The result comes back through parserEnterManConnection, which clears
                    // bBubbleSend.
                    sendPck_EnterManConnection sendmsg = new sendPck_EnterManConnection();
                    Managers.Packet.sendScheduleEnterManConnection(sendmsg);
                }
                break;
            case 3:     // 운동 일과로 변경
                {
                    Managers.uiDialog.SetDialog("ConversationClick_3", DialogExcuteType.ForceExcute);
                }
                break;
            case 4:     // 치료 일과로 변경
                {
                    Managers.uiDialog.SetDialog("ConversationClick_4", DialogExcuteType.ForceExcute);
                }
                break;
            case 5:     // 용돈주기 팝업
                {
                    Managers.uiDialog.SetDialog("ConversationClick_7", DialogExcuteType.ForceExcute);
                }
                break;
            case 6:     // 소통 입력창으로 변경
                {
                    Managers.uiDialog.SetDialog("ConversationClick_8", DialogExcuteType.ForceExcute);
                }
                break;
            case 7:
                {
                    UIManager.Inst.ngStatus.CalendarButton();
                }
                break;
        }
    }

    // 아빠 만나기 결과 전달.
    public void parserEnterManConnection(byte byPrince)
    {
        bBubbleSend = false;

        // A reply value of 1 picks the first outcome dialog. Any other value picks the second.
        if (byPrince == 1)
            {
            Managers.uiDialog.SetDialog("ConversationClick_1", DialogExcuteType.ForceExcute);
        }
        else
        {
            Managers.uiDialog.SetDialog("ConversationClick_2", DialogExcuteType.ForceExcute);
        }
    }

    public void FunctionString(string strText)
    {
        // Any string other than these two is ignored.
        switch (strText)
                    {
            case "Parent":
                {
                    sendPck_Talk sendMsg = new sendPck_Talk();
                    // The talk request goes out with type 1, and only when the packet manager
                    // exists.
                    sendMsg.byTalkType = 0x01;
                    if (Managers.Packet != null)
                        {
                        Managers.Packet.sendScheduleTalk(sendMsg);
                        }
                }
                break;
            case "NextType":
                {
                    NextType();
                }
                break;
        }
    }

    public void Continue()
    {
        // A bubble that has run past its last message stays hidden.
        if (nType >= 8)
        {
            return;
        }
        gameObject.SetActive(true);
    }

    public void LeftPosition()
    {
        Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // Both goPosition and the label get the same scale. Nothing changes if goPosition already
        // has it.
        if (goPosition.transform.localScale != localScale)
        {
        goPosition.transform.localScale = localScale;
        labelBubble.transform.localScale = localScale;
    }
    }

    public void RightPosition()
    {
        // An x scale of -1 mirrors the bubble horizontally. The same value is applied to the
        // label.
        Vector3 localScale = new Vector3(-1.0f, 1.0f, 1.0f);

        if (goPosition.transform.localScale != localScale)
            {
                goPosition.transform.localScale = localScale;
                labelBubble.transform.localScale = localScale;
            }
    }
}
