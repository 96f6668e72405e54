/*
 * Renders one dialog step: background, illustration and face textures, name, talk, letter and
 * decoration labels, and a list of answer buttons. Managers.uiDialog pushes content in through the
 * setters, and taps on the screen or on an answer are handed back to Managers.uiDialog and
 * Managers.eventMgr. OnDisable clears every texture and label so the next showing starts blank.
 * While auto-schedule is on, outside tutorial 10 and in the GameField state, Update chooses an
 * answer on its own for events 10000 and 20000, based on the minimap's auto settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGDialog : MonoBehaviour
{
	public BoxCollider colliderScreen;
	public UIEventListener listenerScreen;
	public UITexture texBG;
	public UITexture texImage;
	public UITexture texFace;
	public UILabel labelName;
	public UILabel labelTalk;
	public UILabel labelTalkLarge;
	public UILabel labelLetter;
	public UILabel labelDecoB;
	public GameObject goAnswer;
	public UIGrid gridAnswer;
	public AnswerItem baseAnswerItem;

	private System.Collections.Generic.List<AnswerItem> listAnswer = new System.Collections.Generic.List<AnswerItem>();
	
	private void Start()
	{
		listenerScreen.onClick = OnClickScreen;
		// A double click goes to the same handler as a single click.
		listenerScreen.onDoubleClick = OnClickScreen;
	}

	private void OnDisable()
	{
		texBG.mainTexture = null;
		texBG.gameObject.SetActive(false);

		texImage.mainTexture = null;
		texImage.gameObject.SetActive(false);

		texFace.mainTexture = null;
		texFace.gameObject.SetActive(false);

		colliderScreen.enabled = true;
		InitLabel();
	}

	public void InitLabel()
	{
		labelName.text = string.Empty;
		labelLetter.text = string.Empty;
		labelDecoB.text = string.Empty;
		labelTalk.text = string.Empty;
		labelTalkLarge.text = string.Empty;
		labelName.gameObject.SetActive(false);
		labelLetter.gameObject.SetActive(false);
		labelDecoB.gameObject.SetActive(false);
		labelTalkLarge.gameObject.SetActive(false);
		labelTalk.gameObject.SetActive(false);
		// Walks backwards because destroying a child shifts later indices; inactive children such
		// as a parked template are kept.
		int childCount = gridAnswer.transform.childCount;
		for (int i = childCount - 1; i >= 0; i--)
		{
			if (gridAnswer.transform.GetChild(i).gameObject.activeSelf)
			{
				UnityEngine.Object.DestroyImmediate(gridAnswer.transform.GetChild(i).gameObject);
			}
		}
		listAnswer.Clear();
	}

	public void SetColliderScreen(bool bEnabled)
	{
		colliderScreen.enabled = bEnabled;
	}

	public void SetTexImage(Texture tex)
	{
		if (tex != null)
		{
			if (!texImage.gameObject.activeSelf)
			{
				texImage.gameObject.SetActive(true);
			}
			texImage.mainTexture = tex;
			// Scales a 512-pixel source height to 720, e.g. a texture 256 tall gets height 360;
			// the result is capped at 720.
			texImage.height = Mathf.Clamp((int)((float)tex.height / 512f * 720f), 0, 720);
        }
        else
        {
			texImage.mainTexture = null;
			texImage.gameObject.SetActive(false);
		}
	}

	public void SetTexBG(Texture tex)
	{
		SetTexBG(tex, new Rect(0f, 0f, 1f, 1f));
	}

	public void SetTexBG(Texture tex, Rect uv)
	{
		if (tex != null)
		{
			if (!texBG.gameObject.activeSelf)
			{
				texBG.gameObject.SetActive(true);
			}
			texBG.mainTexture = tex;
			texBG.uvRect = uv;
			// Equals 1 on a 16:9 screen; on a 4:3 screen, 0.75 * 1.778 gives about 1.333, so the
			// background is enlarged to fill taller screens.
			float num = Mathf.Max((float)Screen.height / (float)Screen.width * 1.77777779f, 1f);
			// This one texture is stretched vertically only, and the letter label is moved by the
			// same factor.
			if (tex.name == "EndingAtlas_50")
			{
				texBG.transform.localScale = new Vector3(1f, num, 1f);
				labelLetter.transform.localPosition = new Vector3(-500f, 600f * num, 0f);
            }
            else
            {
				texBG.transform.localScale = new Vector3(num, num, 1f);
			}
		}
        else
        {
			texBG.mainTexture = null;
			texBG.gameObject.SetActive(false);
		}
	}

	public void OnFadeDone()
	{
	}

	public void SetTexFace(Texture tex)
	{
		if (tex != null)
		{
			if (!texFace.gameObject.activeSelf)
			{
				texFace.gameObject.SetActive(true);
			}
			// Reassigns only on a texture change, so the UV rect is not recomputed for the same
			// face.
			if (texFace.mainTexture != tex)
			{
				texFace.mainTexture = tex;
				if (tex.height == tex.width)
				{
					texFace.uvRect = new Rect(0f, 0f, 1f, 1f);
                }
                else
                {
					// For a 1024-wide, 512-tall texture the UV width is 0.5 starting at x = 0.3,
					// which picks a square region 512 pixels wide.
					float width = (float)tex.height / (float)tex.width;
					texFace.uvRect = new Rect(0.3f, 0f, width, 1f);
				}
			}
        }
        else
        {
			texFace.mainTexture = null;
			texFace.gameObject.SetActive(false);
		}
	}

	public void SetLabelName(string strText, DialogDataType datatype)
	{
		labelName.text = strText;
		// A non-empty name shows exactly one talk label, chosen by datatype; an empty name hides
		// the name and both talk labels.
		if (strText != string.Empty)
		{
			if (!labelName.gameObject.activeSelf)
			{
				labelName.gameObject.SetActive(true);
			}
			if (datatype == DialogDataType.SpeechLarge)
			{
				labelTalkLarge.gameObject.SetActive(true);
				labelTalk.gameObject.SetActive(false);
            }
            else
            {
				labelTalkLarge.gameObject.SetActive(false);
				labelTalk.gameObject.SetActive(true);
			}
        }
        else
        {
			labelName.gameObject.SetActive(false);
			labelTalkLarge.gameObject.SetActive(false);
			labelTalk.gameObject.SetActive(false);
		}
	}

	public void SetLabelTalk(string strText)
	{
		labelTalk.text = strText;
	}

	public void SetLabelTalkLarge(string strText)
	{
		labelTalkLarge.text = strText;
	}
	
	private void Update()
	{
		// The auto choice is only tried while the answer list is visible.
		if (EntityMyself.bAutoSchedule && !Managers.FamilyData.IsTutorial(10))
		{
			if (goAnswer.activeSelf)
			{
				if (Managers.Procedure.CurrentStateType == typeof(GameField))
				{
					ProcessAutoSchedule();
				}
			}
		}
	}

	private void ProcessAutoSchedule()
	{
		DialogDataType datatype = Managers.uiDialog.GetDialog().datatype;
		if (datatype == DialogDataType.Question)
		{
			int num = 0;
			// Event 10000 falls back to answer 2 and event 20000 to answer 0 when no answer type
			// contains the setting; any other event gets no auto choice.
			if (Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex == 10000)
			{
				num = 2;
				string npcAutoSetting = UIManager.Inst.ngMinimap.GetNpcAutoSetting();
				for (int i = 0; i < Managers.uiDialog.GetDialog().answers.Count; i++)
				{
					if (Managers.uiDialog.GetDialog().answers[i].type.Contains(npcAutoSetting))
					{
						num = i;
						break;
					}
				}
            }
            else
            {
				if (Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex != 20000)
				{
					return;
				}
				num = 0;
				string monsterAutoSetting = UIManager.Inst.ngMinimap.GetMonsterAutoSetting();
				for (int j = 0; j < Managers.uiDialog.GetDialog().answers.Count; j++)
				{
					if (Managers.uiDialog.GetDialog().answers[j].type.Contains(monsterAutoSetting))
					{
						num = j;
						break;
					}
				}
			}
			// If eventMgr rejects the choice, goAnswer stays active and the choice is tried again
			// on the next frame.
			if (Managers.eventMgr.EventChoice(num))
			{
				Managers.DebugLog(string.Concat(new object[]
				{
					"--##-- choiceIndex: ",
					num,
					"  ",
					Managers.uiDialog.GetDialog().answers[num].answer
				}));
				Managers.uiDialog.answer = num;
				Managers.uiDialog.NextData();
				goAnswer.SetActive(false);
            }
        }
	}

	public void SetAnswer(System.Collections.Generic.List<Dialog.Answer> answers)
	{
		int childCount = gridAnswer.transform.childCount;
		for (int i = childCount - 1; i >= 0; i--)
		{
			if (gridAnswer.transform.GetChild(i).gameObject.activeSelf)
			{
				UnityEngine.Object.DestroyImmediate(gridAnswer.transform.GetChild(i).gameObject);
			}
		}
		listAnswer.Clear();
		for (int j = 0; j < answers.Count; j++)
		{
			Dialog.Answer answer = answers[j];
			AnswerItem answerItem = UnityEngine.Object.Instantiate(baseAnswerItem) as AnswerItem;
			// Each button is named after its answer index.
			answerItem.Button.gameObject.name = j.ToString();
			answerItem.Button.gameObject.SetActive(true);
			answerItem.Button.gameObject.transform.parent = gridAnswer.transform;
			answerItem.Text.text = answer.answer;
			listAnswer.Add(answerItem);
		}
		goAnswer.SetActive(true);
		gridAnswer.Reposition();
	}

	public void SetLabelLetter(string strText)
	{
		if (!labelLetter.gameObject.activeSelf)
		{
			labelLetter.gameObject.SetActive(true);
		}
		labelLetter.text = strText;
	}

	public void SetLabelDecoB(string strText)
	{
		labelDecoB.text = strText;
		// An empty string hides the label.
		if (strText != string.Empty)
		{
			if (!labelDecoB.gameObject.activeSelf)
			{
				labelDecoB.gameObject.SetActive(true);
			}
        }
        else
        {
			if (labelDecoB.gameObject.activeSelf)
			{
				labelDecoB.gameObject.SetActive(false);
			}
		}
	}

	public void OnClickScreen(GameObject o)
	{
		Managers.uiDialog.OnClickScreen();
	}

	public void OnClickAnswer()
	{
		for (int i = 0; i < listAnswer.Count; i++)
		{
			// UIButton.current is matched against listAnswer, whose order follows the answers list
			// passed to SetAnswer, so i is the answer index.
			if (UIButton.current == listAnswer[i].Button)
			{
				if (Managers.eventMgr.EventChoice(i))
				{
					goAnswer.SetActive(false);
					
					Managers.uiDialog.answer = i;
					Managers.uiDialog.NextData();
				}
			}
		}
	}
}
