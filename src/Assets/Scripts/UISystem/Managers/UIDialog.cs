/*
 * Runs a scripted conversation as a MonoBehaviour: a list of Dialog entries is walked by curIndex,
 * Update ticks timers, voice playback and typing every frame, and ClearData prepares each entry as
 * it becomes current. NextData and ClearData call each other. NextData moves the index and calls
 * ClearData, or ends the conversation past the last entry. ClearData calls NextData straight away
 * for entries that need no waiting, such as scene changes and most Function commands, or from load
 * callbacks once an asset arrives. Setting the active property runs Active, which empties the
 * list, the shared face cache and the typing state, so SetDialog turns it on before assigning new
 * entries. Festival lines loaded by LoadSpeech can be spliced in after the current entry, and
 * OnClickScreen lets a tap skip or finish the text.
 */
using UnityEngine;
using System.Collections.Generic;



public class UIDialog : MonoBehaviour
{
	/// <summary>
	/// Seconds between typed characters for SpeechLetter entries. A 50-character line takes about 2
	/// s, and Update adds at most one character per frame, so slow frame rates stretch it.
	/// </summary>
	const float DeleyTyping = 0.04f;
	/// <summary>
	/// Seconds a Speech or SpeechLarge entry with no voice stays up before Update advances it,
	/// counted in fAutoSkipDelay.
	/// </summary>
	const float EmptyVoiceSkip = 3.0f;

	public string szDialogType;
	public List<Dialog> dialog = new List<Dialog>();
	/// <summary>
	/// Index of the entry being shown. A value equal to or past dialog.Count means the conversation
	/// is over, which Update, NextData and the tap handlers all check.
	/// </summary>
	public int curIndex;

	/// <summary>
	/// Countdown in seconds used by Delay, FadeOut, SpeechDelay and Message entries, and between
	/// characters by the typing effect. ClearData sets it only for ShowBG, EndingBG, FadeIn,
	/// FadeOut, Message, MessageDecoB and SpeechDelay entries.
	/// </summary>
	float fDeley;
	int nMyHoroscope;

	public OnEndCallback OnDialogEnd;

	/// <summary>
	/// Index into the current Question's answers picked by the player, or -1 while none is picked.
	/// NextData will not leave a Question until it is set, and ClearData resets it to -1.
	/// </summary>
	public int answer = -1;
	/// <summary>
	/// Part of a SpeechLetter line typed out so far; it grows as a prefix of the full talk until
	/// the lengths match.
	/// </summary>
	private string text = string.Empty;
	public bool bEnable = true;
	public UIRenderTexture faceTexture;
	private RenderTexture renderTexture;
	/// <summary>
	/// When true, Update returns early (outside the pet and tutorial exceptions), and Event/ and
	/// AttentionUI commands do not advance on their own.
	/// </summary>
	public bool dialogPause = false;
	/// <summary>
	/// Stops Event/ and AttentionUI commands from advancing by themselves, but unlike dialogPause
	/// it does not halt Update.
	/// </summary>
	public bool dialogPauseAndShow = false;
	/// <summary>
	/// Blocks tap-driven advancing in OnClickScreen; a tap can still complete typed text.
	/// </summary>
	public bool forceWait = false;

	/// <summary>
	/// Seconds a voiceless Speech line has been shown, compared with EmptyVoiceSkip; ClearData
	/// resets it to 0.
	/// </summary>
	private float fAutoSkipDelay = 0;
	/// <summary>
	/// Face textures keyed by talker id. The field is static, so all instances share it;
	/// funcCompletedFaceLoad fills it and every assignment to active empties it.
	/// </summary>
	public static Dictionary<int, Texture> dicFace = new Dictionary<int, Texture>();

	private EntityMyself			myself = null;

	// NGUI배경 이미지 
	public GameObject NguiBG;
	public bool bEventNguiBG = false;

	/// <summary>
	/// Type of a dialog requested while one is already running; "None" means nothing is queued.
	/// Only one request is held, so a second SetDialog before the next Update replaces the first.
	/// </summary>
	private string nextType = "None";
	private string[] nextArgs = new string[]{string.Empty};

	/// <summary>
	/// Values for the {f0} and {f1} placeholders in dialog text and festival speeches.
	/// </summary>
	public string resultName = string.Empty;
	public string resultItem = string.Empty;

	/// <summary>
	/// Runs Condition commands; its resultString1, resultString2 and RAND_VALUE feed text
	/// placeholders, image paths and the voice choice.
	/// </summary>
	public EventScript eventScriptParser = new EventScript();
	private EventDialog eventDialog = new EventDialog();

	public List<FestivalSpeech> speechList = new List<FestivalSpeech>();
	/// <summary>
	/// Index picked by GetSpeech, reused by GetSpeechAnimation and GetSpeechVoice so that text,
	/// animation and voice come from the same row.
	/// </summary>
	private int nRandomFestivalSpeech;


	bool _active = false;
	/// <summary>
	/// The setter always runs Active, even when the value is unchanged, so assigning false to an
	/// already inactive dialog still clears the list and the cached faces.
	/// </summary>
	public bool active
	{
		get{ return _active;}
		set
		{
			Active(value);
			if(_active != value)
				_active = value;
		}
	}

	/// <summary>
	/// Starts inactive and builds the off-screen target used to draw talker 0 and 10000 faces. Its
	/// height is 512 and its width is scaled by screen aspect, so 1920x1080 gives (int)(512*1.777)
	/// = 910. iPhone builds use ARGB32 and other platforms use ARGB4444. The render camera survives
	/// scene loads through DontDestroyOnLoad.
	/// </summary>
	void Start()
	{
		active = false;

		if(renderTexture == null)
		{
			float fAspect = Screen.width / (float)Screen.height;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				renderTexture = new RenderTexture((int)( 512f * fAspect ), 512, 32, RenderTextureFormat.ARGB32);
			else
				renderTexture = new RenderTexture((int)( 512f * fAspect ), 512, 32, RenderTextureFormat.ARGB4444);
		}
		if (faceTexture == null)
		{
			faceTexture = new UIRenderTexture();
			faceTexture.Init();
			faceTexture.renderCamera.camera.farClipPlane = 2.0f;
			faceTexture.renderCamera.camera.fieldOfView = 50.0f;
			faceTexture.RenderTexture(renderTexture);
			DontDestroyOnLoad(faceTexture.renderCamera);
		}
	}

	/// <summary>
	/// Shows or hides the NGUI dialog panel and resets everything tied to the current conversation:
	/// entries, shared faces, index, answer, typed text and any event background object. It does
	/// not call EndDialog or the end callback.
	/// </summary>
	public void Active(bool bActive)
	{
		if(UIManager.Inst)
			if(UIManager.Inst.ngDialog)
			  UIManager.Inst.ngDialog.gameObject.SetActive(bActive);

		dialog.Clear();
		dicFace.Clear();
		curIndex = 0;
		answer = -1;
		text = string.Empty;

		if (NguiBG != null)
		{
			Destroy(NguiBG);
			NguiBG = null;
		}
	}

	/// <summary>
	/// Loads the dialog named by type and shows its first entry; if a dialog is already running,
	/// the request is only queued for Update. active is set to true before the list is assigned
	/// because Active clears dialog, so swapping the two would wipe the new entries. An empty
	/// result ends at once through EndDialog, so the end callback still fires.
	/// </summary>
	public void SetDialog(string type, params string[] args)
	{
		if (active)
		{
			nextType = type;
			nextArgs = args;
			return;
		}

		szDialogType = type;
		active = true;
		dialog = DialogDefine.GetData(type);
		if (dialog.Count == 0)
		{
			active = false;
			EndDialog();
			return;
		}

		//페이스 텍스쳐 로드
		for (int i = 0 ; i < dialog.Count ; i++)
		{
			// Starts face loads for talkers not cached yet. Talkers 0 and 10000 are drawn live by
			// faceTexture and talker 1 shows no face, so all three are skipped.
			if (!dicFace.ContainsKey(dialog[i].talker))
			{
				if (DialogDefine.talker.ContainsKey(dialog[i].talker))
				{
					if (dialog[i].talker != 0 && dialog[i].talker != 1 && dialog[i].talker != 10000)
					{
						string strFace = DialogDefine.talker[dialog[i].talker].Face + "_png";
						addFace(dialog[i].talker, strFace);
					}
				}
			}
		}
		// Prepares entry 0; entries that need no display may be passed straight away.
		ClearData();
	}

