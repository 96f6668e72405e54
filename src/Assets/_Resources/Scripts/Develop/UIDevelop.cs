/*
 * Implements an in-game developer window with six tabs: ability editor, test buttons, console,
 * system info, dialog tests and a packet log. SubDraw runs every GUI pass and hands the shared
 * content rectangle to the tab chosen in the toolbar. The State tab builds one StateData row per
 * ability type; a row's edits go to the server as chat commands. The packet log relies on
 * SetPacketData filling the static name table first, which the constructor does. PacketLog then
 * records packets into a static list that TabPacket draws and can save to disk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using GameTableStruct;

public class UIDevelop : UIWindow
{
    /// <summary>
    /// Public static tuning values that other code can read; of these, only fPckDelay is changed in
    /// this window, by the Network Delay buttons in the Test tab.
    /// </summary>
    public static float fShowDebug = 0f;
    public static float fShowWeight = 0f;
    public static float fShowLight = 0f;
    public static float fShowBaseTex = 0f;
    public static float fShowSub1Tex = 0f;
    public static float fShowSub2Tex = 0f;
    public static float fShowSub3Tex = 0f;
    public static float fPckDelay = 0f;

    /// <summary>
    /// Toolbar labels; a tab's index in this array is the case number used by the switch in
    /// SubDraw.
    /// </summary>
    private string[] strTab;
    private int nTab;
    /// <summary>
    /// One scroll offset shared by every scrolling tab; SubDraw resets it to zero on a tab change
    /// so a new tab does not open at the old tab's scroll depth.
    /// </summary>
    private Vector2 pos;

    /// <summary>
    /// Log view drawn by the Console tab; the constructor sets it up.
    /// </summary>
    UIConsole uiConsole = new UIConsole();

    /// <summary>
    /// One editable row of the State tab for a single ability type. value is the edited number and
    /// valueOri is the baseline last read; their difference is what SendPacket submits.
    /// </summary>
    public class StateData
    {
        public string name;
        public int type;
        public int value;
        public int valueOri;

        /// <summary>
        /// Korean labels indexed directly by ability type, used when KorLanguage is on; Draw clamps
        /// the index, so a type past the end shows the last entry.
        /// </summary>
        private string[] strAbilityName = new string[] 
        {
            string.Empty,
            "체력",
            "근력",
            "지능",
            "기품",
            "매력",
            "도덕심",
            "신앙심",
            "업보",
            "감수성",
            "스트레스",
            "전투기술",
            "공격력",
            "방어력",
            "마법기술",
            "마력",
            "항마력",
            "전사평가",
            "마법평가",
            "사교평가",
            "가사평가",
            "예의범절",
            "예술",
            "화술",
            "요리",
            "청소세탁",
            "성품",
            "미카엘 관계",
            "아빠 관계",
            "큐브 관계",
            "모성",
            "가사일 횟수",
            "보모 횟수",
            "여관 횟수",
            "농장 횟수",
            "교회 횟수",
            "레스토랑 횟수",
            "나무베기 횟수",
            "미장원 횟수",
            "미장이 횟수",
            "사냥꾼 횟수",
            "묘지기 횟수",
            "가정교사 횟수",
            "주점 횟수",
            "밤의 주점 횟수",
            "밤의 전당 횟수",
            "가사일 성공",
            "보모 성공",
            "여관 성공",
            "농장 성공",
            "교회 성공",
            "레스토랑 성공",
            "나무베기 성공",
            "미장원 성공",
            "미장이 성공",
            "사냥꾼 성공",
            "묘지기 성공",
            "가정교사 성공",
            "주점 성공",
            "밤의 주점 성공",
            "밤의 전당 성공",
            "자연과학 횟수",
            "시문학 횟수",
            "신학 횟수",
            "군사학 횟수",
            "검술 횟수",
            "격투술 횟수",
            "마법 횟수",
            "예법 횟수",
            "회화 횟수",
            "무용 횟수",
            "가슴",
            "체형",
            "키",
            "몸무게",
            "인맥",
            "HP증가",
            "MP증가",
            "전의",
            "마법공격확률",
            "탈출률",
            "통한의일격",
            "마법의 몸짓",
            "삼십육계",
            "HP회복",
            "MP회복",
            "교육비 할인",
            "수당 증가",
            "스트레스 감소",
            "최대공격",
            "최대마력",
            "전투기술",
            "공격력",
            "방어력",
            "마법기술",
            "마력",
            "항마력",
            "예의범절",
            "예술",
            "화술",
            "요리",
            "청소세탁",
            "성품",
            string.Empty
        };

        /// <summary>
        /// Korean condition texts indexed by the table's condition type fields; Draw clamps the
        /// index to the array bounds in the same way.
        /// </summary>
        private string[] strConditionName = new string[] 
        {
            string.Empty,
            "왕가의 하프를 보유",
            "미술 교육이 무용교육 보다 많이 한 경우",
            "무용 교육이 미술교육 보다 많이 한 경우",
            "도덕, 지능, 신앙 중 신앙이 가장 높은 경우",
            "도덕, 지능, 신앙 중 도덕이 가장 높은 경우",
            "도덕, 지능, 신앙 중 지능이 가장 높은 경우",
            "보모 아르바이트를 가장 많이 한 경우",
            "여관 아르바이트를 가장 많이 한 경우",
            "농장 아르바이트를 가장 많이 한 경우",
            "성당 아르바이트를 가장 많이 한 경우",
            "레스토랑 아르바이트를 가장 많이 한 경우",
            "나무베기 아르바이트를 가장 많이 한 경우",
            "미용실 아르바이트를 가장 많이 한 경우",
            "미장이 아르바이트를 가장 많이 한 경우",
            "사냥꾼 아르바이트를 가장 많이 한 경우",
            "묘지기 아르바이트를 가장 많이 한 경우",
            "가정교사 아르바이트를 가장 많이 한 경우",
            "주점 아르바이트를 가장 많이 한 경우",
            "사교 클럽 아르바이트를 가장 많이 한 경우",
            "댄스 클럽 아르바이트를 가장 많이 한 경우",
            "가사일을 제외한 아르바이트를 한번도 하지 않았을 경우",
            "도덕이 100미만, 업보가 800 이상이어야 한다.",
            "평가 점수 중, 예술치가 가장 높아야 한다.",
            "평가치의 최대 최소차가 100미만이어야 한다.",
            "평가치 중 전사평가가 가장 높아야 한다.",
            "평가치 중 마법평가가 가장 높아야 한다.",
            "평가치 중 사교평가가 가장 높아야 한다.",
            string.Empty, 
            "평가치 중 가사평가가 가장 높은 경우야야 한디",
            "최대 평가치가 1800 이상이어야 한다.",
            "최대 평가치가 1400 ~ 1799 이어야 한다.",
            "최대 평가치가 1000 ~ 1399 이어야 한다.",
            "최대 평가치가 600 ~ 999 이어야 한다.",
            "최대 평가치가 600 이하여야 한다.",
            "감수성 350 ~ 399",
            "업보 800미만",
            "예술 수치가 가장 높지 않아야 된다.",
            "평가치 최대 최소차가 100 이상이어야 한다.",
            "가사일 아르바이트를 가장 많이 한 경우",
            "보모 아르바이트 진행 횟수",
            "여관 아르바이트 진행 횟수",
            "농장 아르바이트 진행 횟수",
            "성당아르바이트 진행 횟수",
            "레스토랑 아르바이트 진행 횟수",
            "나무베기 아르바이트 진행 횟수",
            "미용실 아르바이트 진행 횟수",
            "미장이 아르바이트 진행 횟수",
            "사냥꾼 아르바이트 진행 횟수",
            "묘지기 아르바이트 진행 횟수",
            "가정교사 아르바이트 진행 횟수",
            "주점 아르바이트 진행 횟수",
            "사교 클럽 아르바이트 진행 횟수",
            "댄스 클럽 아르바이트 진행 횟수",
            "가사일 아르바이트 진행 횟수",
            "아조트의 조각 소지",
            "자연과학 교육 횟수",
            string.Empty
        };

        /// <summary>
        /// Reads the current ability value for this type from the family data. GetAbility returns
        /// an object, so only short and int results are accepted. Any other result leaves value and
        /// valueOri at 0 and wraps the name in parentheses to mark the row.
        /// </summary>
        public StateData(int type, string name)
        {
            this.name = name;
            this.type = type;
            object value = Managers.FamilyData.child.ability.GetAbility(type);
            if (value is short)
                this.value = this.valueOri = (short)value;
            else if (value is int)
                this.value = this.valueOri = (int)value;
            else
                this.name = "(" + name + ")";
        }

        /// <summary>
        /// Re-reads the live value on each draw. When the live value equals the edited value, the
        /// baseline is reset to it, so the row stops showing a pending difference. While the two
        /// differ, the baseline is left alone and the edit stays pending.
        /// </summary>
        private void Check()
        {
            object value = Managers.FamilyData.child.ability.GetAbility(type);
            int newValue = 0;
            if (value is short)
                newValue = (short)value;
            else if (value is int)
                newValue = (int)value;

            if (this.value == newValue)
                this.value = this.valueOri = newValue;
        }

        /// <summary>
        /// Draws one 50-pixel row laid out left to right: name (150), value (150), three minus
        /// buttons (50 each), slider (300) and three plus buttons. After those come a Send button
        /// when the value is edited and an optional table range button. tbl is the help-guide entry
        /// for the child's target ending, or null when there is none.
        /// </summary>
        public void Draw(Rect rc, HELPGUIDE_TABLE tbl)
        {
            Check();
            Rect rcN = new Rect(rc.x, rc.y, 150, rc.height);
            if (KorLanguage == true)
            {
                // Korean mode takes the label from the local array; otherwise the name passed in
                // by UpdateState is used.
                GUI.Label(rcN, strAbilityName[Mathf.Clamp(type, 0, strAbilityName.Length - 1)]);
            }
            else
            {
                GUI.Label(rcN, name);
            }
            rcN.Set(rcN.x + rcN.width, rc.y, 150, rc.height);
            // Shows the signed change next to the value. For example, valueOri 200 and value 250
            // show "250 (50)".
            if (valueOri - value == 0)
                GUI.Label(rcN, value.ToString());
            else
                GUI.Label(rcN, value.ToString() + " (" + (value - valueOri) + ")");

            rcN.Set(rcN.x + rcN.width, rc.y, 50, rc.height);
            if (GUI.Button(rcN, "-1"))
                value--;
            rcN.Set(rcN.x + rcN.width, rc.y, 50, rc.height);

            if (GUI.Button(rcN, "-10"))
                value -= 10;
            rcN.Set(rcN.x + rcN.width, rc.y, 50, rc.height);

            if (GUI.Button(rcN, "-100"))
                value -= 100;
            rcN.Set(rcN.x + rcN.width, rc.y, 300, rc.height);

            // The slider range widens once the value reaches 2000. A value of 1500 slides within
            // 0..2000, while 2500 slides within 0..100000. The int cast drops any fraction from
            // the slider.
            if (value < 2000)
                value = (int)GUI.HorizontalSlider(rcN, value, 0, 2000);
            else
                value = (int)GUI.HorizontalSlider(rcN, value, 0, 100000);

            rcN.Set(rcN.x + rcN.width, rc.y, 50, rc.height);
            if (GUI.Button(rcN, "+1"))
                value++;
            rcN.Set(rcN.x + rcN.width, rc.y, 50, rc.height);

            if (GUI.Button(rcN, "+10"))
                value += 10;
            rcN.Set(rcN.x + rcN.width, rc.y, 50, rc.height);

            if (GUI.Button(rcN, "+100"))
                value += 100;

            // x is captured before the Send button moves rcN, so the table button below is
            // positioned from this point whether or not Send is drawn.
            float x = rcN.x + rcN.width + 20;

            // Send appears only while the edited value differs from the baseline.
            if (valueOri - value != 0)
            {
                rcN.Set(rcN.x + rcN.width + 20, rc.y, 60, rc.height);
                if (GUI.Button(rcN, "Send"))
                    SendPacket();
            }

            if (tbl != null)
            {
                rcN.Set(x + 60, rc.y, 100, rc.height);
                // The && short-circuits, so a slot's button is drawn only when that slot's ability
                // index equals this row's type, and a click ends the chain. The button text shows
                // the slot's two bounds.
                if (type == tbl.byAbilityIndex01 && GUI.Button(rcN, tbl.WAbilityvaluePlus01 + " " + tbl.WAbilityvalueUnder01))
                {
                    // If the first bound is below the second, the value is clamped into that
                    // range; for example, bounds 300 and 500 turn 120 into 300 and leave 420
                    // unchanged. Otherwise the value is set to the first bound.
                    value = tbl.WAbilityvaluePlus01 < tbl.WAbilityvalueUnder01 ? Mathf.Clamp(value, tbl.WAbilityvaluePlus01, tbl.WAbilityvalueUnder01) : tbl.WAbilityvaluePlus01;
                }
                else if (type == tbl.byAbilityIndex02 && GUI.Button(rcN, tbl.WAbilityvaluePlus02 + " " + tbl.WAbilityvalueUnder02))
                {
                    value = tbl.WAbilityvaluePlus02 < tbl.WAbilityvalueUnder02 ? Mathf.Clamp(value, tbl.WAbilityvaluePlus02, tbl.WAbilityvalueUnder02) : tbl.WAbilityvaluePlus02;
                }
                else if (type == tbl.byAbilityIndex03 && GUI.Button(rcN, tbl.WAbilityvaluePlus03 + " " + tbl.WAbilityvalueUnder03))
                {
                    value = tbl.WAbilityvaluePlus03 < tbl.WAbilityvalueUnder03 ? Mathf.Clamp(value, tbl.WAbilityvaluePlus03, tbl.WAbilityvalueUnder03) : tbl.WAbilityvaluePlus03;
                }
                else if (type == tbl.byAbilityIndex04 && GUI.Button(rcN, tbl.WAbilityvaluePlus04 + " " + tbl.WAbilityvalueUnder04))
                {
                    value = tbl.WAbilityvaluePlus04 < tbl.WAbilityvalueUnder04 ? Mathf.Clamp(value, tbl.WAbilityvaluePlus04, tbl.WAbilityvalueUnder04) : tbl.WAbilityvaluePlus04;
                }
                else if (type == tbl.byAbilityIndex05 && GUI.Button(rcN, tbl.WAbilityvaluePlus05 + " " + tbl.WAbilityvalueUnder05))
                {
                    value = tbl.WAbilityvaluePlus05 < tbl.WAbilityvalueUnder05 ? Mathf.Clamp(value, tbl.WAbilityvaluePlus05, tbl.WAbilityvalueUnder05) : tbl.WAbilityvaluePlus05;
                }
                else if (type == tbl.byAbilityIndex06 && GUI.Button(rcN, tbl.WAbilityvaluePlus06 + " " + tbl.WAbilityvalueUnder06))
                {
                    value = tbl.WAbilityvaluePlus06 < tbl.WAbilityvalueUnder06 ? Mathf.Clamp(value, tbl.WAbilityvaluePlus06, tbl.WAbilityvalueUnder06) : tbl.WAbilityvaluePlus06;
                }
                else if (type == tbl.byAbilityIndex07 && GUI.Button(rcN, tbl.WAbilityvaluePlus07 + " " + tbl.WAbilityvalueUnder07))
                {
                    value = tbl.WAbilityvaluePlus07 < tbl.WAbilityvalueUnder07 ? Mathf.Clamp(value, tbl.WAbilityvaluePlus07, tbl.WAbilityvalueUnder07) : tbl.WAbilityvaluePlus07;
                }
                else if (type == tbl.byAbilityIndex08 && GUI.Button(rcN, tbl.WAbilityvaluePlus08 + " " + tbl.WAbilityvalueUnder08))
                {
                    value = tbl.WAbilityvaluePlus08 < tbl.WAbilityvalueUnder08 ? Mathf.Clamp(value, tbl.WAbilityvaluePlus08, tbl.WAbilityvalueUnder08) : tbl.WAbilityvaluePlus08;
                }
                else if (type == tbl.byAbilityIndex09 && GUI.Button(rcN, tbl.WAbilityvaluePlus09 + " " + tbl.WAbilityvalueUnder09))
                {
                    value = tbl.WAbilityvaluePlus09 < tbl.WAbilityvalueUnder09 ? Mathf.Clamp(value, tbl.WAbilityvaluePlus09, tbl.WAbilityvalueUnder09) : tbl.WAbilityvaluePlus09;
                }
                else if (type == tbl.byAbilityIndex10 && GUI.Button(rcN, tbl.WAbilityvaluePlus10 + " " + tbl.WAbilityvalueUnder10))
                {
                    value = tbl.WAbilityvaluePlus10 < tbl.WAbilityvalueUnder10 ? Mathf.Clamp(value, tbl.WAbilityvaluePlus10, tbl.WAbilityvalueUnder10) : tbl.WAbilityvaluePlus10;
                }

                // Only the row with type 76 also draws a 300x300 box listing the table entry's
                // five conditions. Korean mode uses the local condition texts and appends
                // dwConditionCount; otherwise it uses the table's own strings.
                if (type == 76)
                {
                    rcN.Set(x, rc.y, 300, 300);
                    GUI.Box(rcN, string.Empty);
                    if (KorLanguage == true)
                    {
                        GUI.Label(rcN,
                            strConditionName[Mathf.Clamp((int)tbl.byConditiontype01, 0, strConditionName.Length - 1)] + '\n' +
                            strConditionName[Mathf.Clamp((int)tbl.byConditiontype02, 0, strConditionName.Length - 1)] + '\n' +
                            strConditionName[Mathf.Clamp((int)tbl.byConditiontype03, 0, strConditionName.Length - 1)] + '\n' +
                            strConditionName[Mathf.Clamp((int)tbl.byConditiontype04, 0, strConditionName.Length - 1)] + '\n' +
                            strConditionName[Mathf.Clamp((int)tbl.byConditiontype05, 0, strConditionName.Length - 1)] + ' ' + tbl.dwConditionCount);
                    }
                    else
                    {
                        GUI.Label(rcN,
                            tbl.sConditionString01 + '\n' +
                            tbl.sConditionString02 + '\n' +
                            tbl.sConditionString03 + '\n' +
                            tbl.sConditionString04 + '\n' +
                            tbl.sConditionString05);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the pending difference as a chat command. Types below 31 or above 70 use "chs2"
        /// and types 31..70 use "chcs". For example, type 10 with value 250 and baseline 200 sends
        /// "chs2 10 50". The baseline is not changed here; Check resets it once the live value
        /// matches.
        /// </summary>
        public void SendPacket()
        {
            sendPck_chatCommand chatCommand = new sendPck_chatCommand();
            chatCommand.codepage = 1200;
            if (type < 31 || 70 < type)
                chatCommand.strChat = string.Format("chs2 {0} {1}", type, value - valueOri);
            else
                chatCommand.strChat = string.Format("chcs {0} {1}", type, value - valueOri);
            // The length is stored in a byte, so it is only meaningful while StrLength stays
            // within 0..255.
            chatCommand.chatlen = (byte)Managers.StrLength(chatCommand.strChat);
            Managers.Packet.sendChatCommand(chatCommand);
        }
    }

    /// <summary>
    /// Ability rows for the State tab, rebuilt by UpdateState each time the window is activated.
    /// </summary>
    private List<StateData> stateData = new List<StateData>();
    private string szHouseDis = string.Empty;
    private string szHouseAng = string.Empty;
    /// <summary>
    /// Text entry shared by the Test tab's command field and the Dialog tab's dialog-name field, so
    /// text typed in one tab shows up in the other.
    /// </summary>
    private string szDebugTextField = string.Empty;
    /// <summary>
    /// Lines of the System tab, rebuilt by UpdateSystemInfo on activation; empty strings act as
    /// spacer lines.
    /// </summary>
    private List<string> systemData = new List<string>();

    /// <summary>
    /// Starts hidden, opened with the backslash key, with a 1280x720 reference rectangle anchored
    /// at the centre. SetPacketData runs here, so packet names are available before any packet is
    /// logged.
    /// </summary>
    public UIDevelop(int id)
    {
        this.active = false;
        this.fade = Fade.None;
        this.id = id;
        skinFilename = string.Empty;

        this.oriRc = new Rect(0, 0, 1280, 720);

        this.anchor = WindowAnchor.Center;
        openKey = KeyCode.Backslash;
        strTab = new string[] { "State", "Test", "Console", "System", "Dialog", "Packet" };
        Rerect();
        uiConsole.Set(true, 400);

        SetPacketData();
    }

    public override void Rerect()
    {
    }

    /// <summary>
    /// On activation, the first branch runs only while skin is null. It creates the text style,
    /// lets the base class compute rc, and derives the padded content area from rc. State rows and
    /// system info are then rebuilt, so they reflect the values at the moment the window opens.
    /// </summary>
    public override void Active(bool bActive)
    {
        if (bActive == true)
        {
            if (skin == null)
            {
                style = new GUIStyle();
                style.font = UICommon.fontBig;
                style.fontSize = 18;

                base.Rerect();
                rcPadding = Rect.MinMaxRect(20, 70, rc.width - 20, rc.height - 10);
            }

            Rerect();
            UpdateState();
            UpdateSystemInfo();
        }
    }

    public override void SubDraw(int id)
    {
        // Setting GUI.skin to null selects Unity's default skin, so the font and size changes
        // below apply to that default skin.
        GUI.skin = null;
        GUI.skin.font = UICommon.fontBig;
        GUI.skin.label.fontSize = 18;

        // Marks the window as focused and in front on every draw while it is shown.
        bFocusWindow = bFrontWindow = true;

        GUI.Box(rc, string.Empty);

        if (GUI.Button(new Rect(rc.width - 80, 2, 78, 78), "X"))
        {
            active = false;
        }

        // Each toolbar button is 140 pixels wide, so the toolbar width grows with the number of
        // labels.
        int i = GUI.Toolbar(new Rect(20, 0, 140 * strTab.Length, 60), nTab, strTab);
        if (nTab != i)
        {
            nTab = i;
            pos = Vector2.zero;
        }

        // Background box grown 20 pixels to the left and right and 10 pixels up and down around
        // the padded area that the tabs draw into.
        GUI.Box(UICommon.RectAdd(rcPadding, -20, -10, 20, 10), string.Empty);

        switch (nTab)
        {
            case 0:
                TabState(rcPadding);
                break;
            case 1:
                TestButtons();
                break;
            case 2:
                TabConsole(rcPadding);
                break;
            case 3:
                TabSystemInfo(rcPadding);
                break;
            case 4:
                TabDialog(rcPadding);
                break;
            case 5:
                TabPacket(rcPadding);
                break;
        }
    }

    /// <summary>
    /// Creates rows for ability types 1 through 123. Each display name comes from the string table
    /// at key type + 10000; for example, type 5 uses key 10005.
    /// </summary>
    public void UpdateState()
    {
        stateData.Clear();

        for (int i = 1; i < 124; i++)
        {
            StateData sData = new StateData(i, StringDefine.Get(i + 10000));
            stateData.Add(sData);
        }
    }

    /// <summary>
    /// Static, so the language choice is shared by every row and survives closing the window; the
    /// nested StateData reads it directly.
    /// </summary>
    private static bool KorLanguage = false;
    
    /// <summary>
    /// Virtualised list: only the rows that can be visible are drawn, while the scroll content
    /// height still covers every row. The help-guide entry for the child's target ending is looked
    /// up once per draw and passed to every row; it stays null when the lookup fails.
    /// </summary>
    void TabState(Rect rc2)
    {
        if (GUI.Button(new Rect(rc2.xMax - 200, rc2.yMin - 50, 100, 50), "Language"))
        {
            KorLanguage = !KorLanguage;
        }

        HELPGUIDE_TABLE tbl = null;
        bool isSuccess = Managers.table.m_tbl_HelpGuide.TryGetValue(Managers.FamilyData.child.targetEndingid, out tbl);
        // Touch dragging inside the area scrolls by moving the shared offset against the finger's
        // movement.
        if (TouchEvent.Contains(rc2))
            pos -= TouchEvent.deltaPosition;

        Rect rc = new Rect(0, 0, 100, 50);
        pos = GUI.BeginScrollView(rc2, pos, new Rect(0, 0, rc2.width - 20, stateData.Count * rc.height));

        // First visible row is the scroll offset divided by the 50-pixel row height, clamped into
        // the list. With a 640-pixel-tall area and pos.y 730, the first row is 14 at y 700. Then
        // 640/50 + 1 = 13 rows are drawn, 14 through 26.
        int nStart = (int)pos.y / (int)rc.height;
        nStart = Mathf.Clamp(nStart, 0, stateData.Count);
        rc.y = nStart * rc.height;

        for (int i = (int)rc2.height / (int)rc.height + 1, count = nStart; count < nStart + i && count < stateData.Count; count++)
        {
            stateData[count].Draw(rc, tbl);
            rc.y += rc.height;
        }

        GUI.EndScrollView();
    }

    /// <summary>
    /// Test tab made of fixed-position buttons. Most buttons send server chat commands or change
    /// the local player's camera; several also close the window.
    /// </summary>
    private void TestButtons()
    {
        if (GUI.Button(new Rect(0, 80, 100, 50), "bDevelop\n" + Managers.bDevelop))
            Managers.bDevelop = !Managers.bDevelop;

        if (GUI.Button(new Rect(0, 200, 50, 50), "Dis+"))
        {
            EntityMgr.Instance.GetEntityMySelf().CameraCon.bHouseZoomIn = true;
            EntityMgr.Instance.GetEntityMySelf().CameraCon.targetDistance += 1;
        }

        if (GUI.Button(new Rect(0, 300, 50, 50), "Dis-"))
        {
            EntityMgr.Instance.GetEntityMySelf().CameraCon.bHouseZoomIn = true;
            EntityMgr.Instance.GetEntityMySelf().CameraCon.targetDistance -= 1;
        }

        if (GUI.Button(new Rect(0, 400, 50, 50), "Ang+"))
        {
            EntityMgr.Instance.GetEntityMySelf().CameraCon.bHouseZoomIn = true;
            EntityMgr.Instance.GetEntityMySelf().CameraCon.fAngle += 1;
        }

        if (GUI.Button(new Rect(0, 500, 50, 50), "Ang-"))
        {
            EntityMgr.Instance.GetEntityMySelf().CameraCon.bHouseZoomIn = true;
            EntityMgr.Instance.GetEntityMySelf().CameraCon.fAngle -= 1;
        }

        // Only in the house state are the camera distance and angle shown as text. Both fields are
        // overwritten from the camera every draw and never parsed, so they serve as a readout.
        if (Managers.Procedure.CurrentStateType == typeof(GameHouse))
        {
            szHouseDis = EntityMgr.Instance.GetEntityMySelf().CameraCon.targetDistance.ToString();
            szHouseDis = GUI.TextArea(new Rect(50, 250, 50, 50), szHouseDis);

            szHouseAng = EntityMgr.Instance.GetEntityMySelf().CameraCon.fAngle.ToString();
            szHouseAng = GUI.TextArea(new Rect(50, 450, 50, 50), szHouseAng);
        }
        if (GUI.Button(new Rect(100, 100, 200, 100), "Help"))
        {
            MEventHelp.SetEvent();
            active = false;
        }

        if (GUI.Button(new Rect(100, 200, 200, 150), "Festival"))
            GoFestival();

        if (GUI.Button(new Rect(390, 200, 200, 150), "Ending"))
            GoEnding();

        szDebugTextField = GUI.TextField(new Rect(600, 200, 200, 50), szDebugTextField);
        if (GUI.Button(new Rect(800, 200, 50, 50), "send"))
        {
            // A leading slash marks a raw command. Any text containing "fps" (in any case) only
            // toggles the FPS display. Other text is sent without the slash, and text containing
            // "areset" also hides the tutorial, sets the tutorial step to 10 and deletes the
            // listed PlayerPrefs keys.
            if (szDebugTextField.StartsWith("/"))
            {
                string[] strMessage = szDebugTextField.Split('/');
                if (szDebugTextField.ToLower().Contains("fps"))
                {
                    AssetBundleManager.Hudfps.ToggleShowFPS();
                }
                else
                {
                    sendChatMessage(szDebugTextField.Substring(1));
                    if (szDebugTextField.ToLower().Contains("areset"))
                    {
                        UIManager.Inst.ngTutorial.AllStepHide();
                        Managers.FamilyData.nTutorialStep = 10;
                        PlayerPrefs.DeleteKey("PMMInviteFriend_lastTime");
                        PlayerPrefs.DeleteKey("PMMAttendance_lastTime");
                        PlayerPrefs.DeleteKey("PMMSalesPromotion_lastTime");
                        PlayerPrefs.DeleteKey("PMMEnding_lastTime");
                        PlayerPrefs.DeleteKey("PMMGuestBook_lastCount");
                        PlayerPrefs.DeleteKey("PMMAlbum_lastCount");
                        PlayerPrefs.DeleteKey("PMMReview_enabled");
                        PlayerPrefs.DeleteKey("PMMFirstPurchase_lastTime");
                        PlayerPrefs.DeleteKey("PMMFirstMonthPurchase_lastTime");
                        PlayerPrefs.Save();
                    }
                }
            }
            else
            {
                // Without a slash, exactly two space-separated tokens are sent as an item request.
                // For example, "1001 5" becomes "getitem 1001 5", while a single token sends
                // nothing. The field is cleared afterwards in every case.
                string[] strMessage = szDebugTextField.Split(' ');
                if (strMessage.Length == 2)
                {
                    sendChatMessage("getitem " + szDebugTextField);
                }
            }
            szDebugTextField = string.Empty;
        }

        // 2017.06.15 자주쓰는 테스트 버튼들 추가
        if (GUI.Button(new Rect(100, 380, 200, 150), "Result"))
            EndingResult();

        // Each of these buttons sends one fixed chat command through the helper methods below.
        if (GUI.Button(new Rect(390, 380, 200, 150), "Stress"))
            ReduceStress();

        if (GUI.Button(new Rect(100, 560, 200, 150), "Money"))
            ShowMeTheMoney();

        if (GUI.Button(new Rect(390, 560, 200, 150), "Init Gamble"))
            InitGamble();

        if (GUI.Button(new Rect(680, 560, 200, 150), "Ruby (100)"))
            RefillRuby();



        // View buttons change the target distance by 1 without setting bHouseZoomIn, unlike the
        // Dis buttons above. Camera Reset sets the distance to 7 and calls AngleTest with 0.
        if (GUI.Button(new Rect(680, 290, 100, 80), "View -"))
        {
            EntityMgr.Instance.GetEntityMySelf().CameraCon.targetDistance--;
        }
        if (GUI.Button(new Rect(780, 290, 100, 80), "View +"))
        {
            EntityMgr.Instance.GetEntityMySelf().CameraCon.targetDistance++;
        }
        if (GUI.Button(new Rect(680, 370, 200, 80), "Camera Reset"))
        {
            EntityMgr.Instance.GetEntityMySelf().CameraCon.targetDistance = 7;
            EntityMgr.Instance.GetEntityMySelf().CameraCon.AngleTest(0);
        }

        if (GUI.Button(new Rect(680, 450, 100, 80), "Angle -"))
        {
            EntityMgr.Instance.GetEntityMySelf().CameraCon.AngleTest(1);
        }

        if (GUI.Button(new Rect(780, 450, 100, 80), "Angle +"))
        {
            EntityMgr.Instance.GetEntityMySelf().CameraCon.AngleTest(2);
        }

        if (GUI.Button(new Rect(970, 420, 210, 70), AssetBundleManager.Hudfps.GetStrShowFPS()))
        {
            AssetBundleManager.Hudfps.ToggleShowFPS();
        }

        // The delay moves in steps of 0.1 and is floored at 0; pressing the label button resets it
        // to 0.
        if (GUI.Button(new Rect(390 , 100, 50, 50), "-"))
        {
            fPckDelay -= 0.1f;
            if (fPckDelay < 0)
            {
                fPckDelay = 0;
            }
        }

        if (GUI.Button(new Rect(440, 100, 200, 50), "Network Delay: " + string.Format("{0:F1}f", fPckDelay)))
        {
            fPckDelay = 0;
        }

        if (GUI.Button(new Rect(640, 100, 50, 50), "+"))
        {
            fPckDelay += 0.1f;
        }

        // Running y for the right-hand column. Each "yInfo += 50" inside a Rect moves down one
        // 50-pixel row. DeleteKey shares the 130 row with CTutorial, and the later buttons land at
        // 180, 230, 280 and 330.
        float yInfo = 80;

        if (GUI.Button(new Rect(1000, yInfo, 150, 50), "reStart"))
        {
            Managers.reStart();
            active = false;
        }
        if (GUI.Button(new Rect(1150, yInfo, 150, 50), "event Queue"))
        {
            Managers.eventMgr.bShowInfo = !Managers.eventMgr.bShowInfo;
            active = false;
        }

        if (GUI.Button(new Rect(1150, yInfo += 50, 150, 50), "CTutorial=" + Managers.FamilyData.bCommonTutorialTest.ToString()))
        {
            Managers.FamilyData.bCommonTutorialTest = !Managers.FamilyData.bCommonTutorialTest;
        }

        // Deletes the same PlayerPrefs keys as the "areset" command and saves immediately.
        if (GUI.Button(new Rect(1000, yInfo, 150, 50), "DeleteKey"))
        {
            PlayerPrefs.DeleteKey("PMMInviteFriend_lastTime");
            PlayerPrefs.DeleteKey("PMMAttendance_lastTime");
            PlayerPrefs.DeleteKey("PMMSalesPromotion_lastTime");
            PlayerPrefs.DeleteKey("PMMEnding_lastTime");
            PlayerPrefs.DeleteKey("PMMGuestBook_lastCount");
            PlayerPrefs.DeleteKey("PMMAlbum_lastCount");
            PlayerPrefs.DeleteKey("PMMReview_enabled");
            PlayerPrefs.DeleteKey("PMMFirstPurchase_lastTime");
            PlayerPrefs.DeleteKey("PMMFirstMonthPurchase_lastTime");
            PlayerPrefs.Save();
        }

        if (GUI.Button(new Rect(1000, yInfo += 50, 150, 50), "EndingTime"))
        {
            UICommon.SetDay("PMMEnding_lastTime", System.DateTime.Now);
        }

        if (GUI.Button(new Rect(1000, yInfo += 50, 150, 50), "Invite++"))
        {
            sendChatMessage("addfc");
            active = false;
        }

        if (GUI.Button(new Rect(1000, yInfo += 50, 150, 50), "Invite=0"))
        {
            sendChatMessage("resetfc");
            active = false;
        }
        if (GUI.Button(new Rect(1000, yInfo += 50, 150, 50), "CharClick")) {
            var entityMySelf = EntityMgr.Instance.GetEntityMySelf();
            if (entityMySelf != null && entityMySelf.entityGO != null) {
                var entityBodyUp = entityMySelf.entityGO.GetComponent<EntityBodyUp>();
            }
        }
    }

    /// <summary>
    /// Sends the two commands in this order and then closes the window.
    /// </summary>
    private void GoFestival()
    {
        // 페스티만 가즈아~
        sendChatMessage("jumptg");
        sendChatMessage("mt 1");
        active = false;
    }

    private void GoEnding()
    {
        sendChatMessage("jumpending");
    }

    private void EndingResult()
    {
    }

    private void ReduceStress()
    {
        sendChatMessage("chs 10 -200");
    }

    private void ShowMeTheMoney()
    {
        sendChatMessage("money 10000");
    }

    private void InitGamble()
    {
        sendChatMessage("fullcoin");
    }

    private void RefillRuby()
    {
        sendChatMessage("ruby 100");
    }

    /// <summary>
    /// Wraps a text command in a chat-command packet and sends it. The length byte is computed from
    /// the message before the text is stored. Callers pass the command without a leading slash.
    /// </summary>
    public static void sendChatMessage(string message)
    {
        sendPck_chatCommand chatCommand = new sendPck_chatCommand();
        chatCommand.codepage = 1200;
        chatCommand.chatlen = (byte)Managers.StrLength(message);
        chatCommand.strChat = message;
        Managers.Packet.sendChatCommand(chatCommand);
    }

    /// <summary>
    /// Expects "name number" text; int.Parse throws if the second token is missing or not a number.
    /// The ending starts only when the current procedure state is named "GameRoom" and its
    /// component exists.
    /// </summary>
    void EndingTest(string message)
    {
        string[] strMessage = message.Split(' ');
        int nEnding = int.Parse(strMessage[1].Trim());
        // 어느 상황에서 테스트할지 체크
        Component game = Managers.Procedure.CurrentComponent;
        if (game != null)
        {
            // 엔딩 테스트
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    ((GameRoom)game).endingDialog.EndingStart(nEnding);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds a three-digit padded event name from the number; for example, "x 7" opens the dialog
    /// "Wedding007_start".
    /// </summary>
    void WeddingTest(string message)
    {
        string[] strMessage = message.Split(' ');
        int nWedding = int.Parse(strMessage[1].Trim());
        string szEventName = "Wedding";
        szEventName = szEventName + nWedding.ToString("D3");
        szEventName = szEventName + "_start";
        Managers.uiDialog.SetDialog(szEventName);
    }

    /// <summary>
    /// Opens the shared "EndingLetter_start" dialog, then appends the padded letter's dialog list;
    /// for example, 12 appends "EndingLetter012".
    /// </summary>
    void EndingLetterTest(string message)
    {
        string[] strMessage = message.Split(' ');
        int nEndingLetter = int.Parse(strMessage[1].Trim());
        string szEventName = "EndingLetter";
        szEventName = szEventName + nEndingLetter.ToString("D3");
        Managers.uiDialog.SetDialog("EndingLetter_start");
        AddDialog(szEventName);
    }

    /// <summary>
    /// Same pattern as EndingLetterTest: the shared start dialog first, then the padded horoscope
    /// entry, such as "Horoscope003".
    /// </summary>
    void EndingHoroscopeTest(string message)
    {
        string[] strMessage = message.Split(' ');
        int nHoroscope = int.Parse(strMessage[1].Trim());
        string szEventName = "Horoscope";
        szEventName = szEventName + nHoroscope.ToString("D3");
        Managers.uiDialog.SetDialog("Horoscope_start");
        AddDialog(szEventName);
    }

    /// <summary>
    /// Resolves a dialog name to its dialog type, fetches that type's dialog list and appends it to
    /// the current dialog UI.
    /// </summary>
    public void AddDialog(string szType)
    {
        string szDialogType = DialogDefine.GetDialogType(szType);
        List<Dialog> dialogList = DialogDefine.GetData(szDialogType);
        Managers.uiDialog.AddDialog(dialogList);
    }

    /// <summary>
    /// Rebuilds the System tab text from scratch. Empty strings group the lines into sections and
    /// pad the end of the list.
    /// </summary>
    private void UpdateSystemInfo()
    {
        systemData.Clear();
        systemData.Add(string.Empty);

        // The app version is set lazily, only when it is still empty.
        if (AssetBundleManager.szCurAppVersion == string.Empty)
        {
            AssetBundleManager.SetCurAppVersion();
        }

        systemData.Add("Client Version : " + AssetBundleManager.szCurAppVersion + " (StoreID: " + SectManager.eStoreID + ")");

        if (Application.platform == RuntimePlatform.Android)
        {
            systemData.Add("AndroidVersionCode : " + AssetBundleManager.VERSION_CODE_ANDROID);
        }
        systemData.Add("ResourceVersion : " + AssetBundleManager.Instance.RESOURCE_VERSION);
        systemData.Add("DownloadRoute : " + AssetBundleManager.Instance.iDownloadRoute);
        systemData.Add("GameServerVersion : " + PacketHandler.Instance.iGameServerVersion);
        systemData.Add("GameServerIPPost : " + PacketHandler.Instance.szGameServerIPPost);
        systemData.Add("GPUTupe : " + AssetBundleManager.Instance._gpuType);

        systemData.Add("Platform : " + Application.platform);
        systemData.Add("SystemLanguage : " + Application.systemLanguage);

        systemData.Add(string.Empty);
        systemData.Add("DeviceModel : " + SystemInfo.deviceModel);
        systemData.Add("DeviceName : " + SystemInfo.deviceName);
        systemData.Add("DeviceType : " + SystemInfo.deviceType);
        systemData.Add("DeviceUniqueIdentifier : " + SystemInfo.deviceUniqueIdentifier);

        systemData.Add("GraphicsDeviceID : " + SystemInfo.graphicsDeviceID);
        systemData.Add("GraphicsDeviceName : " + SystemInfo.graphicsDeviceName);
        systemData.Add("GraphicsDeviceVendor : " + SystemInfo.graphicsDeviceVendor);
        systemData.Add("GraphicsDeviceVendorID : " + SystemInfo.graphicsDeviceVendorID);
        systemData.Add("GraphicsDeviceVersion : " + SystemInfo.graphicsDeviceVersion);

        systemData.Add("GraphicsMemorySize : " + SystemInfo.graphicsMemorySize);
        systemData.Add("GraphicsPixelFillrate : " + SystemInfo.graphicsPixelFillrate);
        systemData.Add("GraphicsShaderLevel : " + SystemInfo.graphicsShaderLevel);
        systemData.Add("OperatingSystem : " + SystemInfo.operatingSystem);
        systemData.Add("ProcessorCount : " + SystemInfo.processorCount);
        systemData.Add("ProcessorType : " + SystemInfo.processorType);
        systemData.Add("SupportedRenderTargetCount : " + SystemInfo.supportedRenderTargetCount);
        systemData.Add("SupportsAccelerometer : " + SystemInfo.supportsAccelerometer);
        systemData.Add("SupportsGyroscope : " + SystemInfo.supportsGyroscope);
        systemData.Add("SupportsImageEffects : " + SystemInfo.supportsImageEffects);
        systemData.Add("SupportsLocationService : " + SystemInfo.supportsLocationService);
        systemData.Add("SupportsRenderTextures : " + SystemInfo.supportsRenderTextures);
        systemData.Add("SupportsShadows : " + SystemInfo.supportsShadows);
        systemData.Add("SupportsVertexPrograms : " + SystemInfo.supportsVertexPrograms);
        systemData.Add("SupportsVibration : " + SystemInfo.supportsVibration);
        systemData.Add("SystemMemorySize : " + SystemInfo.systemMemorySize);

        systemData.Add(string.Empty);
        systemData.Add("RenderTextureFormat.ARGB32 : " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB32));
        systemData.Add("RenderTextureFormat.Depth : " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth));
        systemData.Add("RenderTextureFormat.ARGBHalf : " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf));
        systemData.Add("RenderTextureFormat.RGB565 : " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565));
        systemData.Add("RenderTextureFormat.ARGB4444 : " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB4444));
        systemData.Add("RenderTextureFormat.ARGB1555 : " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555));
        systemData.Add("RenderTextureFormat.Default : " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Default));
        systemData.Add("RenderTextureFormat.DefaultHDR : " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.DefaultHDR));

        systemData.Add(string.Empty);
        systemData.Add("currentResolution : " + string.Format("{0}x{1} {2}", Screen.currentResolution.width, Screen.currentResolution.height, Screen.currentResolution.refreshRate));
        systemData.Add("Screen size : " + string.Format("{0}x{1}", Screen.width, Screen.height));
        systemData.Add("DPI : " + Screen.dpi);
        systemData.Add("Orientation : " + Screen.orientation);

        if (Camera.main)
            systemData.Add("Camera pixelRect : " + Camera.main.pixelRect);
        else
            systemData.Add("Camera NULL");
        systemData.Add("Client AvailHeapSize : " + AssetBundleManager.AvailHeapSize);
        systemData.Add("Client UsedHeapSize : " + AssetBundleManager.UsedHeapSize);
        systemData.Add("Client HeapSize : " + AssetBundleManager.HeapSize);
        // Profiler bytes divided by 1,000,000 with two decimals; for example, 52,430,000 bytes
        // shows "52.43".
        systemData.Add(string.Format("Unity usedHeapSize : {0:F2}", UnityEngine.Profiler.usedHeapSize / 1000000f));
        systemData.Add(string.Empty);
        systemData.Add(string.Empty);
    }

    /// <summary>
    /// Fixed 30-pixel lines with no virtualisation: every line is drawn, and the content height is
    /// the line count times 30.
    /// </summary>
    private void TabSystemInfo(Rect rc2)
    {
        if (TouchEvent.Contains(rc2))
            pos -= TouchEvent.deltaPosition;

        Rect rc = new Rect(0, 0, rc2.width, 30f);
        pos = GUI.BeginScrollView(rc2, pos, new Rect(0, 0, rc2.width - 20, systemData.Count * rc.height));

        foreach (string data in systemData)
        {
            GUI.Label(rc, data);
            rc.y += rc.height;
        }

        GUI.EndScrollView();
    }

    /// <summary>
    /// The console draws with the shared scroll offset passed by reference, so its scrolling is
    /// kept in pos like the other tabs.
    /// </summary>
    private void TabConsole(Rect rc2)
    {
        if (TouchEvent.Contains(rc2))
            pos -= TouchEvent.deltaPosition;

        uiConsole.Draw(rc2, ref pos);

        if (GUI.Button(new Rect(rc2.xMax - 300, 0, 100, 50), "Clear"))
            uiConsole.Clear();
    }

    /// <summary>
    /// Dialog tab: shows the dialog named in the shared text field, plus buttons for asset-bundle
    /// cleanup, character height and a main-quest ending packet.
    /// </summary>
    private void TabDialog(Rect rc2)
    {
        szDebugTextField = GUI.TextField(new Rect(100, 100, 200, 50), szDebugTextField);
        if (GUI.Button(new Rect(300, 100, 50, 50), "Show"))
        {
            Managers.uiDialog.SetDialog(szDebugTextField);
        }

        if (GUI.Button(new Rect(100, 200, 100, 100), "AB Down"))
        {
            // Runs the cleanup at the eExistFile level; the callback opens a message box when the
            // cleanup reports completion.
            ABCleanUp.Clean(ABCleanUp.CleanLevel.eExistFile, delegate ()
            {
                UIMessageBox.sOpen(string.Empty, "Down Complete");
            });
        }

        // Fixed height values passed straight to SetHeight for the local player.
        if (GUI.Button(new Rect(200, 200, 100, 100), "MaxHeight"))
        {
            EntityMgr.Instance.GetEntityMySelf().SetHeight(17100);
        }

        if (GUI.Button(new Rect(200, 300, 100, 100), "MinHeight"))
            EntityMgr.Instance.GetEntityMySelf().SetHeight(13600);

        if (GUI.Button(new Rect(100, 300, 100, 100), "MainQ"))
            Managers.Packet.sendMainQuestEnding(1);
    }

    /// <summary>
    /// Time of the previous ChangeTime call, used to measure the gap to the next one.
    /// </summary>
    float lastChangeTime = 0;

    /// <summary>
    /// Adds a marker row to the packet log even when logging is off. The row is built as a sent
    /// packet of server type 1 with ID 0, so it also captures a stack trace. Its name is replaced
    /// with the type and the seconds since the previous call, for example "■GameHouse 3.25".
    /// </summary>
    public void ChangeTime(System.Type type)
    {
        PacketData pD = new PacketData(1, true, 0, 0);
        pD.strName = string.Format("■{0} {1:f2}", type.ToString(), Time.time - lastChangeTime);
        listPacketData.Add(pD);

        lastChangeTime = Time.time;
    }

    /// <summary>
    /// One row of the packet log. link pairs a sent packet with the received packet that PacketLog
    /// matched to it, and each side points at the other.
    /// </summary>
    public class PacketData
    {
        public float time;
        public string strName;
        public int ID;
        public PacketData link;
        public string stackTrace;

        public int serverType;
        public bool send;
        public byte id;
        public byte subid;

        public PacketData(int serverType, bool send, byte id, byte subid)
        {
            // Combined ID puts the main ID in the high byte and the sub ID in the low byte; for
            // example, id 3 and subid 5 give 0x0305 (773).
            this.ID = (id << 8) + subid;
            try
            {
                // Time.time may only be read on Unity's main thread; if construction happens
                // elsewhere, the catch leaves time at 0.
                time = UnityEngine.Time.time;
            }
            catch { }
            this.serverType = serverType;
            this.send = send;
            this.id = id;
            this.subid = subid;
            // Only server type 1 gets a name. The full combined ID is tried first, then the main
            // ID alone with the sub ID appended in hex, such as "Chat.0x05". When neither is
            // found, the name is empty.
            if (serverType == 1)
            {
                if (dicPacketIDG.ContainsKey(ID))
                    strName = dicPacketIDG[ID];
                else if (dicPacketIDG.ContainsKey(id))
                    strName = dicPacketIDG[id] + "0x" + subid.ToString("x2");
                else
                    strName = string.Empty;
            }
            else
            {
                strName = string.Empty;
            }
            // Sent packets record a call-site trace with file info. Frames without a file name are
            // skipped, as are frames whose path contains "UIDevelop", so the trace starts at the
            // code that sent the packet. Each kept frame is written as "File.cs:line".
            if (send)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                stackTrace = string.Empty;
                for (int i = 0; i < st.FrameCount; i++)
                {
                    System.Diagnostics.StackFrame sf = st.GetFrame(i);
                    if (sf == null) continue;
                    string path = sf.GetFileName();
                    if (path == null) continue;
                    if (-1 == path.IndexOf("UIDevelop"))
                    {
                        stackTrace += string.Format("{0}:{1}\n", Path.GetFileName(path), sf.GetFileLineNumber());
                    }
                }
            }
        }

        public override string ToString()
        {
            // Time right-aligned to width 5 with two decimals, "S" for server type 0 and "G"
            // otherwise, and the ID as four hex digits. Received rows are indented by 11 spaces
            // before the name, so an example sent row reads "12.50 G 0x0305 <name>".
            return string.Format("{0,5:f2} {3} 0x{4:x4} {1}{2}", time, send == true ? string.Empty : "           ", strName, serverType == 0 ? "S" : "G", ID);
        }
    }

    /// <summary>
    /// Name table keyed both by bare main ID and by combined ID. It is filled by SetPacketData and
    /// read by the PacketData constructor.
    /// </summary>
    public static Dictionary<int, string> dicPacketIDG = new Dictionary<int, string>();
    /// <summary>
    /// Logged packets in arrival order; the list keeps growing until the Clear button empties it.
    /// </summary>
    static List<PacketData> listPacketData = new List<PacketData>();

    /// <summary>
    /// Uses reflection over PacketID's members and keeps only fields. Each field's value is stored
    /// under its main ID with the group name plus a dot. For groups listed in the switch, every
    /// field of the matching sub-ID type is also stored under the combined ID as "SubType.Field".
    /// Existing keys are removed before adding, so repeated runs replace entries instead of
    /// throwing.
    /// </summary>
    public static void SetPacketData()
    {
        System.Type sType = typeof(PacketID);
        MemberInfo[] id0 = sType.GetMembers();

        foreach (MemberInfo id in id0)
        {
            if (id.MemberType != MemberTypes.Field) continue;

            System.Type idSub = null;
            switch (id.Name)
            {
                case "Character": idSub = typeof(CharacterSubID); break;
                case "MyInfo": idSub = typeof(MyInfoSubID); break;
                case "Quest": idSub = typeof(QuestSubID); break;
                case "UserINOUT": idSub = typeof(UserInOutSubID); break;
                case "Chat": idSub = typeof(ChatSubID); break;
                case "Item": idSub = typeof(ItemSubID); break;
                case "Schedule": idSub = typeof(ScheduleSubID); break;
                case "NpcInOut": idSub = typeof(NpcInOutSubID); break;
                case "Battle": idSub = typeof(BattleSubID); break;
                case "EventId": idSub = typeof(EventSubID); break;
                case "ObjectNpc": idSub = typeof(ObjectNpcSubID); break;
                case "Ending": idSub = typeof(EndingSubID); break;
                case "EndingBrowse": idSub = typeof(EndingBrowseSubID); break;
                case "StoreTran": idSub = typeof(StoreTranSubID); break;
                case "Festival": idSub = typeof(FestivalSubID); break;
                case "Friend": idSub = typeof(FriendSubID); break;
                case "Friend2": idSub = typeof(Friend2SubID); break;
                case "Rank": idSub = typeof(RankdSubID); break;
                case "System": idSub = typeof(SystemSubID); break;
                case "UpdateCharacter": idSub = typeof(UpdateCharacterSubID); break;
                // These group names, like any name not listed, get only the main-ID entry with no
                // sub-ID names.
                case "ZoneChange":
                case "GameStart":
                case "UserWarp":
                case "ReStart":
                case "UserMove":
                default:
                    break;
            }

            byte byteID = (byte)sType.GetField(id.Name).GetValue(null);
            if (dicPacketIDG.ContainsKey(byteID)) dicPacketIDG.Remove(byteID);
            dicPacketIDG.Add(byteID, id.Name + ".");
            // id
            if (idSub != null)
            {
                MemberInfo[] subID0 = idSub.GetMembers();
                foreach (MemberInfo subID in subID0)
                {
                    if (subID.MemberType != MemberTypes.Field) continue;

                    byte byteSubID = (byte)idSub.GetField(subID.Name).GetValue(null);

                    int packetID = (byteID << 8) + byteSubID;
                    if (dicPacketIDG.ContainsKey(packetID)) 
                        dicPacketIDG.Remove(packetID);
                    dicPacketIDG.Add(packetID, idSub.Name + "." + subID.Name);
                }
            }
        }
    }

    public static bool bPacketLog = false;

    /// <summary>
    /// Records a packet when logging is on, skipping the specific ID pairs below and every packet
    /// with main ID 23. For a received packet, the list is searched from the end for the most
    /// recent sent packet with the same combined ID that is not yet linked, and the two are linked
    /// to each other. The searched list already includes the new entry, but a received entry never
    /// matches because its send flag is false.
    /// </summary>
    public static void PacketLog(int serverType, bool send, byte id, byte subid)
    {
        if (!bPacketLog)
            return;

        // 로그를 받지 말자는 패킷
        if (id == 114 && subid == 36)
            return;
        if (id == 29 && subid == 2)
            return;
        if (id == 23)
            return;

        PacketData newPacketData = new PacketData(serverType, send, id, subid);
        listPacketData.Add(newPacketData);
        if (!send)
        {
            int ID = (id << 8) + subid;
            PacketData lastSendedPD = listPacketData.FindLast(sendPD =>
            {
                if (sendPD.send && sendPD.link == null && sendPD.ID == ID)
                {
                    sendPD.link = newPacketData;
                    newPacketData.link = sendPD;
                    return true;
                }
                return false;        
            });
        }

    }

    /// <summary>
    /// Index of the selected log row, or -1 when none is selected; addHeight is the extra height
    /// from gaps between time groups.
    /// </summary>
    int nPacketData = -1;
    int addHeight = 0;
    /// <summary>
    /// Draws every log row as a 26-pixel label-styled button. A row is green when it is linked, and
    /// a box marks the selected row. Clicking a row selects it, and a sent row's stack trace
    /// appears in a panel on the right.
    /// </summary>
    private void TabPacket(Rect rc2)
    {
        if (TouchEvent.Contains(rc2))
            pos -= TouchEvent.deltaPosition;

        Rect rc = new Rect(0, 0, 600, 26f);
        // The content height uses the addHeight from the previous draw, because the loop below
        // recomputes it only after BeginScrollView.
        pos = GUI.BeginScrollView(rc2, pos, new Rect(0, 0, rc2.width - 20, listPacketData.Count * rc.height + addHeight));

        addHeight = 0;
        float lastTime = 0;
        for (int i = 0; i < listPacketData.Count; i++)
        {
            PacketData p = listPacketData[i];
            // A gap of more than one second from the previous row inserts 10 pixels. For example,
            // times 0.5, 0.9 and 2.3 put a gap before the third row, and a first row later than 1
            // second also gets one.
            if (p.time - lastTime > 1f)
            {
                rc.y += 10f;
                addHeight += 10;
            }

            Rect rcButton = new Rect(rc);

            GUI.color = Color.white;

            if (p.link != null)
                GUI.color = Color.green;

            if (nPacketData == i)
                GUI.Box(rcButton, string.Empty);

            if (GUI.Button(rcButton, p.ToString(), GUI.skin.label))
            {
                nPacketData = i;
            }
            rc.y += rc.height;
            lastTime = p.time;
        }
        GUI.EndScrollView();

        GUI.color = Color.white;
        // Only sent rows carry a trace, so the panel is shown just for them.
        if (nPacketData != -1 && listPacketData[nPacketData].send)
        {
            GUI.Box(new Rect(500, 50, 600, rc2.height - 50), string.Empty);
            GUI.Label(new Rect(500, 50, 600, rc2.height - 50), listPacketData[nPacketData].stackTrace);
        }

        // The tint is set before the buttons, so the Log, Clear and Save buttons are yellow while
        // logging is on.
        if (bPacketLog)
            GUI.color = Color.yellow;
        else
            GUI.color = Color.white;

        if (GUI.Button(new Rect(1100, 100, 100, 50), "Log " + (bPacketLog ? "on" : "off")))
        {
            bPacketLog = !bPacketLog;
        }
        if (GUI.Button(new Rect(1100, 200, 100, 50), "Clear"))
        {
            listPacketData.Clear();
            nPacketData = -1;
        }

        // Writes one line per row, with a blank line wherever the next row is more than one second
        // later. Rows that have a stack trace get it appended after a tab, in quotes. The file
        // goes one folder above the data path, named "PacketLog " plus a yyyyMMddHHmmss timestamp.
        if (GUI.Button(new Rect(1100, 300, 100, 50), "Save Text"))
        {
            List<string> strList = new List<string>();
            for (int i = 0; i < listPacketData.Count; i++)
            {
                if (i != 0)
                {
                    if (listPacketData[i].time - listPacketData[i - 1].time > 1f)
                    {
                        strList.Add(string.Empty);
                    }
                }

                string strPacketData = listPacketData[i].ToString();
                if (listPacketData[i].stackTrace != null)
                {
                    strPacketData = strPacketData + "\t\"" + listPacketData[i].stackTrace + "\"";
                }
                strList.Add(strPacketData);
            }
            string strFilePath = UnityEngine.Application.dataPath + "/../PacketLog " + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
            File.WriteAllLines(strFilePath, strList.ToArray());
        }
    }
}
