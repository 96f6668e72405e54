/*
 * Manages modal message boxes and timed notices as a static stack of windows built on UIWindow.
 * sOpen and sNotice create a box, fill it through MessageData or NoticeData, and append it to
 * sDatas. sOnGUI must be called on every GUI pass: it drops boxes that are inactive with no fade
 * running, stacks notices vertically, and draws each box on top. It then swallows mouse presses
 * that fall outside the last box. A button press or an expired timer reports okey (1) or cancel
 * (2) to the caller's callback and deactivates the box.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIMessageBox : UIWindow
{
    public delegate void FunctionMessageBox(int id, UIMessageBox uiMessageBox);

    public enum MessageBoxType
    {
        none = 0,
        okey = 1,
        cancel = 2,
        notice = 4,
        /// <summary>
        /// Flag values, so okeycancel is 3.
        /// </summary>
        okeycancel = okey | cancel,
    }

    const int WindowID = 1000000;
    public string text;
    public object data;
    FunctionMessageBox funcMessageBox;
    public Rect[] btn = new Rect[3];
    MessageBoxType type;
    public string[] btnName = new string[] { string.Empty, string.Empty };

    public UIMessageBox(int id)
    {
        fade = Fade.None;
        this.id = id;
        skinFilename = "Skin/Common/CommonSkin";
        oriRc = new Rect(0, 0, 600, 400);
        anchor = WindowAnchor.Center;

        btn[0] = new Rect(0, 0, 170, 80);
        btn[1] = new Rect(0, 0, 170, 80);
        btn[2] = new Rect(0, 0, 170, 80);
        // In the 600x400 box every button is centred at y = 400 - (40 + 30) = 330. The single
        // button sits in the middle at x 300, okey on the right at x 400, and cancel on the left
        // at x 200.
        btn[0].center = new Vector2(300, oriRc.height - (btn[0].height / 2 + 30));
        btn[1].center = new Vector2(400, oriRc.height - (btn[2].height / 2 + 30));
        btn[2].center = new Vector2(200, oriRc.height - (btn[1].height / 2 + 30));
        Rerect();
    }
    public static List<UIMessageBox> sDatas = new List<UIMessageBox>();

    public override void Rerect()
    {
        style = skin.window;
        base.Rerect();

        rcPadding.xMin += 30;
        rcPadding.xMax -= 30;
        // The text area stops at the top of the buttons: 330 - 40 = 290.
        rcPadding.yMax = btn[0].y;
    }

    public override void SubDraw(int id)
    {
        GUI.skin = skin;

        if (type == MessageBoxType.notice)
        {
            // Notices are not drawn while a level is loading, but they stay in the list.
            if (AssetBundleManager.Instance.IsLoadingLevel)
            {
                return;
            }
            GUI.Label(new Rect(0f, 0, oriRc.width, oriRc.height), text, skin.GetStyle("center"));
            return;
        }

        GUI.Box(rcPadding, text);

        string timer = string.Empty;
        // Rounds the remaining time for the label, so 4.6 shows as "(5)". A timer of -1 (no timer)
        // adds no suffix.
        int intTimerEvent = Mathf.RoundToInt(timerEvent);
        if (intTimerEvent > 0)
        {
            timer = string.Format("({0})", intTimerEvent);
        }

        switch (type)
        {
            case MessageBoxType.okey:
            case MessageBoxType.cancel:
                if (GUI.Button(new Rect(btn[0]), btnName[0] + timer))
                {
                    Managers.Audio.PushButtonSnd();
                    // The single button reports the box's own type: 1 for okey, 2 for cancel.
                    FuncMessageBox((int)type);
                    active = false;
					
					// Clearing fade after deactivation cancels any fade-out that the active setter
					// started. The box then meets the removal test in sOnGUI on the next pass.
					fade = Fade.None;
					fAlpha = 0;
                }
                break;
                
            case MessageBoxType.okeycancel:
                if (GUI.Button(new Rect(btn[1]), btnName[0]))
                {
                    Managers.Audio.PushButtonSnd();
                    FuncMessageBox((int)MessageBoxType.okey);
                    active = false;
					
					fade = Fade.None;
					fAlpha = 0;
                }

                if (GUI.Button(new Rect(btn[2]), btnName[1] + timer))
                {
                    Managers.Audio.PushButtonSnd();
                    FuncMessageBox((int)MessageBoxType.cancel);
                    active = false;
					
					fade = Fade.None;
					fAlpha = 0;
                }
                break;
        }
    }

    public void MessageData(string title, string text, FunctionMessageBox func, int time, MessageBoxType type, params string[] btnName)
    {
        content = new GUIContent(title);
        this.text = text;
        this.type = type;
        funcMessageBox = func;
        // A time of 0 becomes -1, which means no countdown. The label suffix appears only for
        // values above 0.
        timerEvent = time == 0 ? -1 : time;
        funcTimerEvent = FuncTimerEvent;

        if (btnName.Length > 0)
        {
            // At most two custom labels are used, and any extra ones are ignored. A button with no
            // label given keeps its earlier text, which starts as an empty string.
            for (int i = 0; i < btnName.Length && i < 2; i++)
                this.btnName[i] = btnName[i];
        }
        else
        {
            switch (type)
            {
                case MessageBoxType.okey: this.btnName[0] = StringDefine.Get(14); break;
                case MessageBoxType.cancel: this.btnName[0] = StringDefine.Get(72); break;
                case MessageBoxType.okeycancel:
                    this.btnName[0] = StringDefine.Get(14);
                    this.btnName[1] = StringDefine.Get(72);
                    break;
            }
        }
    }

    public void NoticeData(string text)
    {
        NoticeData(text, 5.0f);
    }

    public void NoticeData(string text, float time)
    {
        type = MessageBoxType.notice;
        this.text = text;
        timerEvent = time;
        funcTimerEvent = FuncTimerEvent;
        // A notice is a 1280x35 strip with centred text. The base Rerect is called because the
        // override would set the style back to skin.window and shrink the padding for buttons.
        oriRc = new Rect(0, 0, 1280, 35);
        style = skin.GetStyle("center");
        base.Rerect();
    }

    /// <summary>
    /// Runs when the countdown ends. okey reports 1; cancel and okeycancel report cancel (2); a
    /// notice reports nothing and just closes.
    /// </summary>
    void FuncTimerEvent(int id)
    {
        switch (type)
        {
            case MessageBoxType.okey: FuncMessageBox((int)MessageBoxType.okey); break;
            case MessageBoxType.cancel:
            case MessageBoxType.okeycancel: FuncMessageBox((int)MessageBoxType.cancel); break;
        }
        active = false;
    }

    public void FuncMessageBox(int id)
    {
        if (funcMessageBox != null) funcMessageBox(id, this);
    }

    public static int sGetWindowID()
    {
        // The id is 1000000 + seconds*1000 + milliseconds*10, in the range 1000000 to 1068990.
        // Example: 12 s 345 ms gives 1015450. The loop then probes that id through id+9 and takes
        // the first one no open box uses. If all ten are taken, it returns the base id.
        int id = WindowID + (DateTime.Now.Second * 1000 + DateTime.Now.Millisecond * 10);
        for (int i = 0; i < 10; i++)
        {
            bool bFind = false;
            foreach (UIMessageBox d in sDatas)
                if (d.id == id + i) { bFind = true; break; }

            if (!bFind) { id += i; break; }
        }
        return id;
    }

    public static void sClear()
    {
        sDatas.Clear();
    }

    public static UIMessageBox sPreMessageBox()
    {
        if (sDatas.Count == 0)
            return null;

        return sDatas[sDatas.Count - 1];
    }

    public static int sOpen(string title, string text)
    {
        return sOpen(title, text, null, 0, MessageBoxType.okey);
    }

    public static int sOpen(string title, string text, FunctionMessageBox func, int time, MessageBoxType type, params string[] btnName)
    {
        // A request with the same text as the newest box reuses that box and returns its id,
        // instead of opening a duplicate. Only the last box is checked.
        UIMessageBox pre = sPreMessageBox();
        if (pre != null)
        {
            if (pre.text == text) return pre.id;
        }

        UIMessageBox d = new UIMessageBox(sGetWindowID());
        d.MessageData(title, text, func, time, type, btnName);
        sDatas.Add(d);
        return d.id;
    }

    public static int sNotice(string text, float time)
    {
        UIMessageBox d = new UIMessageBox(sGetWindowID());
        d.NoticeData(text, time);
        sDatas.Add(d);
        return d.id;
    }

    public static void sRerect()
    {
        foreach (UIMessageBox d in sDatas)
            d.Rerect();
    }

    public static void sOnGUI()
    {
        if (sDatas.Count == 0) return;
        // Stepping i back after RemoveAt keeps the next box from being skipped when the list
        // shifts down.
        for (int i = 0; i < sDatas.Count; i++)
        {
            if (sDatas[i].active == false && sDatas[i].fade == Fade.None)
            {
                sDatas.RemoveAt(i);
                i--;
            }
        }

        if (sDatas.Count == 0) return;
        int notice = 0;
        foreach (UIMessageBox d in sDatas)
        {
            if (d.type == MessageBoxType.notice)
            {
                // Notices stack downward from y 150 in 25-pixel steps: 150, 175, 200, and so on.
                d.rc.y = 150 + notice * 25;
                notice++;
            }

            // Each box is raised and focused on every pass in list order, so the newest box ends
            // on top.
            d.bFrontWindow = d.bFocusWindow = true;
            d.Window();
        }

        if (Event.current.type == EventType.MouseDown || Event.current.type == EventType.MouseUp)
        {
            // Mouse presses outside the topmost box are consumed, so GUI code that runs after this
            // sees them as used. This makes the box modal.
            if (!sDatas[sDatas.Count - 1].rc.Contains(Event.current.mousePosition))
            {
                Event.current.Use();
            }
        }
    }
}