	/// <summary>
	/// Chooses how a new dialog meets a running one. ForceExcute goes through SetDialog, which
	/// queues it until the next Update. AddExcute appends its entries after the last one, and
	/// InsertExcute places them right after the current entry and jumps to them. When nothing is
	/// running, all three start the dialog normally.
	/// </summary>
	public void SetDialog( string type, DialogExcuteType excute)
	{
		switch(excute)
		{
		case DialogExcuteType.ForceExcute:
		{
			SetDialog(type);
			break;
		}
		case DialogExcuteType.AddExcute:
		{
			if( active )
				AddDialog (type);	
			else
				SetDialog(type);
			break;
		}
		case DialogExcuteType.InsertExcute:
		{
			if( active )
				InserNextData(type);
			else
				SetDialog(type);
			break;
		}
		}
	}

	/// <summary>
	/// Begins whatever is already in dialog, for lists built with AddDialog or InsertData instead
	/// of SetDialog. It does the same face preloading and empty-list handling as SetDialog but does
	/// not change active.
	/// </summary>
	public void StartDialog()
	{
		if (dialog.Count == 0)
		{
			active = false;
			EndDialog();
			return;
		}

		//페이스 텍스쳐 로드
		for (int i = 0 ; i < dialog.Count ; i++)
		{
			if (!dicFace.ContainsKey(dialog[i].talker))
			{
				if (DialogDefine.talker.ContainsKey(dialog[i].talker))
				{
					if ( dialog[i].talker != 0 && dialog[i].talker != 1 && dialog[i].talker != 10000 )
					{
						string strFace = DialogDefine.talker[dialog[i].talker].Face + "_png";
						addFace(dialog[i].talker, strFace);
					}
				}
			}
		}
		ClearData();
	}

	/// <summary>
	/// Called every frame from Update to put the current talker's face in the panel; types other
	/// than speech and question set it to null. Talkers 0 and 10000 are drawn by faceTexture's
	/// camera, and the texture is assigned when CameraRender returns true. Other talkers use the
	/// cached texture, or start a load so a later frame can show it. Talkers 1 and -1 leave the
	/// face as it was.
	/// </summary>
	public void DrawFace()
	{	if (dialog[curIndex].datatype == DialogDataType.Speech ||
	dialog[curIndex].datatype == DialogDataType.SpeechLarge ||
	dialog[curIndex].datatype == DialogDataType.Question	||
	dialog[curIndex].datatype == DialogDataType.SpeechDelay)
	{
		if (dialog[curIndex].talker == 0 ||
			dialog[curIndex].talker == 10000)
		{
			if (faceTexture.CameraRender(dialog[curIndex].talker))
				UIManager.Inst.ngDialog.SetTexFace(renderTexture);
			faceTexture.UpdateRenderTexture(dialog[curIndex].talker);
		}
		else if ( dialog[curIndex].talker != 1 && dialog[curIndex].talker != -1)
		{
			if (dicFace.ContainsKey(dialog[curIndex].talker))
			{
				if (dicFace[dialog[curIndex].talker] != null)
					UIManager.Inst.ngDialog.SetTexFace(dicFace[dialog[curIndex].talker]);
			}
			else
			{
				if (DialogDefine.talker.ContainsKey(dialog[curIndex].talker))
				{
					string strFace = DialogDefine.talker[dialog[curIndex].talker].Face + "_png";
					addFace(dialog[curIndex].talker, strFace);
				}
			}
		}
	}
	else
	{
		UIManager.Inst.ngDialog.SetTexFace(null);
	}
	}
	
	/// <summary>
	/// Per-frame driver. It waits while a level loads, while paused, or until the player's entity
	/// exists and either its shape is loaded or audio is ready; the pet acquisition dialog and
	/// tutorial 10 bypass these waits. It then stops a finished list, starts a queued dialog,
	/// advances timed entries and draws the face.
	/// </summary>
	void Update()
	{	
		//펫획득 관련으로 인해 예외처리 / 일일일기 튜토리얼 중
		if (NGHope.s_bPetAcquireDialog == false && Managers.FamilyData.IsTutorial(10) == false)
		{
			if( AssetBundleManager.Instance.IsLoadingLevel )
				return;
			
			if (dialogPause)
				return;
			
			myself = EntityMgr.Instance.GetEntityMySelf();
			if( myself == null || ( myself.IsShapeLoad == false && AudioManager.IsReady == false ) )
				return;
		}
		
		// Past the end, setting active to false clears the list. EndDialog is not called here; it
		// runs where NextData reaches the end.
		if (dialog.Count <= curIndex)
		{
			active = false;			
			return;
		}
		
		// A dialog queued by SetDialog while this one ran replaces it here. Turning active off
		// first lets SetDialog start it instead of queuing it again.
		if( nextType != "None" )
		{
			active = false;
			SetDialog( nextType, nextArgs );
			nextType = "None";
			nextArgs = new string[0];
		}

		switch (dialog[curIndex].datatype)
		{
		case DialogDataType.Delay:
		case DialogDataType.FadeOut:
		case DialogDataType.SpeechDelay:
		case DialogDataType.Message:
			// Timed entries count fDeley down by frame time and advance once it is no longer
			// positive. Delay entries get no value from ClearData, so they count down whatever
			// fDeley already holds.
			if(fDeley > 0)
			{
				fDeley -= Time.deltaTime;		
			}
			else
			{
				NextData();
				if (dialog.Count <= curIndex)
				{
					active = false;
					EndDialog();
					return;
				}		
			}
			break;
		case DialogDataType.Speech:
		case DialogDataType.SpeechLarge:
			bool bNextData = false;
			// A voiced line advances once its clip has loaded and finished playing; a line without
			// voice advances after EmptyVoiceSkip seconds. A tap through OnClickScreen can advance
			// either one sooner.
			if (dialog[curIndex].szVoice != string.Empty)
			{
				//클립이 로드되었다면
				if (Managers.Audio.IsClipLoaded())
				{
					if (Managers.Audio.IsPlayingVoice() == false)
					{
						bNextData = true;
					}
				}
			}
			else
			{
				fAutoSkipDelay += Time.deltaTime;
				if (fAutoSkipDelay > EmptyVoiceSkip)
				{
					bNextData = true;
				}
			}
			
			if (bNextData)
			{
				NextData();
				if (dialog.Count <= curIndex)
				{
					active = false;
					EndDialog();
					return;
				}
			}
			break;
		case DialogDataType.SpeechLetter:
			// Each time fDeley runs out, one more character of talk is revealed until text matches
			// talk in length, and the label is refreshed every frame. Nothing here advances a
			// SpeechLetter entry; that takes a tap.
			if (text.Length != dialog[curIndex].talk.Length)
			{
				if (fDeley > 0)
				{
					fDeley -= Time.deltaTime;
				}
				else
				{
					text = dialog[curIndex].talk.Substring(0, text.Length+1);
					fDeley = DeleyTyping;
				}
			}
			UIManager.Inst.ngDialog.SetLabelLetter(text);
			break;
		}
		
		DrawFace();
	}
	
	/// <summary>
	/// Moves to the next entry and prepares it with ClearData, or ends the conversation with
	/// active=false and EndDialog when past the last one. Question entries stay until answer is
	/// set, and Link entries splice in the dialog named in talk. Since ClearData often calls back
	/// into NextData, one call can pass several entries in a row.
	/// </summary>
	public void NextData()
	{
		if (dialog.Count <= curIndex) 
			return;
		
		Managers.DebugLog("NextData()++++++++++++++talk: " + dialog[curIndex].talk + "  DialogDataType : " + dialog[curIndex].datatype + "  curIndex: " + curIndex);
		if (dialog[curIndex].datatype == DialogDataType.Question)
		{
			if(answer == -1)
				return;
			
			// The chosen answer's type is mapped to a dialog name. Its entries are inserted after
			// the question and play next, unless the name is exactly "None " (with a trailing
			// space) while the answer type is not "None". In that case the question is rewritten
			// into a Function whose talk is the answer type, and ClearData runs it as a command on
			// the same index.
			string strDialogType = DialogDefine.GetDialogType(dialog[curIndex].answers[answer].type);
			if( strDialogType != "None " || dialog[curIndex].answers[answer].type == "None")
			{
				List<Dialog> tempDialog = DialogDefine.GetData(strDialogType);
				
				InsertData(tempDialog);
				
				curIndex++;					
				if (dialog.Count <= curIndex)
				{
					active = false;
					EndDialog();
				}
				else
				{
					ClearData();
				}
			}
			else
			{
				dialog[curIndex].datatype = DialogDataType.Function;
				dialog[curIndex].talk = dialog[curIndex].answers[answer].type;
				ClearData();
			}
		}
		else if (dialog[curIndex].datatype == DialogDataType.Link)
		{
			InserNextData(dialog[curIndex].talk);
		}
		else
		{
			curIndex++;					
			if (dialog.Count <= curIndex)
			{
				active = false;
				EndDialog();
			}
			else
			{
				ClearData();
			}
		}
	}

