/*
 * Runs an NGUI chat window that shows system, chat and notice lines in a scrolling grid, along
 * with two one-line inline tickers. Incoming packets reach AddMessage through ParserChatMsg,
 * ChatInOut, SysMessage, AlarmMsg and SystemErrorMsg. AddMessage clones a template, names it with
 * a running number plus a type letter, and fills it. The grid holds at most 70 lines. That name is
 * also the key into dicInfoData, which the name, item and job click handlers read to fill their
 * info panels. Channel and whisper entry go through nInputType, the message box OK button and the
 * touch keyboard polled in Update.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class NGChatting : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance and never reset, even by ClearMessage. Each new line gets a unique
	/// three-or-more-digit name, so a duplicate key in dicInfoData cannot come from this counter.
	/// </summary>
	static int nObjID = 1;
	/// <summary>
	/// Pixel limit for the nickname plus message on a first line. Past it, NormalMessage hands the
	/// text to NextLine.
	/// </summary>
	const int CHATLINEWIDTH = 870;
	/// <summary>
	/// Narrower limit used by NextLine for continuation lines, which are truncated with "..."
	/// rather than split again.
	/// </summary>
	const int CHATLINEWIDTHGAP = 850;

	public UIImageButton uiCloseBtn;
	public UIImageButton uiChannelBtn;
	public UIImageButton uiSecretBtn;
	public UIImageButton uiChangeBtn;
	public UIImageButton uiOkBtn;
	public UIImageButton uiCancelBtn;

	public UIPanel ChannelPanel;
	public UIPanel MessagePanel;
	public UIInput MessageInput;
	public UILabel MsgBoxMessage;
	public UILabel ChannelText;
	public UIInput ChattingInput;

	public UIPanel NoticeMsg;

	public InlineChatting inlineChatSystem;
	public InlineChatting inlineChatNormal;

	public GameObject goScroll;

	public UIGrid MsgGrid;
	public GameObject MsgSystem;
	public GameObject MsgNormal;


	TouchScreenKeyboard mKeyboard;
	bool bChangeChannel = false;
	int nChannel = 0;

	/// <summary>
	/// Stays 0 while the message box is idle. funcClickOkBtn and funcClickCancelBtn set it back to
	/// 0 when they close the box.
	/// </summary>
	int nInputType = 0;         // 1, 12, 13: 채널 변경, 11: 귓속말

	/// <summary>
	/// Every line object in the grid, oldest first. AddMessage destroys the head once the count
	/// passes 70.
	/// </summary>
	Queue<GameObject> queChatData = new Queue<GameObject>();

	public GameObject ChatWndObj;

	public UIImageButton userOkBtn;
	public UIImageButton userCancelBtn;

	public UIImageButton itemOkBtn;
	public UIImageButton jobOkBtn;

	public UIPanel userInfoPanel;
	public UIPanel itemInfoPanel;
	public UIPanel jobInfoPanel;

	public UILabel[] InfoName = new UILabel[3];
	public UILabel[] InfoDsc = new UILabel[2];


	public UISprite spriteItem;
	public UITexture texJobImg;
	public UITexture texProfileImg;

	/// <summary>
	/// Filled by GetInfoData from the clicked line's entry in dicInfoData, then read by the info
	/// panel handlers and funcuserOkBtn.
	/// </summary>
	string szTmpAccountID = string.Empty;
	string szTmpNameID = string.Empty;
	int nTmpIndex = 0;

	public Transform MsgPanel;

	/// <summary>
	/// 0 shows all lines, 1 hides system lines (names ending "S"), 2 hides the other lines (names
	/// ending "N").
	/// </summary>
	int ToggleType = 0;
	public GameObject[] toggleObj = new GameObject[3];


	/// <summary>
	/// Kept between calls, so an nMsgType outside 0 to 2 reuses the letter of the previous message.
	/// </summary>
	string szTypeName = string.Empty;

	PositionStretch positionStretch = null;
	/// <summary>
	/// Maps a line object's name to "account,name,index". Only lines that went through SetInfoData
	/// have an entry.
	/// </summary>
	Dictionary<string, string> dicInfoData = new Dictionary<string, string>();

	/// <summary>
	/// Wires the buttons and tabs, empties both tickers and starts with the window hidden.
	/// </summary>
	void Awake()
	{
		UIEventListener.Get(uiCloseBtn.gameObject).onClick = funcClickClose;
		UIEventListener.Get(uiChannelBtn.gameObject).onClick = funcClickChannel;
		UIEventListener.Get(uiSecretBtn.gameObject).onClick = funcClickSecret;
		UIEventListener.Get(uiChangeBtn.gameObject).onClick = funcClickChange;
		UIEventListener.Get(uiOkBtn.gameObject).onClick = funcClickOkBtn;
		UIEventListener.Get(uiCancelBtn.gameObject).onClick = funcClickCancelBtn;

		UIEventListener.Get(toggleObj[0]).onClick = funcToggleClick;
		UIEventListener.Get(toggleObj[1]).onClick = funcToggleClick;
		UIEventListener.Get(toggleObj[2]).onClick = funcToggleClick;

		NoticeMsg.depth = 42100;

		inlineChatSystem.Init();
		inlineChatNormal.Init();

		NMsgText(string.Empty, 0);
		NMsgText(string.Empty, 1);

		ChatWndObj.SetActive(false);

		SwitchToDynamicFont();
	}

	/// <summary>
	/// Each argument becomes null when its component or label is missing, so a missing inline or
	/// input field is passed as null rather than dereferenced.
	/// </summary>
	void SwitchToDynamicFont()
	{
		UIManager.SetTrueTypeFont(MsgSystem);
		UIManager.SetTrueTypeFont(MsgNormal);

		UIManager.SetTrueTypeFont(inlineChatSystem && inlineChatSystem.label && inlineChatSystem.label.gameObject ? inlineChatSystem.label.gameObject : null);
		UIManager.SetTrueTypeFont(inlineChatNormal && inlineChatNormal.label && inlineChatNormal.label.gameObject ? inlineChatNormal.label.gameObject : null);
		UIManager.SetTrueTypeFont(MessageInput && MessageInput.label && MessageInput.label.gameObject ? MessageInput.label.gameObject : null);
		UIManager.SetTrueTypeFont(ChattingInput && ChattingInput.label && ChattingInput.label.gameObject ? ChattingInput.label.gameObject : null);
	}


	/// <summary>
	/// Resolves the tab from the object's name. An unknown name counts as tab 0.
	/// </summary>
	void funcToggleClick(GameObject obj)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		int nToggleType = 0;
		switch (obj.name)
		{
			case "Toggle00 ALL": nToggleType = 0; break;
			case "Toggle01 ChattingOnly": nToggleType = 1; break;
			case "Toggle02 SystemOnly": nToggleType = 2; break;
		}

		if (ToggleType == nToggleType)
			return;

		ToggleType = nToggleType;

		// The panel is moved 2000 units down while lines are toggled and the grid repositions.
		// ChangeTab moves it back 0.2 s later, after the 0.1 s setvalue call from reposition has
		// run.
		MsgPanel.localPosition = new Vector3(MsgPanel.localPosition.x, MsgPanel.localPosition.y - 2000, MsgPanel.localPosition.z);

		for (int i = 0; i < MsgGrid.transform.childCount; i++)
		{
			// Every child whose name lacks "Msg" is re-enabled first, so lines hidden by the
			// previous tab come back before the new filter hides its type.
			if (!MsgGrid.transform.GetChild(i).name.Contains("Msg"))
			{
				MsgGrid.transform.GetChild(i).gameObject.SetActive(true);
			}

			if (ToggleType == 1)
			{
				if (MsgGrid.transform.GetChild(i).name.Contains("S"))
				{
					MsgGrid.transform.GetChild(i).gameObject.SetActive(false);
				}
			}

			if (ToggleType == 2)
			{
				if (MsgGrid.transform.GetChild(i).name.Contains("N"))
				{
					MsgGrid.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}

		reposition();

		Invoke("ChangeTab", 0.2f);
	}

	void ChangeTab()
	{
		MsgPanel.localPosition = new Vector3(MsgPanel.localPosition.x, MsgPanel.localPosition.y + 2000, MsgPanel.localPosition.z);
	}


	/// <summary>
	/// nType 0 writes the system ticker. Any other value writes the chat ticker, but only while the
	/// chat message option is on.
	/// </summary>
	public void NMsgText(string szMsg, int nType)
	{
		if (nType == 0)
		{
			inlineChatSystem.SetText(szMsg);
		}
		else
		{
			if (Managers.FamilyData.option.chatmsg)
				inlineChatNormal.SetText(szMsg);
		}
	}

	/// <summary>
	/// Keeps the chat ticker directly after the system ticker's NextPosition every frame while
	/// either is shown.
	/// </summary>
	void LateUpdate()
	{
		if (inlineChatNormal.gameObject.activeSelf == true
		    || inlineChatSystem.gameObject.activeSelf == true)
		{
			inlineChatNormal.transform.localPosition = inlineChatSystem.NextPosition;
		}
	}

	public void SetChannelText(int nChannel)
	{
		ChannelText.text = string.Format(StringDefine.Get(81), nChannel);
	}

	public void funcClickClose(GameObject go)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		userInfoPanel.gameObject.SetActive(false);
		itemInfoPanel.gameObject.SetActive(false);
		jobInfoPanel.gameObject.SetActive(false);

		MessagePanel.gameObject.SetActive(false);
		ChannelPanel.gameObject.SetActive(false);

		ChatWndObj.SetActive(false);

		NoticeMsg.gameObject.SetActive(true);
		UIManager.Inst.SetEscClose(UIManager.NGType.Chatting, false, null);
	}

	void funcClickChannel(GameObject go)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		// Toggles the channel list open or closed.
		ChannelPanel.gameObject.SetActive(ChannelPanel.gameObject.activeSelf ? false : true);
	}

	void funcClickSecret(GameObject go)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		MsgBoxMessage.text = StringDefine.Get(89);
		ChannelPanel.gameObject.SetActive(false);
		// The OK handler then expects a four-digit whisper target.
		nInputType = 11;
		MessagePanel.gameObject.SetActive(true);
	}

	void funcClickChange(GameObject go)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		MsgBoxMessage.text = StringDefine.Get(82);
		ChannelPanel.gameObject.SetActive(false);
		// Update checks this flag, once, when the number pad reports done.
		bChangeChannel = true;
		mKeyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.NumberPad);

	}

	/// <summary>
	/// Reads the typed number and acts on it according to nInputType. A value that is not a number,
	/// or is outside the range, clears the field and keeps the box open.
	/// </summary>
	void funcClickOkBtn(GameObject go)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		UILabel lb = MessageInput.GetComponentInChildren<UILabel>();
		int nValue;
		if (!int.TryParse(lb.text, out nValue))
		{
			SystemErrorMsg(3);
			lb.text = string.Empty;
			return;
		}

		switch (nInputType)
		{
			// State 1 is set by Update after a keyboard channel of 1000 or more. The typed value
			// must lie in 1000 to 9999 and is sent with the stored channel.
			case 1:
				if (nValue >= 1000 && nValue <= 9999)
				{
					Managers.Packet.SendChatIn(nChannel, nValue);
				}
				else
				{
					SystemErrorMsg(3);
					lb.text = string.Empty;
					return;
				}
				break;
			case 11:
				if (nValue >= 1000 && nValue <= 9999)
				{
					Managers.Packet.SendChatSecret(nValue);
				}
				else
				{
					SystemErrorMsg(3);
					lb.text = string.Empty;
					return;
				}
				break;
			// Below 1000 the value joins that channel directly. From 1000 up it is stored as the
			// channel, and the box stays open in state 13 for a second number.
			case 12:
				if (nValue < 1000)
				{
					Managers.Packet.SendChatIn(nValue, 0);
				}
				else
				{
					nChannel = nValue;
					lb.text = string.Empty;
					nInputType = 13;
					MsgBoxMessage.text = StringDefine.Get(90);
					return;
				}
				break;
			case 13:
				Managers.Packet.SendChatIn(nChannel, nValue);
				break;
		}
		// Reached for every state other than an invalid number or the state-12 handoff, including
		// states with no case, so the box always closes here.
		lb.text = string.Empty;
		nInputType = 0;
		MessagePanel.gameObject.SetActive(false);
	}

	void funcClickCancelBtn(GameObject go)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		UILabel lb = MessageInput.GetComponentInChildren<UILabel>();
		lb.text = string.Empty;
		nInputType = 0;
		MessagePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Nothing runs until the UI manager reports its resources loaded.
	/// </summary>
	void Update()
	{
		if (!UIManager.Inst.bUIResourceLoaded)
			return;

		if (mKeyboard != null && mKeyboard.done)
		{
			if (bChangeChannel)
			{
				// The flag is cleared before parsing, so a finished keyboard is handled only once
				// even though mKeyboard stays non-null.
				bChangeChannel = false;
				if (mKeyboard.text == string.Empty)
					return;

				nChannel = Convert.ToInt32(mKeyboard.text);

				// Example: entering 25 joins channel 25 at once. Entering 1500 stores 1500 and
				// opens the message box in state 1 to ask for the second number.
				if (nChannel < 1000)
				{
					Managers.Packet.SendChatIn(nChannel, 0);
				}
				else
				{
					MsgBoxMessage.text = StringDefine.Get(90);
					MessagePanel.gameObject.SetActive(true);
					nInputType = 1;
				}
			}
		}

		// Return focuses the message box input when that box is open, otherwise the main chat
		// input.
		if (Input.GetKeyUp(KeyCode.Return))
		{
			if (ChattingInput != null)
			{
				if (MessagePanel.gameObject.activeSelf)
				{
					MessageInput.GetComponent<UIInput>().isSelected = true;
				}
				else
				{
					ChattingInput.isSelected = true;
				}
			}
		}

		if (ChattingInput.isSelected == true)
		{
			if (ChannelPanel.gameObject.activeSelf)
				ChannelPanel.gameObject.SetActive(false);
		}

		// During event mode the window is closed every frame it is found open.
		if (Managers.eventMgr.IsEventMode())
		{
			if (ChatActive())
				SetVisibleChat(false);
		}
	}

	/// <summary>
	/// Strips NGUI symbol markup first, then lets the developer command take the text before the
	/// banned-word filter and send.
	/// </summary>
	public void OnSubmit()
	{
		string txt = NGUIText.StripSymbols(ChattingInput.value);
		if (!string.IsNullOrEmpty(txt))
		{
			if (DevelopeOrder(txt))
				return;
			txt = StringFilter(txt);
			Managers.Packet.SendChatMsg(txt);
			ChattingInput.value = string.Empty;
			ChattingInput.isSelected = false;
		}
	}

	public bool ChatActive()
	{
		if (ChatWndObj == null)
			return false;
		return ChatWndObj.activeSelf;
	}

	/// <summary>
	/// The Esc callback registered by SetVisibleChat. It closes the message box if it is open,
	/// otherwise it hides the whole chat window.
	/// </summary>
	public void EscClose()
	{
		if (MessagePanel && MessagePanel.gameObject.activeSelf)
			funcClickCancelBtn(null);
		else
			SetVisibleChat(false);
	}

	/// <summary>
	/// In event mode, requests to open are ignored but requests to close still run. The notice
	/// ticker is shown exactly when the window is hidden.
	/// </summary>
	public void SetVisibleChat(bool bOn)
	{
		if (Managers.eventMgr.IsEventMode())
			if (bOn == true)
				return;
		UIManager.Inst.SetEscClose(UIManager.NGType.Chatting, bOn, new UIManager.Callback(EscClose));

		ChatWndObj.SetActive(bOn);

		if (bOn)
		{
			SetChannelText(Managers.FamilyData.nChannel);
			reposition();
		}

		SetVisibleMSG(!bOn);
	}

	public void SetVisibleMSG(bool bOn)
	{
		NoticeMsg.gameObject.SetActive(bOn);
	}

	public void AddMessage(int nMsgType, string szName, string szMsg)
	{
		AddMessage(nMsgType, szName, szMsg, string.Empty, 0, 0);
	}

	/// <summary>
	/// nMsgType 0 is a system line, 1 a chat line and 2 a notice line. nFlag 1 marks a continuation
	/// line from NextLine. For notices, nFlag 2 means an item and 3 means a job.
	/// </summary>
	public void AddMessage(int nMsgType, string szName, string szMsg, string szAccount, int nIndex = 0, int nFlag = 0)
	{
		GameObject ChattingMsg = MsgNormal;

		bool bChatOn = true;
		switch (nMsgType)
		{
			case 0:
				ChattingMsg = MsgSystem;
				szTypeName = "S";
				break;
			case 1:
				ChattingMsg = MsgNormal;
				szTypeName = "N";
				break;
			case 2:
				ChattingMsg = MsgNormal;
				szTypeName = "N";
				break;
		}

		// Carriage returns are turned into spaces only when a newline is present, so a line never
		// wraps inside its label.
		if (szMsg.IndexOf("\n") != -1)
		{
			szMsg = szMsg.Replace("\r", " ");
			szMsg = szMsg.Replace("\n", " ");
		}

		GameObject chatobj = Instantiate(ChattingMsg, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

		chatobj.SetActive(true);
		chatobj.transform.parent = MsgGrid.gameObject.transform;
		chatobj.transform.localScale = new Vector3(1, 1, 1);
		chatobj.transform.localPosition = new Vector3(0, 0, 0);

		// Example: counter 7 and a chat line give "007N". The tab filter and dicInfoData both rely
		// on this name.
		chatobj.name = string.Format("{0:000}", nObjID++) + szTypeName;
		// The new line honors the current tab: hidden if it is a system line on tab 1, or any
		// non-system line on tab 2.
		if (ToggleType == 1)
		{
			if (nMsgType == 0)
			{
				bChatOn = false;
			}
		}

		if (ToggleType == 2)
		{
			if (nMsgType != 0)
			{
				bChatOn = false;
			}
		}

		chatobj.SetActive(bChatOn);

		switch (nMsgType)
		{
			case 0:
				SystemMessage(chatobj, szMsg);
				break;
			case 1:
				NormalMessage(chatobj, szName, szAccount, szMsg, (nFlag == 1) ? true : false);
				break;
			case 2:
				NoticeMessage(chatobj, szName, szAccount, nIndex, nFlag);
				break;
		}

		// A message split by NextLine adds its continuation through a nested AddMessage before
		// this line runs, so the continuation is queued ahead of its first part.
		queChatData.Enqueue(chatobj);

		// Past 70 lines the oldest object loses its info entry and is destroyed. Its grid slot is
		// freed by the reposition that follows.
		if (queChatData.Count > 70)
		{
			dicInfoData.Remove(queChatData.Peek().name);
			Destroy(queChatData.Peek());
			GameObject tempobj = queChatData.Dequeue();
		}

		reposition();
	}

	// 재시작: 지난 접속의 대화를 지운다.
	public void ClearMessage()
	{
		foreach (GameObject chatobj in queChatData)
			Destroy(chatobj);
		queChatData.Clear();
		dicInfoData.Clear();
		inlineChatSystem.Init();
		inlineChatNormal.Init();
	}

	/// <summary>
	/// Asks the grid to lay out again, and 0.1 s later setvalue jumps the scrollbar to the end.
	/// </summary>
	public void reposition()
	{
		MsgGrid.repositionNow = true;
		Invoke("setvalue", 0.1f);
	}

	void SystemMessage(GameObject obj, string szMsg)
	{
		// Includes inactive children. The template's first label takes the text.
		UILabel[] uiLabel = obj.GetComponentsInChildren<UILabel>(true);
		uiLabel[0].text = szMsg;
	}

	/// <summary>
	/// Sets the nickname, sizes its click collider to the label, then shifts the message right by
	/// the nickname width. Too wide a pair is split by NextLine. Otherwise the line is recorded for
	/// clicks.
	/// </summary>
	void NormalMessage(GameObject obj, string szName, string szAccount, string szMsg, bool bNextLine)
	{
		UILabel[] uiLabel = obj.GetComponentsInChildren<UILabel>(true);
		float fNameWidth = 0;
		float fMsgWidth = 0;

		foreach (UILabel item in uiLabel)
		{
			if (item.gameObject.name == "nickname")
			{
				item.text = szName + " : ";
				fNameWidth = item.localSize.x;

				item.GetComponent<BoxCollider>().size = new Vector3(item.localSize.x, item.localSize.y, 0);
				item.GetComponent<BoxCollider>().center = new Vector3(item.localSize.x * 0.5f, 0, -1f);
				item.GetComponent<BoxCollider>().isTrigger = true;

				// On a continuation line the nickname is blanked only after its width was
				// measured, so the text stays indented under the first line's message.
				if (bNextLine)
					item.text = string.Empty;
			}
		}

		foreach (UILabel item in uiLabel)
		{
			if (item.gameObject.name == "message")
			{
				item.text = szMsg;
				fMsgWidth = item.localSize.x;

				item.transform.localPosition = new Vector3(item.transform.localPosition.x + fNameWidth, item.transform.localPosition.y, item.transform.localPosition.z);

				if (fNameWidth + fMsgWidth > CHATLINEWIDTH)
					NextLine(item, fNameWidth, szName, szMsg, bNextLine);
				else
					SetInfoData(obj.name, szAccount, szName, 0);

				// Only the first part of a message goes to the chat ticker, and it carries the
				// full unsplit text.
				if (!bNextLine)
				{
					NMsgText(szName + ": " + szMsg, 1);
				}
			}
		}
	}

	/// <summary>
	/// Builds the text for an item notice (nFlag 2) or a job notice (nFlag 3). fNameWidth stays 0,
	/// so the message label keeps its position. If the item is not in the table, the line is empty.
	/// </summary>
	void NoticeMessage(GameObject obj, string szName, string szAccount, int nIndex, int nFlag)
	{
		UILabel[] uiLabel = obj.GetComponentsInChildren<UILabel>(true);
		float fNameWidth = 0;
		float fMsgWidth = 0;
		string szMessage = string.Empty;

		foreach (UILabel item in uiLabel)
		{
			if (item.gameObject.name == "nickname")
			{
				item.text = string.Empty;
			}
		}

		foreach (UILabel item in uiLabel)
		{
			if (item.gameObject.name == "message")
			{
				if (nFlag == 2)
				{
					GameTableStruct.ITEM_TABLE tbldata;

					if (Managers.table.m_tbl_Item.TryGetValue(nIndex, out tbldata))
					{
						bool st = true;
						fMsgWidth = item.localSize.x;
						szMessage = string.Format(StringDefine.Get(1056), szName, GetItemGradeColor(tbldata.szName, tbldata.bItemRate, ref st));
						szMessage = UICore.Postposition(szMessage);
					}
				}
				else if (nFlag == 3)
				{
					fMsgWidth = item.localSize.x;
					szMessage = string.Format(StringDefine.Get(1057), szName, GetJobColor(nIndex));
				}

				item.text = szMessage;
				item.transform.localPosition = new Vector3(item.transform.localPosition.x + fNameWidth, item.transform.localPosition.y, item.transform.localPosition.z);

				UIEventString nameEventString = item.GetComponent<UIEventString>();
				if (nameEventString != null)
					nameEventString.Set(szName, 0, (GameObject go) =>
				{
					UIEventString nameString = go.GetComponent<UIEventString>();

					if (nameString)
						return;
				});

				// Job notices about the local user skip the ticker. Item notices about the local
				// user reach it 6 s later through InvokeNMsgText.
				bool bShowNotice = true;
				if (nFlag == 3)
				{
					if (szAccount == Managers.FamilyData.Userid)
						bShowNotice = false;
				}
				else if (nFlag == 2)
				{
					if (szAccount == Managers.FamilyData.Userid)
					{
						strInvokeNMsgText = szMessage;
						Invoke("InvokeNMsgText", 6.0f);
						bShowNotice = false;
					}
				}

				if (bShowNotice)
					NMsgText(szMessage, 0);
				SetInfoData(obj.name, szAccount, szName, nIndex);
			}
		}
	}

	/// <summary>
	/// Holds a single text, so a second own-item notice within 6 s replaces it and both pending
	/// invocations show the newer one.
	/// </summary>
	string strInvokeNMsgText = string.Empty;
	void InvokeNMsgText()
	{
		NMsgText(strInvokeNMsgText, 0);
	}
	/// <summary>
	/// The clicked object's parent name is the line key. Lines of the local user or of the
	/// friend-room owner open nothing.
	/// </summary>
	void funNameClick(GameObject go)
	{
		if (GetInfoData(go.transform.parent.name) == true)
		{
			if (szTmpAccountID == Managers.FamilyData.Userid || szTmpAccountID == Managers.FriendRoomData.szUserSid)
				return;

			// Uses the cached profile image if one exists. Otherwise it shows the placeholder and
			// swaps in the image when the callback returns.
			if (KakaoManager.Instance.dicProfileImg.ContainsKey(szTmpAccountID))
				texProfileImg.mainTexture = KakaoManager.Instance.GetProfileImg(szTmpAccountID);
			else
			{
				texProfileImg.mainTexture = KakaoManager.Instance.tempImg;
				KakaoManager.Instance.GetProfileImg(szTmpAccountID, (string param) =>
				{
					texProfileImg.mainTexture = KakaoManager.Instance.GetProfileImg(param);
				});
			}
			InfoName[2].text = string.Format(StringDefine.Get(15000), szTmpNameID);
			userInfoPanel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The panel opens even when nTmpIndex is not in the item table, keeping the previous icon and
	/// text.
	/// </summary>
	void funItemClick(GameObject go)
	{
		if (GetInfoData(go.transform.parent.name) == true)
		{
			GameTableStruct.ITEM_TABLE tbldata;

			itemInfoPanel.gameObject.SetActive(true);

			if (Managers.table.m_tbl_Item.TryGetValue(nTmpIndex, out tbldata))
			{
				spriteItem.spriteName = tbldata.dwIconNumber.ToString();
				InfoName[0].text = ItemGradeColor(tbldata.szName, tbldata.bItemRate);
				InfoDsc[0].text = tbldata.szExplanation;
			}

			itemInfoPanel.gameObject.SetActive(true);
		}
	}

	void funJobClick(GameObject go)
	{
		if (GetInfoData(go.transform.parent.name) == true)
		{
			GameTableStruct.PMO_ENDING_TABLE tbldata;

			if (Managers.table.m_tbl_Ending.TryGetValue(nTmpIndex, out tbldata))
			{
				// The asset name is the ending table's szEl without "Event/" plus "_png". The
				// texture is set only when loading returns an object.
				AssetBundleManager.ObjectLoader.LoadObject(tbldata.szEl.Replace("Event/", string.Empty) + "_png", (res, param) =>
				{
					if (res != null)
					{
						texJobImg.mainTexture = res as Texture2D;
					}
				}, null);
				InfoName[1].text = "[ffff00]" + tbldata.szName;
				InfoDsc[1].text = "[d66c00]" + tbldata.bJobRank.ToString() + StringDefine.Get(4511);
			}

			jobInfoPanel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Requests a visit to the clicked user and closes the chat window.
	/// </summary>
	void funcuserOkBtn(GameObject go)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		Managers.Packet.sendFriendVisit(szTmpAccountID);
		userInfoPanel.gameObject.SetActive(false);
		SetVisibleChat(false);
	}

	void funcuserCancelBtn(GameObject go)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		userInfoPanel.gameObject.SetActive(false);
	}

	void funcitemOkBtn(GameObject go)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		itemInfoPanel.gameObject.SetActive(false);
	}

	void funcjobOkBtn(GameObject go)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		jobInfoPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Appends one character at a time until the label is wider than the limit minus the nickname
	/// width. The character that crossed the limit stays in this label. A continuation gets "..."
	/// appended, while a first line sends the rest as a new continuation line. Example: with limit
	/// 870 and nickname width 120, if the 40th character (i = 39) passes 750, Substring(40) becomes
	/// the next line.
	/// </summary>
	void NextLine(UILabel ui, float fNameWidth, string szName, string szMsg, bool bEndLine)
	{
		int nLineWidth = bEndLine ? CHATLINEWIDTHGAP : CHATLINEWIDTH;

		float nowWidth = nLineWidth;
		nowWidth -= fNameWidth;

		ui.text = string.Empty;

		for (int i = 0; i < szMsg.Length; i++)
		{
			ui.text += szMsg[i];

			if (ui.localSize.x > nowWidth)
			{
				if (bEndLine)
				{
					ui.text += "...";
				}
				else
				{
					if (szMsg.Length > (i + 1))
						AddMessage(1, szName, szMsg.Substring(i + 1), string.Empty, 0, 1);
				}
				return;
			}
		}
	}

	void ErrorMessage(GameObject obj, string szMsg)
	{
		UILabel uiLabel = obj.GetComponentInChildren<UILabel>();
		uiLabel.text = GetColor(eMsgType.MSGERROR) + szMsg;
	}

	/// <summary>
	/// Chat from the network. The sender name is colored by GetColorName before AddMessage.
	/// </summary>
	public void ParserChatMsg(string szName, string szMsg, string szAccount, byte bySex)
	{
		AddMessage(1, GetColorName(szName, szAccount, bySex, eMsgType.MSGNORMAL), szMsg, szAccount);
	}

	/// <summary>
	/// byCode is a byte, so byCode - 256 lies between -256 and -1. Codes 254 down to 250 map to the
	/// five strings. Any other code adds nothing.
	/// </summary>
	public void SystemErrorMsg(byte byCode)
	{
		string szMessage = string.Empty;

		switch (byCode - 256)
		{
			case -2: szMessage = StringDefine.Get(84); break;
			case -3: szMessage = StringDefine.Get(87); break;
			case -4: szMessage = StringDefine.Get(85); break;
			case -5: szMessage = StringDefine.Get(88); break;
			case -6: szMessage = StringDefine.Get(86); break;
			default: break;
		}

		if (szMessage != string.Empty)
		{
			AddMessage(0, string.Empty, GetColor(eMsgType.MSGERROR) + "[" + StringDefine.Get(42) + "] " + szMessage);
		}
	}

	/// <summary>
	/// For the local account only a join is announced, and it also updates the channel label. For
	/// others both joins and leaves are shown.
	/// </summary>
	public void ChatInOut(bool bIn, int nChannel, string szName, string szAccount)
	{
		string szMessage = string.Empty;

		if (Managers.FamilyData.Userid == szAccount)
		{
			if (bIn)
			{
				szMessage = string.Format(StringDefine.Get(83), nChannel);
				SetChannelText(nChannel);
			}
		}
		else
		{
			if (bIn)
				szMessage = string.Format(StringDefine.Get(64), szName);
			else
				szMessage = string.Format(StringDefine.Get(65), szName);
		}

		if (szMessage != string.Empty)
		{
			string sMsg = GetColor(eMsgType.MSGSYSTEM) + "[" + StringDefine.Get(3500) + "] " + szMessage;
			AddMessage(0, string.Empty, sMsg);
			NMsgText(sMsg, 0);
		}
	}

	public void SysMessage(string szMsg)
	{
		string szMessage = GetColor(eMsgType.MSGSYSTEM);

		szMessage += szMsg;
		AddMessage(0, string.Empty, szMessage);
		NMsgText(szMessage, 0);
	}

	/// <summary>
	/// byType 1 becomes an item notice (flag 2) and any other byType becomes a job notice (flag 3).
	/// nIndex is the table key.
	/// </summary>
	public void AlarmMsg(byte byType, int nIndex, string szName, string szAccount, byte bySex)
	{
		AddMessage(2, GetColorName(szName, szAccount, bySex, eMsgType.MSGSYSTEM), string.Empty, szAccount, nIndex, byType == 1 ? 2 : 3);
	}

	/// <summary>
	/// Zero values are skipped. Items are shown by text and a fixed suffix. Experience of exactly
	/// ±1 omits the number. Any other value shows its absolute size with a suffix chosen by sign,
	/// so -30 shows "30" and string 1042.
	/// </summary>
	public void RewardMessage(List<RewardInfo> rewardInfoList, string szTitle)
	{
		foreach (RewardInfo item in rewardInfoList)
		{
			if (item.dwValue == 0)
			{
				continue;
			}

			switch (item.type)
			{
				case RewardType.eItem:
				case RewardType.eItemPet:
					SysMessage(string.Format("{0}: {1} {2}", szTitle, item.szText, StringDefine.Get(253)));
					break;

				default:
					if (item.type == RewardType.eExp && Mathf.Abs(item.dwValue) == 1)
						SysMessage(string.Format("{0}: {1} {2}", szTitle, item.szText, (item.dwValue > 0) ? StringDefine.Get(1043) : StringDefine.Get(1042)));
					else
						SysMessage(string.Format("{0}: {1} {2} {3}", szTitle, item.szText, Mathf.Abs(item.dwValue), (item.dwValue > 0) ? StringDefine.Get(1043) : StringDefine.Get(1042)));
					break;

			}
		}
	}

	/// <summary>
	/// Player and non-player cases format damage or a block from different strings. An extra line
	/// follows when m still has HP but nFighting is 0 or less.
	/// </summary>
	public void BattleMessage(bool bPlayer, EntityFSM m, bool bBlock, bool bCritical)
	{
		string szMessage = string.Empty;

		if (bPlayer)
		{
			if (bBlock)
				szMessage = StringDefine.Get(11015);
			else
			{
				if (bCritical)
					szMessage = string.Format(StringDefine.Get(11013), m.nDAMAGE.ToString());
				else
					szMessage = string.Format(StringDefine.Get(11014), m.nDAMAGE.ToString());
			}
		}
		else
		{
			if (bBlock)
				szMessage = string.Format(StringDefine.Get(11019), m.TargetFSM.GetEntityName());
			else
			{
				if (bCritical)
					szMessage = string.Format(StringDefine.Get(11017), m.TargetFSM.GetEntityName(), m.nDAMAGE.ToString());
				else
					szMessage = string.Format(StringDefine.Get(11018), m.TargetFSM.GetEntityName(), m.nDAMAGE.ToString());
			}
		}

		SysMessage(szMessage);

		if (m.HP > 0 && m.nFighting <= 0)
			SysMessage(string.Format(StringDefine.Get(11020), m.GetEntityName()));
	}

	enum eMsgType
	{
		MSGSYSTEM,
		MSGNORMAL,
		MSGERROR,
	}

	/// <summary>
	/// The account match ignores case and gives white. Sex 1 and 2 get their own colors, and any
	/// other value gets no tag. The trailing message-type color returns the following text to its
	/// normal color.
	/// </summary>
	string GetColorName(string szName, string szAccount, byte bySex, eMsgType msgtype)
	{
		string szRGB = string.Empty;

		if (Managers.FamilyData.Userid.ToUpper() == szAccount.ToUpper())
			szRGB = "[ffffff]";
		else if (bySex == 1) szRGB = "[0099ff]";    // 남자
		else if (bySex == 2) szRGB = "[ff6699]";    // 여자

		return szRGB + szName + GetColor(msgtype);
	}

	string GetJobColor(int nIndex)
	{
		return "[ff0000]" + TableHelper.GetEndingJobName(nIndex) + GetColor(eMsgType.MSGSYSTEM);
	}

	string GetColor(eMsgType eType)
	{
		string szRGB = "[ffffff]";

		switch (eType)
		{
			case eMsgType.MSGSYSTEM:
				szRGB = "[ffff00]";
				break;

			case eMsgType.MSGNORMAL:
				szRGB = "[ffffff]";
				break;

			case eMsgType.MSGERROR:
				szRGB = "[ff0000]";
				break;

			default:
				break;
		}

		return szRGB;
	}

	string GetItemGradeColor(string szItem, byte byGrade, ref bool st)
	{
		// st becomes false when the last character's code minus 44032 is a multiple of 28. Under
		// Unicode Hangul syllable layout, that means the syllable has no final consonant. An empty
		// item name would throw here.
		st = (szItem[szItem.Length - 1] - 44032) % 28 == 0 ? false : true;
		return ItemGradeColor(szItem, byGrade) + GetColor(eMsgType.MSGSYSTEM);
	}

	/// <summary>
	/// Grades 1 to 4 prefix a color tag and a grade label, with the x2 to x4 marks from grade 2 up.
	/// Any other grade returns the bare item name.
	/// </summary>
	string ItemGradeColor(string szItem, byte byGrade)
	{
		string szTemp = string.Empty;

		switch (byGrade)
		{
			case 1:
				szTemp = "[ffffff]" + StringDefine.Get(2) + " ";
				break;
			case 2:
				szTemp = "[0066ff]" + StringDefine.Get(2) + "x2 ";
				break;
			case 3:
				szTemp = "[ffcc00]" + StringDefine.Get(2) + "x3 ";
				break;
			case 4:
				szTemp = "[cc66ff]" + StringDefine.Get(2) + "x4 ";
				break;
			default:
				break;
		}

		szTemp = szTemp + szItem;

		return szTemp;
	}

	void setvalue()
	{
		goScroll.GetComponent<UIScrollBar>().value = 1.0f;
	}

	/// <summary>
	/// Dictionary.Add throws if the key already exists. Keys are unique line names, so each line
	/// may be recorded only once.
	/// </summary>
	void SetInfoData(string szId, string szAccount, string szName, int nIndex)
	{
		dicInfoData.Add(szId, szAccount + "," + szName + "," + nIndex.ToString());
	}

	/// <summary>
	/// Splits on commas, so it expects account and name to contain none. On a hit it loads the
	/// three temporary fields and returns true.
	/// </summary>
	bool GetInfoData(string szId)
	{
		string szValue;

		if (dicInfoData.TryGetValue(szId, out szValue))
		{
			string[] szInfo = szValue.Split(',');

			szTmpAccountID = szInfo[0];
			szTmpNameID = szInfo[1];
			nTmpIndex = Convert.ToInt32(szInfo[2]);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Each banned entry in the table is replaced by "***" in turn, so a later entry is matched
	/// against text already altered by earlier ones.
	/// </summary>
	string StringFilter(string szStr)
	{
		foreach (GameTableStruct.BANNED_NAME_TABLE tblData in Managers.table.m_tbl_BannedName.Values)
		{
			if (szStr.Contains(tblData.szBanned))
			{
				szStr = szStr.Replace(tblData.szBanned, "***");
			}
		}

		return szStr;
	}

	/// <summary>
	/// Only the exact text "/pmmuidev" matches. It enables the develop UI only for admins, yet
	/// clears and closes the chat for anyone, and the text is never sent.
	/// </summary>
	bool DevelopeOrder(string szText)
	{
		if (szText == "/pmmuidev")
		{
			if (Managers.FamilyData.byAdmin != 0)
				Managers.uiDevelop.active = true;
			ChattingInput.value = string.Empty;
			ChattingInput.isSelected = false;
			funcClickClose(gameObject);
			return true;
		}

		return false;
	}

	/// <summary>
	/// The PositionStretch lookup is cached on first use. The GameSchedule state places the notice
	/// ticker at y 225, and every other state places it at y 265.
	/// </summary>
	public void SetState(System.Type newState)
	{
		if (positionStretch == null)
			positionStretch = NoticeMsg.gameObject.GetComponent<PositionStretch>();

		if (positionStretch != null)
		{
			if (newState == typeof(GameSchedule)) positionStretch.SetPosition(new Vector3(88f, 225f, 0f));
			else positionStretch.SetPosition(new Vector3(88f, 265f, 0f));
		}
	}
}