	/// <summary>
	/// Maps type to a dialog name, inserts those entries right after the current one and steps onto
	/// the first of them. If the lookup gives no entries, this simply advances to whatever
	/// followed.
	/// </summary>
	public void InserNextData( string type )
	{
		string strDialogType = DialogDefine.GetDialogType(type);
		List<Dialog> tempDialog = DialogDefine.GetData(strDialogType);
		
		InsertData(tempDialog);
		
		curIndex++;					
		if (dialog.Count <= curIndex)
		{
			active = false;
			EndDialog();
		}
		else
		{
			ClearData();
		}
	}

	// --
	// 회관 오픈
	// --
	public void storageOpenDialog() 
	{		
		// Advances the dialog held by Managers.uiDialog, which need not be this instance.
		Managers.uiDialog.NextData();
	}
	
	// --
	// 상점 오픈
	// --
	public void storeOpenDialog() 
	{		
		// Same as storageOpenDialog: advances Managers.uiDialog.
		Managers.uiDialog.NextData();
	}

	/// <summary>
	/// Callback for the Event bundle load that ClearData starts for NGUIBG entries; param is the
	/// object name. The new background is attached to the UI camera and scaled by fFit = max(h/w *
	/// 800/450, 1). So 1920x1080 gives 1, while 1024x768 gives 0.75*1.778 = 1.333 and is enlarged.
	/// NextData runs whether or not the load worked.
	/// </summary>
	void funcNGUIBGLoadCompleted(System.Object res, System.Object param)
	{
		ABResource bundle = res as ABResource;

		if (bundle != null)
		{
			GameObject NewBGObject = bundle.GetObject((string)param, typeof(GameObject)) as GameObject;
			if (NewBGObject != null)
			{

				float fFit = Mathf.Max(Screen.height / (float)Screen.width * (800f / 450f) , 1.0f);
				
				// 새로이 배경 오브젝트 생성
				GameObject NewBG = GameObject.Instantiate(NewBGObject) as GameObject;
				NewBG.transform.parent = UIManager.Inst.camTransform;
				NewBG.transform.localScale = new Vector3(fFit,fFit,1);
				
				// 이전 배경 오브젝트가 있으면 삭제
				ngBGClear();
				NguiBG = NewBG;
				// Unless bEventNguiBG is set, backgrounds whose names contain Vacation, rest,
				// sanatorium or runaway keep their own panel depth. The last three also end the
				// event fade. bEventNguiBG covers one background only and is cleared here.
				if (bEventNguiBG || ( NewBG.name.Contains("Vacation") == false && NewBG.name.Contains("rest") == false && NewBG.name.Contains("sanatorium") == false && NewBG.name.Contains("runaway") == false)) 
					UIManager.SetPanelDepth(NewBG, UIManager.NGType.EventBG);
				if ( NewBG.name.Contains("sanatorium") || NewBG.name.Contains("runaway") || NewBG.name.Contains("rest") )
					UIManager.Inst.ngEventFade.EventEnd();
				bEventNguiBG = false;
				// Schedule values from 30000 to 39999, whose integer division by 10000 is 3, also
				// end the scene info fade.
				if ( Managers.FamilyData.dwCurSchedule/10000 == 3 )
					UIManager.Inst.ngEventFade.SceneInfoEnd();
			}
		}
		NextData();
	}
	
	/// <summary>
	/// Destroys the current event background, if any, and forgets it. It runs before a new one is
	/// assigned, so the old one does not stay behind.
	/// </summary>
	public void ngBGClear()
	{
		if (NguiBG != null)
		{
			Destroy(NguiBG);
			NguiBG = null;
		}
	}
	
	/// <summary>
	/// Sets up the entry at curIndex once it becomes current. It resets labels, fills in the
	/// speaker name, loads art, runs Function commands, substitutes placeholders and plays
	/// animation and voice. Many branches end by calling NextData, directly or from a load
	/// callback, and return; the rest leave the entry for Update or a tap. curIndex must be within
	/// the list.
	/// </summary>
	public void ClearData()
	{
		UIManager.Inst.ngDialog.InitLabel();

		if (dialog[curIndex].datatype == DialogDataType.Speech || dialog[curIndex].datatype == DialogDataType.SpeechLarge ||
		    dialog[curIndex].datatype == DialogDataType.SpeechTbl || dialog[curIndex].datatype == DialogDataType.Question ||
		    dialog[curIndex].datatype == DialogDataType.SpeechDelay)
		{
			if (dialog[curIndex].datatype == DialogDataType.Question)
			{
				UIManager.Inst.ngDialog.SetAnswer(dialog[curIndex].answers);
			}
			string strName = string.Empty;
			// For the name label, 0 is the child and 1 and -1 show no name. 2 uses the talker
			// entry at nMyHoroscope when that is non-zero, and every other id comes from the
			// talker table.
			if (dialog[curIndex].talker == 0)
				strName = Managers.FamilyData.child.name;
			else if (dialog[curIndex].talker == 1 || dialog[curIndex].talker == -1)
				strName = "";
			else if (dialog[curIndex].talker == 2)
			{
				if(nMyHoroscope != 0)
				{
					strName = DialogDefine.talker[nMyHoroscope].Name;
				}
			}
			else 
			{
				DialogDefine.Talker value;
				if( DialogDefine.talker.TryGetValue(dialog[curIndex].talker, out value ) )
					strName = value.Name;
				else if( dialog[curIndex].talker == 60000 )
				{
					// Talker 60000 is replaced in the entry itself by the running event's NPC id,
					// so DrawFace and later passes use that id.
					dialog[curIndex].talker = Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwNPCID;
					
					if( DialogDefine.talker.TryGetValue(dialog[curIndex].talker, out value ) )
						strName = value.Name;
				}
			}
			UIManager.Inst.ngDialog.SetLabelName(strName, dialog[curIndex].datatype);
		}

		// Event background: talk is a path whose last '/' segment names the object, so "a/b/c"
		// loads c, while "a/b/" has an empty last segment and is skipped. The Windows editor loads
		// it synchronously from Resources and advances at once. Other platforms load it from the
		// Event bundle and advance in funcNGUIBGLoadCompleted.
		if (dialog[curIndex].datatype == DialogDataType.NGUIBG)
		{
			// talk에 파일이름만 있으면 
			if (dialog[curIndex].talk == string.Empty)
			{
				NextData();
			}
			else
			{
				string[] filepath = dialog[curIndex].talk.Split('/');

				if (filepath[filepath.Length-1] == string.Empty)
				{
					NextData();
				}
				else if( Application.platform == RuntimePlatform.WindowsEditor )
				{
					float fFit = Mathf.Max(Screen.height / (float)Screen.width * (800f / 450f) , 1.0f);
					
					// 새로이 배경 오브젝트 생성
					GameObject NewBGObject = Resources.Load("Data/GUI/Event/"+filepath[filepath.Length-1], typeof(GameObject)) as GameObject;
					GameObject NewBG = GameObject.Instantiate(NewBGObject) as GameObject;
					NewBG.transform.parent = UIManager.Inst.camTransform;
					NewBG.transform.localScale = new Vector3(fFit,fFit,1);
					
					// 이전 배경 오브젝트가 있으면 삭제
					ngBGClear();
					NguiBG = NewBG;
					if (bEventNguiBG || ( NewBG.name.Contains("Vacation") == false && NewBG.name.Contains("rest") == false && NewBG.name.Contains("sanatorium") == false && NewBG.name.Contains("runaway") == false)) 
						UIManager.SetPanelDepth(NewBG, UIManager.NGType.EventBG);
					if ( NewBG.name.Contains("sanatorium") || NewBG.name.Contains("runaway") || NewBG.name.Contains("rest") )
						UIManager.Inst.ngEventFade.EventEnd();
					bEventNguiBG = false;
					if ( Managers.FamilyData.dwCurSchedule/10000 == 3 )
						UIManager.Inst.ngEventFade.SceneInfoEnd();
					NextData();
				}
				else
				{
					AssetBundleManager.ObjectLoader.LoadBundleObject("Event", funcNGUIBGLoadCompleted, filepath[filepath.Length-1]);
				}
			}
			return;
		}
		else if (dialog[curIndex].datatype == DialogDataType.ShowBG ||
		         dialog[curIndex].datatype == DialogDataType.EndingBG ||
		         dialog[curIndex].datatype == DialogDataType.FadeIn ||
		         dialog[curIndex].datatype == DialogDataType.FadeOut)
		{
			// Background and fade entries take fDeley from the entry and look up the last path
			// segment in an atlas. If no atlas is found, the name is used as its own texture with
			// the full UV rect 0,0,1,1; otherwise the atlas texture is used with the sprite's
			// rect. NextData runs from the load callback even when no texture arrives.
			fDeley = dialog[curIndex].fDelay;
			
			string[] filepath = dialog[curIndex].talk.Split('/');

			if (filepath[filepath.Length-1] == string.Empty)
			{
				NextData();
			}
			else
			{
				string AtlasName = TableHelper.GetAtlasName( filepath[filepath.Length-1] );

				Rect uv = new Rect( 0.0f , 0.0f , 1.0f, 1.0f );
				if( AtlasName == string.Empty )
					AtlasName = filepath[filepath.Length-1];
				else
					uv = TableHelper.GetAtlasInfo( filepath[filepath.Length-1], false );

				AssetBundleManager.ObjectLoader.LoadObject( AtlasName + "_png", delegate(System.Object _res , System.Object _param) 
				{
					Texture2D tex = _res as Texture2D;
					if (tex != null)
					{
						UIManager.Inst.ngDialog.SetTexBG((Texture)tex, uv);
					}
					NextData();
				} );
			}
			return;
		}
		else if (dialog[curIndex].datatype == DialogDataType.Image)
		{
			// An empty talk hides the image. resultString1 and resultString2 take the path from
			// the event script's results, and paths containing harvest load from the Harvest
			// bundle and show in funcHarvestImageLoadCompleted. Every path ends in NextData.
			if (dialog[curIndex].talk == string.Empty)
			{
				UIManager.Inst.ngDialog.SetTexImage(null);
				NextData();
			}
			else
			{
				if (dialog[curIndex].talk == "resultString1" || dialog[curIndex].talk == "resultString2")
				{
					string resultString = string.Empty;
					if(dialog[curIndex].talk == "resultString1")
					{
						resultString = eventScriptParser.m_resultString1;
					}
					else
					{
						resultString = eventScriptParser.m_resultString2;
					}

					string[] filepath = resultString.Split('/');
					
					if( resultString.Contains("harvest") )
					{
						AssetBundleManager.ObjectLoader.LoadBundleObject("Harvest", funcHarvestImageLoadCompleted, filepath[filepath.Length-1]);
					}
					else if (filepath[filepath.Length-1] == string.Empty)
					{
						NextData();
					}
					else
					{
						AssetBundleManager.ObjectLoader.LoadObject(filepath[filepath.Length-1] + "_png", delegate(System.Object _res , System.Object _param) 
						{
							Texture2D tex = _res as Texture2D;
							if (tex != null)
							{
								UIManager.Inst.ngDialog.SetTexImage(tex);
							}
							NextData();
						} );
					}
				}
				else
				{

					string[] filepath = dialog[curIndex].talk.Split('/');
					
					if (filepath[filepath.Length-1] == string.Empty)
					{
						NextData();
					}
					else
					{
						AssetBundleManager.ObjectLoader.LoadObject(filepath[filepath.Length-1] + "_png", delegate(System.Object _res , System.Object _param) 
						{
							Texture2D tex = _res as Texture2D;
							if (tex != null)
							{
								UIManager.Inst.ngDialog.SetTexImage(tex);
							}
							NextData();
						} );
					}
				}
			}
			return;
		}
		else if (dialog[curIndex].datatype == DialogDataType.Question)
		{
			// Question text given as Function/Conversation/ids picks one id at random from the
			// comma list, so "Function/Conversation/101,102" yields 101 or 102. Text, animation
			// and voice then come from the conversation table, using the 1517 columns once the
			// child is 15 or older. talk is blanked first, so an unknown id leaves an empty
			// question.
			if (dialog[curIndex].talk.StartsWith("Function/"))
			{
				string[] ss = dialog[curIndex].talk.Split('/');
				dialog[curIndex].talk = string.Empty;
				switch (ss[1])
				{
				case "Conversation":
					string[] ids = ss[2].Split(',');
					int id = int.Parse(ids[Random.Range(0, ids.Length)]);
					GameTableStruct.CONVERSATION_TABLE tbl;
					if (Managers.table.m_tbl_Conversation.TryGetValue(id, out tbl))
					{
						if( Managers.FamilyData.child.age >= 15 )
						{ 
							dialog[curIndex].talk = tbl.szText1517;
							dialog[curIndex].szAnimation = tbl.szAnimation1517;
							dialog[curIndex].szVoice = tbl.szSound1517;
						}
						else
						{
							dialog[curIndex].talk = tbl.szText;
							dialog[curIndex].szAnimation = tbl.szAnimation;
							dialog[curIndex].szVoice = tbl.szSound;
						}
					}
					break;
				}
			}
		}
		// Function entries are commands. Each handled prefix either advances at once, waits for
		// another system to call NextData, or hands the dialog over. Anything not returned from
		// here falls through to the checks below.
		if (dialog[curIndex].datatype == DialogDataType.Function)
		{
			if (dialog[curIndex].talk.StartsWith("Condition"))
			{
				// Condition+args sends the part after the first '+' to the event script parser.
				// Its results can feed {resultString1} and {resultString2} in later lines.
				string[] conditionArgs = dialog[curIndex].talk.Split('+');
				eventScriptParser.Parsing(conditionArgs[1]);
				NextData();
				return;
			}
			else if (dialog[curIndex].talk.StartsWith("Event/"))
			{
				// Event/ commands go to eventDialog and advance unless a pause flag is set, in
				// which case something else must call NextData.
				eventDialog.SetDialog(dialog[curIndex].talk);
				if (dialogPause == false && dialogPauseAndShow == false)
				{
					NextData();
				}
				return;
			}
			else if (dialog[curIndex].talk.StartsWith("Battle/"))
			{
				eventDialog.SetBattleDialog(dialog[curIndex].talk);
				NextData();
				return;
			}
			else if (dialog[curIndex].talk == "dietcost")
			{
				Component cCurComponent = Managers.Procedure.CurrentComponent;
				switch (Managers.Procedure.CurrentStateType.Name)
				{
				case "GameRoom": ((GameRoom)cCurComponent).funcDietCost(); break;
				case "GameSchedule": ((GameSchedule)cCurComponent).funcDietCost(); break;
				}
				NextData();
				return;
			}
			else if (dialog[curIndex].talk == "EventFadeStart")
			{
				NextData();
				return;
			}
			else if (dialog[curIndex].talk == "EventFadeEnd")
			{
				NextData();
				return;
			}
			else if (dialog[curIndex].talk == "HideEntity")
			{
				Component component = Managers.Procedure.CurrentComponent;
				if (component != null)
				{
					if (Managers.Procedure.CurrentStateType == typeof(GameSchedule))
					{
						((GameSchedule)component).activeSchedule.ActiveEntity(false);
					}
				}
				NextData();
				return;
			}

			// The remaining commands are split on '/': ss[0] picks the group and the later parts
			// are its arguments, so "BGM/StartBGM/x" starts event sound x.
			string[] ss = dialog[curIndex].talk.Split('/');
			if (ss[0] == "BGM")
			{
				switch (ss[1])
				{
				case "StartBGM":
					Managers.Audio.ChangeEventSnd(ss[2], true);
					NextData();
					return;
				case "EndBGM":
					Managers.Audio.ChangeEventSnd(ss[2], false);
					NextData();
					return;
				}
			}
			else if (ss[0] == "Conversation")
			{
				if( UIManager.Inst.ngStatus )
				{
					if(UIManager.Inst.ngStatus.conversationBubble)
					{
						UIManager.Inst.ngStatus.conversationBubble.FunctionString(ss[1]);
					}
				}
				NextData();
				return;
			}
			else if (ss[0] == "Tutorial")
			{
				// Tutorial commands hand the whole string to the tutorial UI and do not advance
				// here.
				if( UIManager.Inst.ngTutorial )
				{
					UIManager.Inst.ngTutorial.SetDialog(dialog[curIndex].talk);
				}
				return;
			}
			else if (ss[0] == "AttentionUI")
			{
				if (dialogPause == false && dialogPauseAndShow == false)
				{
					NextData();
				}
				return;
			}
			else if (ss[0] == "AddDays")
			{
				// AddDays/n adds n schedule days when the current state is GameSchedule. Only a
				// non-numeric n calls NextData here.
				Component component = Managers.Procedure.CurrentComponent;
				if (component != null)
				{
					if (Managers.Procedure.CurrentStateType == typeof(GameSchedule))
					{
						int iNum = 0;
						if (int.TryParse(ss[1], out iNum))
						{
							((GameSchedule)component).AddScheduleDays(iNum);
						}
						else
						{
							NextData();
						}
					}
				}
				return;
			}
			else if (ss[0] == "Town")
			{
				// Town commands pass every part to the town menu and do not advance here.
				if( UIManager.Inst.ngTownMenu )
					UIManager.Inst.ngTownMenu.SetTownDialog(ss);
				return;
			}
			
			// When the current state has a GameSchedule component, schedule/... goes to the
			// schedule dialog, which does not advance here. Other talk is lowercased and matched
			// by Contains in a fixed order, then NextData runs. Order matters: "EduSuccess" hits
			// edusuccess before the broader success branch, which would also move the date and add
			// daily accrual.
			GameSchedule cGameSchedule = (GameSchedule)Managers.Procedure.CurrentState.GetComponent(typeof(GameSchedule));
			if (cGameSchedule != null)
			{
				string[] temp = dialog[curIndex].talk.Split('/');
				if (temp[0].ToLower() == "schedule")
				{
					Managers.scheduleDialog.SetScheduleDialog(ss);
				}
				else
				{
					if (dialog[curIndex].talk.ToLower().Contains("schedulestart"))
					{
						cGameSchedule.funcStart();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("scheduleend"))
					{
						cGameSchedule.funcEnd();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("nextday"))
					{
						cGameSchedule.funcNextDay();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("edusuccess"))
					{
						cGameSchedule.funcSuccess();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("edufail"))
					{
						cGameSchedule.funcFail();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("success"))
					{
						cGameSchedule.funcNextDate(0);
						cGameSchedule.funcSuccess();
						cGameSchedule.funcDailyAccrue(0);
					}
					else if (dialog[curIndex].talk.ToLower().Contains("failure"))
					{
						cGameSchedule.funcNextDate(0);
						cGameSchedule.funcFail();
						cGameSchedule.funcDailyAccrue(0);
					}
					else if (dialog[curIndex].talk.ToLower().Contains("nextedu"))
					{
						cGameSchedule.funcNextDate(0);
						cGameSchedule.funcDailyAccrue(0);
						cGameSchedule.funcEdu();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("sunday"))
					{
						cGameSchedule.funcNextDate(0);
						cGameSchedule.funcSunday();
					}
					NextData();
				}
				return;
			}
			else if (ss[0].ToLower() == "schedule")
			{
				// Outside a GameSchedule, a schedule command with no acting power left requests
				// No_ActingPower. Because this dialog is active, SetDialog only queues it for the
				// next Update.
				if (NGStatus.ActingPower == 0)
				{
					SetDialog("No_ActingPower");
				}
			}
			else if (ss[0] == "Festival")
			{
				// Festival/event/x asks the festival UI of the room or festival state to run x. If
				// that returns true the dialog waits; otherwise it advances.
				Component cCurComponent = Managers.Procedure.CurrentComponent;
				if (cCurComponent != null)
				{
					bool bFestivalEvent = false;
					if (ss[1] == "event")
					{
						switch (Managers.Procedure.CurrentStateType.Name)
						{
						case "GameRoom": bFestivalEvent = ((GameRoom)cCurComponent).uiFestival.funcFestivalEvent(ss[2]); break;
						case "GameFestival": bFestivalEvent = ((GameFestival)cCurComponent).uiFestival.funcFestivalEvent(ss[2]); break;
						}

						if (bFestivalEvent)
						{
							return;
						}
					}
				}
				NextData();
				return;
			}
			else if (ss[0] == "Ending")
			{
				// Ending, Communion, Cuve, Personal, Love and Salary hand their parts to GameRoom
				// and do not advance; control goes on to the checks below.
				UIManager.Inst.bEndingSequences = true;
				Component cCurComponent = Managers.Procedure.CurrentComponent;
				if( (GameRoom)cCurComponent )
				{
					((GameRoom)cCurComponent).SetEndingDialog(ss);
				}
			}
			else if (ss[0] == "Communion")
			{
				Component cCurComponent = Managers.Procedure.CurrentComponent;
				if( (GameRoom)cCurComponent )
				{
					((GameRoom)cCurComponent).sendCommunicationGirl(ss[1]);
				}
			}
			else if (ss[0] == "Cuve")
			{
				Component cCurComponent = Managers.Procedure.CurrentComponent;
				if( (GameRoom)cCurComponent )
				{
					((GameRoom)cCurComponent).sendCommunicationCuve(ss);
				}
			}
			else if (ss[0] == "Personal")
			{
				Component cCurComponent = Managers.Procedure.CurrentComponent;
				switch (Managers.Procedure.CurrentStateType.Name)
				{
				case "GameRoom": ((GameRoom)cCurComponent).sendManConnection(ss); break;
				case "GameSchedule":
					break;
				}
			}
			else if (ss[0] == "Love")
			{
				Component cCurComponent = Managers.Procedure.CurrentComponent;
				switch (Managers.Procedure.CurrentStateType.Name)
				{
				case "GameRoom": ((GameRoom)cCurComponent).sendLove(ss); break;
				case "GameSchedule":
					break;
				}
			}
			else if (ss[0] == "Salary")
			{
				Component cCurComponent = Managers.Procedure.CurrentComponent;
				switch (Managers.Procedure.CurrentStateType.Name)
				{
				case "GameRoom": ((GameRoom)cCurComponent).sendSalary(ss); break;
				case "GameSchedule":
					break;
				}
			}
			else if (ss[0] == "MonthlyEnd")
			{
				// MonthlyEnd acts only on day 1 of the child's calendar: Reward requests the
				// reward box and Result shows the monthly result, though Result is skipped when
				// MonthData has no key. On any other day it advances and clears the monthly reward
				// box flag.
				if( Managers.FamilyData.child.curDate.Day == 1 )
				{
					if (!MonthData.HasKey())
					{
						if(ss[1] == "Result")
						{
							NextData();
							return;
						}
						
					}
					switch (ss[1])
					{
					case "Reward":
						if (UIManager.Inst.ngRewardBox != null)
						{
							UIManager.Inst.ngRewardBox.RewardRequest(true);
						}
						break;
					case "Result":
						if(UIManager.Inst.ngMonthlyResult != null)
						{
							UIManager.Inst.ngMonthlyResult.Show(true);
						}
						break;
					}
				}
				else
				{
					NextData();
					Managers.FamilyData.MonthlyRewardBox = false;
					return;
				}
			}
		}
		// Earlier branches may have advanced past the end. Ending sets active to false, which
		// empties the list, so this guard stops indexing into it.
		if (dialog.Count < curIndex + 1)
			return;

		if (dialog[curIndex].datatype == DialogDataType.RewardBox )
		{
			// The reward box waits for the reward UI to call funcResultOk, which advances.
			EventScript.ShowEventReward( funcResultOk );
			return;
		}
		else if (dialog[curIndex].datatype == DialogDataType.Scene)
		{
			// Scene entries switch scenes and then advance; room and town both load MyRoom with
			// the GameRoom state. trainingend stops the player's movement, sends the training-end
			// packet and clears event UI. It then either goes on to the next schedule or forces a
			// return home.
			switch (dialog[curIndex].talk)
			{
			case "room":
				AssetBundleManager.Instance.LoadScene("MyRoom");
				Managers.Procedure.SetState(typeof(GameRoom));
				break;
			case "town":
				AssetBundleManager.Instance.LoadScene("MyRoom");
				Managers.Procedure.SetState(typeof(GameRoom));
				break;
			case "trainingend":
				//GameFieldBattle 로딩 씬 없이 이동하기 위해서 밑의 3줄을 추가함.
				GameField.bGameBattleSceneChange = false;
				GameFieldBattle.bGameBattleCameraMove = true;
				EntityMyself cur_Myself = EntityMgr.Instance.GetEntityMySelf();
				if (cur_Myself != null)
				{
					if (EntityMyself.bAutoSchedule)
						cur_Myself.AutoScheduleEnd();
					cur_Myself.StopMove();
				}

				Managers.eventMgr.ClearAll();
				sendPck_BattleTrainingEnd ttData = new sendPck_BattleTrainingEnd();
				ttData.byType = 0;
				Managers.Packet.sendScheduleBattleTrainingEnd(ttData);
				StartCoroutine(EventMgr.AllClearUI());
				
				Managers.FamilyData.ScheduleEndCheck();
				
				if (Managers.FamilyData.IsNextSchedule())
				{
					Managers.FamilyData.ReturnHome();
					Managers.FamilyData.DoNextSchedule();
				}
				else
				{
					Managers.FamilyData.ForceReturnHome();
				}
				break;
			}
			NextData();
			return;
		}
		else if (dialog[curIndex].datatype == DialogDataType.Message ||
		         dialog[curIndex].datatype == DialogDataType.MessageDecoB ||
				 dialog[curIndex].datatype == DialogDataType.SpeechDelay)
		{
			// Messages and delayed speech take their display time from the entry, and Update
			// counts it down.
			fDeley = dialog[curIndex].fDelay;
		}
		else if (dialog[curIndex].datatype == DialogDataType.Link)
		{
			NextData();
			return;
		}
		else if (dialog[curIndex].datatype == DialogDataType.SpeechTbl)
		{
			// A SpeechTbl entry whose talk is a known speech table id becomes an ordinary Speech
			// entry with the table's text, face animation and voice. Otherwise it stays SpeechTbl,
			// and nothing below displays it.
			int tableID;
			if (int.TryParse(dialog[curIndex].talk, out tableID))
			{
				if (Managers.table.m_tbl_Speech.ContainsKey(tableID))
				{
					dialog[curIndex].datatype = DialogDataType.Speech;
					dialog[curIndex].talk = Managers.table.m_tbl_Speech[tableID].szText;
					dialog[curIndex].szAnimation = Managers.table.m_tbl_Speech[tableID].szFaceAni;
					dialog[curIndex].szVoice = Managers.table.m_tbl_Speech[tableID].szVoice;
				}
			}
		}

		if (dialog[curIndex].datatype == DialogDataType.Speech ||
		    dialog[curIndex].datatype == DialogDataType.SpeechLarge ||
		    dialog[curIndex].datatype == DialogDataType.Question ||
		    dialog[curIndex].datatype == DialogDataType.SpeechDelay ||
		    dialog[curIndex].datatype == DialogDataType.Message ||
		    dialog[curIndex].datatype == DialogDataType.MessageDecoB ||
		    dialog[curIndex].datatype == DialogDataType.SpeechLetter)
		{
			// Placeholders are written back into the entry: event script results first, then {0}
			// child name, {1} parent name, and {f0} and {f1} from resultName and resultItem. After
			// that come {2} to {9} through SetSubString, and then UICore.Postposition.
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{resultString1}", eventScriptParser.m_resultString1);
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{resultString2}", eventScriptParser.m_resultString2);
			
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{0}", Managers.FamilyData.child.name);
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{1}", Managers.FamilyData.parent.name);
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{f0}", resultName);
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{f1}", resultItem);
			
			SetSubString(dialog);
			dialog[curIndex].talk = UICore.Postposition(dialog[curIndex].talk);
			if (dialog[curIndex].datatype == DialogDataType.SpeechLetter)
			{
				// Typed letters break into paragraphs after each sentence, so "A. B" becomes "A."
				// followed by a blank line and "B".
				dialog[curIndex].talk = dialog[curIndex].talk.Replace(". ", ".\n\n");
			}
			switch(dialog[curIndex].datatype)
			{
			// Message goes to the chat system line instead of the dialog box. SpeechLetter is not
			// set here because Update types it out.
			case DialogDataType.Message: UIManager.Inst.ngChatting.SysMessage(dialog[curIndex].talk); break;
			case DialogDataType.Question: 
			case DialogDataType.Speech: 
			case DialogDataType.SpeechDelay: UIManager.Inst.ngDialog.SetLabelTalk(dialog[curIndex].talk); break;
			case DialogDataType.SpeechLarge: UIManager.Inst.ngDialog.SetLabelTalkLarge(dialog[curIndex].talk); break;
			case DialogDataType.MessageDecoB: UIManager.Inst.ngDialog.SetLabelDecoB(dialog[curIndex].talk); break;
			}
			if( dialog[curIndex].talker == 60000 )
				dialog[curIndex].talker = Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwNPCID;
				
			if (dialog[curIndex].szAnimation != string.Empty && dialog[curIndex].szAnimation != null) faceTexture.PlayAnimation(dialog[curIndex].talker, dialog[curIndex].szAnimation);
			if (dialog[curIndex].szVoice != string.Empty)
			{
				bool bSkipVoice = false;
				// Voices of dialogs whose type contains edu_dance are dropped unless tutorial 10
				// is running. With szVoice now empty, Update treats the line as voiceless and
				// advances after EmptyVoiceSkip seconds.
				if ( dialog[curIndex].szDialogType != null && dialog[curIndex].szDialogType.ToLower().Contains("edu_dance") == true )
				{
					if (Managers.FamilyData.IsTutorial(10) == false)
					{
						dialog[curIndex].szVoice = string.Empty;
						bSkipVoice = true;
					}
				}
				if (bSkipVoice == false)
				{
					Managers.Audio.StopVoice();
					if (dialog[curIndex].szVoice.Contains("SoundTest"))
					{
						Managers.Audio.PlayVoice(dialog[curIndex].szVoice);
					}
					else
					{
						// szVoice may list alternatives split by '|'. The event script's
						// RAND_VALUE is clamped into range, so "a|b|c" plays c with RAND_VALUE 5
						// and a with -1.
						string[] voices = dialog[curIndex].szVoice.Split('|');
						int nIdx = Mathf.Clamp(eventScriptParser.RAND_VALUE, 0, voices.Length - 1);
						Managers.Audio.PlayVoice(dialog[curIndex].talker, voices[nIdx]);
					}
				}
			}
		}

		// Fresh state for the new entry: empty typed text, no answer, and the voiceless timer at
		// zero. Branches that returned early skip this.
		text = string.Empty;
		answer = -1;
		fAutoSkipDelay = 0;
	}
	
	/// <summary>
	/// Finishes a conversation: clears face morphs, runs the end callback once and drops it, clears
	/// the background texture and notifies EventScript. Because the callback is nulled after it
	/// runs, one registered from inside OnDialogEnd is lost. active is not touched here; callers
	/// set it to false first.
	/// </summary>
	public void EndDialog()
	{
		faceTexture.ClearEntityMorph();

		if (OnDialogEnd != null)
		{
			OnDialogEnd();
			OnDialogEnd = null;
		}
		UIManager.Inst.ngDialog.SetTexBG(null);

		EventScript.DialogEnd();
	}
	
	/// <summary>
	/// Replaces any callback set earlier; only one is kept.
	/// </summary>
	public void SetDialogEndFunc(OnEndCallback func)
	{
		OnDialogEnd = func;
	}
	
	/// <summary>
	/// Returns the current entry; curIndex must be within the list.
	/// </summary>
	public Dialog GetDialog()
	{
		return dialog[curIndex];
	}
	
	/// <summary>
	/// Handles an answer like NextData's Question branch, but for a dialog name the caller already
	/// resolved. Short-circuit evaluation reads answers[answer] only when the name is exactly "None
	/// ". In that case the current entry must be a Question with a chosen answer.
	/// </summary>
	public void InsertData(string strDialogType)
	{
		//	베팅실패 누르면 중단
		if( strDialogType != "None " || dialog[curIndex].answers[answer].type == "None")
		{
			dialog.InsertRange(curIndex + 1, DialogDefine.GetData(strDialogType));
			NextData();
		}
		else
		{
			dialog[curIndex].datatype = DialogDataType.Function;
			dialog[curIndex].talk = dialog[curIndex].answers[answer].type;
			ClearData();
		}
	}
	
	/// <summary>
	/// Adds the entry right after the current one so it plays next; the index does not move.
	/// </summary>
	public void InsertData(Dialog data)
	{
		dialog.Insert(curIndex + 1, data);
	}
	
	public void InsertData(List<Dialog> data)
	{
		dialog.InsertRange(curIndex + 1, data);
	}

	/// <summary>
	/// Appends at the very end, after any entries already waiting.
	/// </summary>
	public void AddDialog(List<Dialog> data)
	{
		dialog.AddRange(data);
	}

	public void AddDialog( string type )
	{
		List<Dialog> Next = DialogDefine.GetData(type);

		AddDialog( Next );
	}

	/// <summary>
	/// Fills placeholders {2} through {9} in every entry of the list, not only the current one,
	/// choosing the value by what the text or dialog type contains. Cases ending in break leave the
	/// inner loop, so only the first matching entry gets that placeholder on this pass. Later
	/// entries are filled on later ClearData passes. Unmatched placeholders stay in place, while
	/// the horoscope cases write an empty string when their table lookup fails.
	/// </summary>
	void SetSubString(List<Dialog> listDialog)
	{
		string targetStr = string.Empty;
		string valueStr = string.Empty;
		for (int j = 2; j < 10; ++j)
		{
			targetStr = "{" + j.ToString() + "}";
			for (int i = 0; i < listDialog.Count; ++i)
			{
				valueStr = string.Empty;

				if (listDialog[i] != null)
				{
					if (listDialog[i].talk != null)
					{
						if (listDialog[i].talk.Contains(targetStr))
						{
							//달력 생일
							if (listDialog[i].talk.Contains(StringDefine.Get(19)))
							{
								if (j == 2)
								{
									valueStr = Managers.FamilyData.child.birthday.Month.ToString();
									listDialog[i].talk = listDialog[i].talk.Replace(targetStr, valueStr);
								}
								else if (j == 3)
								{
									valueStr = Managers.FamilyData.child.birthday.Day.ToString();
									listDialog[i].talk = listDialog[i].talk.Replace(targetStr, valueStr);
									break;
								}
							}
							else
							{
								//결혼식 남편감 비쥬얼
								if (listDialog[i].szDialogType.Contains("Wedding005_start") || listDialog[i].szDialogType.Contains("Wedding006_start"))
								{
									valueStr = GetHusbandString();
									listDialog[i].talk = listDialog[i].talk.Replace(targetStr, valueStr);
									break;
								}
								//신랑신부 용돈
								else if (listDialog[i].talk.Contains(StringDefine.Get(8005)))
								{
									valueStr = CommunicationHelper.GetPocketMoney().ToString();
									listDialog[i].talk = listDialog[i].talk.Replace(targetStr, valueStr);
									break;
								}
								//교회관련
								else if (listDialog[i].szDialogType.Contains("Event_Town_Church_success"))
								{
									valueStr = NGTownMenu.CHURCH_STAT.ToString();
									listDialog[i].talk = listDialog[i].talk.Replace(targetStr, valueStr);
									break;
								}
								else if (listDialog[i].szDialogType.Contains("Event_Town_Church_hi"))
								{
									int TableData = TableHelper.GetUseRuby(1001);
									valueStr = TableData.ToString();
									listDialog[i].talk = listDialog[i].talk.Replace(targetStr, valueStr);
									break;
								}
								//병원관련
								else if (listDialog[i].talk.Contains(StringDefine.Get(235)))
								{
									// The disease value is saved under Hospital for the success
									// line, and the price is disease times the ruby cost for 1002,
									// so disease 3 at cost 10 gives 30.
									PlayerPrefs.SetString("Hospital", Managers.FamilyData.child.Disease.ToString());
									PlayerPrefs.Save ();
									int TableData = TableHelper.GetUseRuby(1002);
									valueStr = (Managers.FamilyData.child.Disease * TableData).ToString();
									listDialog[i].talk = listDialog[i].talk.Replace(targetStr, valueStr);
									break;
								}
								else if (listDialog[i].szDialogType.Contains("Event_Town_Hospital_success"))
								{
									// The success line reads the saved disease value back and
									// clears it, so it is shown once.
									valueStr = PlayerPrefs.GetString("Hospital");
									PlayerPrefs.SetString("Hospital", string.Empty);
									listDialog[i].talk = listDialog[i].talk.Replace(targetStr, valueStr);
									break;
								}
								
								# region 별자리 엔딩 처리
								if (listDialog[i].szDialogType.Contains("Horoscope"))
								{
									// 별자리 엔딩 인사말
									if (j == 4)
									{
										GameTableStruct.HELPGUIDE_TABLE helpGuideTable;
										if (Managers.table.m_tbl_HelpGuide.TryGetValue(Managers.FamilyData.child.targetEndingid, out helpGuideTable))
										{
											valueStr = helpGuideTable.szName;
										}
										
										listDialog[i].talk = listDialog[i].talk.Replace(targetStr, valueStr);
									}
									else if (j == 5)
									{
										GameTableStruct.PMO_ENDING_TABLE pmoEndingTable = null;
										if (Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.child.endingid, out pmoEndingTable))
										{
											valueStr = pmoEndingTable.szName;
										}
										
										listDialog[i].talk = listDialog[i].talk.Replace(targetStr, valueStr);
										break;
									}
								}
								#endregion
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Builds a description from the child's star sign text, the label for the strongest of
	/// abilities 17, 18 and 26, and the blood type text, each followed by a space, so the result
	/// ends in a space. Ties go to the earlier ability in that order: 40, 55, 55 picks the label
	/// for 18. A sign or blood type missing from its table is left out.
	/// </summary>
	string GetHusbandString()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		string space = " ";
		GameTableStruct.CREATE_STARSIGN_TABLE horoscopeTable = null;
		GameTableStruct.BLOODTYPE_TABLE bloodTable = null;
		
		//별자리
		int horoscopeIndex = (int)Managers.FamilyData.child.horoscope;
		if (Managers.table.m_tbl_BirthStar.TryGetValue(horoscopeIndex, out horoscopeTable))
		{
			sb.Append(horoscopeTable.szMent);
			sb.Append(space);
		}
		
		//애정운 체력운 기술운
		int loveFortune = (short)Managers.FamilyData.child.ability.GetAbility(17);
		int healthFortune = (short)Managers.FamilyData.child.ability.GetAbility(18);
		int skillFortune = (short)Managers.FamilyData.child.ability.GetAbility(26);
		
		int fortuneValue = Mathf.Max(loveFortune, healthFortune, skillFortune);
		
		if (fortuneValue == loveFortune) sb.Append(StringDefine.Get(7001)); //애정
		else if (fortuneValue == healthFortune) sb.Append(StringDefine.Get(7002)); //체력
		else if (fortuneValue == skillFortune) sb.Append(StringDefine.Get(7003)); //기술
		
		sb.Append(space);
		
		//혈액
		int bloodIndex = (int)Managers.FamilyData.child.blood;
		if (Managers.table.m_tbl_BloodType.TryGetValue(bloodIndex, out bloodTable))
		{
			sb.Append(bloodTable.szMent);
			sb.Append(space);
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Replaces speechList with the festival speech rows whose byType matches, in the table's
	/// enumeration order. GetSpeech and the related methods index into this list.
	/// </summary>
	public void LoadSpeech(int type)
	{
		speechList.Clear();
		foreach (GameTableStruct.FESTIVALSPEECH_TABLE data in Managers.table.m_tbl_FestivalSpeech.Values)
		{
			if (data.byType == type)
			{
				speechList.Add(new FestivalSpeech(data.wNpcID, data.szSpeechType, data.szText,data.szFaceAni, data.szVoice));
			}
		}
	}
	
	/// <summary>
	/// Collects the texts for the NPC and speech type, picks one at random, stores its position in
	/// nRandomFestivalSpeech and fills {f0} and {f1}. Call it before GetSpeechAnimation and
	/// GetSpeechVoice with the same id and type so all three match. With no matching row it returns
	/// an empty string and keeps the stored index.
	/// </summary>
	public string GetSpeech(int id, string szType)
	{
		List<string> strList = new List<string>();
		foreach (FestivalSpeech node in speechList)
		{
			if (node.wNpcID == id)
			{
				if (node.szSpeechType == szType)
				{
					strList.Add(node.szText);
				}
			}
		}
		if (strList.Count == 0)
		{
			Managers.DebugLog("GetSpeech npcID: " + id);
			return string.Empty;
		}

		// 이벤트 컷신 빠져나갈 때 사용.
		nRandomFestivalSpeech = Random.Range(0, strList.Count);


		Managers.DebugLog("strList.Count: " + strList.Count + "idx: " + nRandomFestivalSpeech);
		strList[nRandomFestivalSpeech] = strList[nRandomFestivalSpeech].Replace("{f0}", resultName);
		strList[nRandomFestivalSpeech] = strList[nRandomFestivalSpeech].Replace("{f1}", resultItem);
		return strList[nRandomFestivalSpeech];
	}

	/// <summary>
	/// Returns the animation at the index last chosen by GetSpeech among rows for this NPC and
	/// type, or an empty string when none match.
	/// </summary>
	string GetSpeechAnimation(int id, string szType)
	{
		List<string> aniList = new List<string>();
		foreach (FestivalSpeech node in speechList)
		{
			if (node.wNpcID == id)
			{
				if (node.szSpeechType == szType)
				{
					aniList.Add(node.szAnimation);
				}
			}
		}
		if (aniList.Count == 0 || aniList.Count < nRandomFestivalSpeech)
		{
			Managers.DebugLog("GetSpeechAnimation npcID: " + id);
			return string.Empty;
		}
		return aniList[nRandomFestivalSpeech];
	}

	/// <summary>
	/// Voice counterpart of GetSpeechAnimation, with the same index and order rules.
	/// </summary>
	string GetSpeechVoice(int id, string szType)
	{
		List<string> voiceList = new List<string>();
		foreach (FestivalSpeech node in speechList)
		{
			if (node.wNpcID == id)
			{
				if (node.szSpeechType == szType)
				{
					voiceList.Add(node.szVoice);
				}
			}
		}
		if (voiceList.Count == 0 || voiceList.Count < nRandomFestivalSpeech)
		{
			Managers.DebugLog("GetSpeechAnimation npcID: " + id);
			return string.Empty;
		}
		return voiceList[nRandomFestivalSpeech];
	}

	//인덱숫자를 이용할때는 랜덤한 값이 아닌 이전 시간대에 있었던 펑션값을 활용해서 가져옵니다. | ex) ENDINGFACE_START1 , ENDINGFACE_START2
	public string GetSpeechIdx(int id, string szType, int index)
	{
		// Deterministic version of GetSpeech. A non-negative index past the end wraps by repeated
		// subtraction, so with 3 matches, index 7 becomes 7-3-3 = 1. The random index used by
		// GetSpeechAnimation and GetSpeechVoice is not changed.
		List<string> strList = new List<string>();
		foreach (FestivalSpeech node in speechList)
		{
			if (node.wNpcID == id)
			{
				if (node.szSpeechType == szType)
				{
					strList.Add(node.szText);
				}
			}
		}
		if (strList.Count == 0)
		{
			Managers.DebugLog("GetSpeech npcID: " + id);
			return string.Empty;
		}

		while(strList.Count <= index)
		{
			index -= strList.Count;
		}

		Managers.DebugLog("strList.Count: " + strList.Count + "idx: " + index);
		strList[index] = strList[index].Replace("{f0}", resultName);
		strList[index] = strList[index].Replace("{f1}", resultItem);
		return strList[index];
	}
	
	public void InsertSpeech(int id, string szType)
	{
		// Defaults to inserting without moving the index.
		InsertSpeech(id, szType, false);
	}

	public void InsertSpeech(int id, string szType, bool bIncrementIndex)
	{
		// Builds a Speech entry from a random festival line and its matching animation and voice,
		// in that call order. It inserts the entry after the current one and starts loading the
		// face. With bIncrementIndex the entry becomes current at once; otherwise it plays when
		// the current entry advances.
		string speech = GetSpeech(id, szType);
		string ani = GetSpeechAnimation(id, szType);
		string voice =  GetSpeechVoice(id, szType);
		Managers.DebugLog("InsertSpeech: " + speech + "  DialogDataType : " + dialog[curIndex].datatype + "  curIndex: " + curIndex + "  szType: " + szType);
		Dialog data = new Dialog(id, DialogDataType.Speech, speech, 0 , ani, voice);
		InsertData(data);
		setFace(id);
		text = string.Empty;
		if (bIncrementIndex)
		{
			curIndex++;
			ClearData();
		}
	}

	public void InsertSpeechStr(int id, string data)
	{
		InsertSpeechStr(id, data, false);
	}
	
	public void InsertSpeechStr(int id, string data, bool bIncrementIndex)
	{
		// Same as InsertSpeech, but the text is given directly instead of picked from the festival
		// list.
		Dialog d = new Dialog(id, DialogDataType.Speech, data, 0);
		InsertData(d);
		setFace(id);
		text = string.Empty;
		if (bIncrementIndex)
		{
			curIndex++;
			ClearData();
		}
	}
	
	public void InsertLink(int id, string szType)
	{
		InsertLink(id, szType, true);
	}
	
	public void InsertLink(int id, string szType, bool bInsert)
	{
		// A Link entry carries a dialog name in talk, and NextData splices that dialog in when the
		// entry is reached. bInsert places it right after the current entry; otherwise it goes at
		// the end.
		Dialog data = new Dialog(id, DialogDataType.Link, szType, 0);
		if (bInsert) InsertData(data);
		else dialog.Add(data);
	}
	
	// 선택지에 이전정보 적용.
	public void InsertQuestion(int id, string szType, string szlistAnswer, string szfuncAnswer)
	{
		// Builds a Question from a random festival line. Answer labels and answer types are paired
		// by position from two '|' lists, such as "Yes|No" with "A|B", so the second list needs at
		// least as many parts. The question is inserted and made current immediately.
		Dialog data = new Dialog(id, DialogDataType.Question, GetSpeech(id, szType), 0,
		                         GetSpeechAnimation(id, szType), GetSpeechVoice(id, szType));
		string[] splitlistAnswer = szlistAnswer.Split('|');
		string[] splitfuncAnswer = szfuncAnswer.Split('|');
		for (int i = 0; i < splitlistAnswer.Length; ++i)
		{
			data.answers.Add(new Dialog.Answer(splitlistAnswer[i], splitfuncAnswer[i]));
		}
		InsertData(data);
		setFace(id);
		curIndex++;
		ClearData();
	}
	
	public void setFace(int id)
	{
		// Starts loading a talker's face unless it is already cached or the id is not in the
		// talker table.
		if (!dicFace.ContainsKey(id))
		{
			if (DialogDefine.talker.ContainsKey(id))
			{
				string strFace = DialogDefine.talker[id].Face + "_png";
				addFace(id, strFace);
			}
		}
	}
	/// <summary>
	/// Ids 10069 to 10080 load the _00_01 variant of the face file and skip the cache check; other
	/// ids load only if not cached and known to the talker table. A file already being loaded is
	/// not requested again, and the result arrives in funcCompletedFaceLoad.
	/// </summary>
	void addFace(int id, string strFile)
	{
		//페이스 텍스쳐 로드
		if (10068 < id && id < 10081)
		{
			strFile = strFile.Replace("_00_00", "_00_01");
			if (!AssetBundleManager.ObjectLoader.IsLoadingObject(strFile))
			{
				AssetBundleManager.ObjectLoader.LoadObject(strFile, funcCompletedFaceLoad, id);
			}
			return;
		}

		if (!dicFace.ContainsKey(id))
		{
			if (DialogDefine.talker.ContainsKey(id))
			{
				if (!AssetBundleManager.ObjectLoader.IsLoadingObject(strFile))
				{
					AssetBundleManager.ObjectLoader.LoadObject(strFile, funcCompletedFaceLoad, id);
				}
			}
		}
	}

	/// <summary>
	/// Caches a loaded face under the talker id passed as param. A failed load adds nothing, so
	/// DrawFace asks for it again on a later frame.
	/// </summary>
	void funcCompletedFaceLoad(System.Object res, System.Object param)
	{
		int id = (int)param;
		Texture2D face = res as Texture2D;
		if (face != null)
		{
			if (!dicFace.ContainsKey(id))
			{
				dicFace.Add(id, face);
			}
		}
	}

	/// <summary>
	/// Callback for the event reward UI; continues the dialog.
	/// </summary>
	public void funcResultOk()
	{
		NextData();
	}
	
	/// <summary>
	/// Tbl 보이스 로딩 실패시 무음처리
	/// </summary>
	public void ErrorVoice()
	{
		// Emptying the voice makes Update treat the line as voiceless and advance after
		// EmptyVoiceSkip seconds.
		dialog[curIndex].szVoice = string.Empty;
	}
	
	/// <summary>
	/// Advances, and returns true after ending the dialog when the index is now at or past the end
	/// of the list.
	/// </summary>
	public bool NextAndEnd()
	{
		NextData();
		if (dialog.Count <= curIndex)
		{
			active = false;
			EndDialog();
			return true;
		}
		return false;
	}

	/// <summary>
	/// 화면 터치시 호출 되는 함수
	/// </summary>
	public void OnClickScreen()
	{
		// Speech, question and decorated message entries advance on a tap unless forceWait is set,
		// though a Question still waits in NextData until an answer is chosen. For SpeechLetter,
		// the first tap reveals the whole text and a later tap advances. Timed types ignore taps.
		if (dialog.Count <= curIndex) 
			return;
		switch (dialog[curIndex].datatype)
		{
		case DialogDataType.MessageDecoB:
		case DialogDataType.Question:
		case DialogDataType.Speech:
		case DialogDataType.SpeechLarge:
			if (!forceWait)
			{
				if (NextAndEnd()) return;
			}
			break;
		case DialogDataType.SpeechLetter:
			if (text.Length != dialog[curIndex].talk.Length)
			{
				if (text.Length != dialog[curIndex].talk.Length)
				{
					text = dialog[curIndex].talk;
				}
			}
			else if (!forceWait)
			{
				if (NextAndEnd()) return;
			}
			break;
		}
	}

	/// <summary>
	/// Acts as a screen tap, guarded against an ended dialog.
	/// </summary>
	public void CompleteTalk()
	{
		if (dialog.Count <= curIndex) 
			return;		
		OnClickScreen();	
	}

	/// <summary>
	/// Harvest bundle callback, where param is the image name. It shows the image when the bundle
	/// loaded and always advances.
	/// </summary>
	void funcHarvestImageLoadCompleted(System.Object res, System.Object param)
	{
		ABResource bundle = res as ABResource;
		string name = param as string;
        
		if (bundle != null)
		{
			UIManager.Inst.ngDialog.SetTexImage(bundle.GetObject(name) as Texture2D);
		}

		NextData();
	}
}
