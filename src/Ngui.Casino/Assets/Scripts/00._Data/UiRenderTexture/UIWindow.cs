/*
 * Base class for immediate-mode GUI windows. The owner must call Window() on every GUI pass. Each
 * call moves the fade alpha by 0.1, runs Start once after each activation, and draws through
 * GUI.Window into MainDraw, then SubDraw. It brings the window to the front and gives it focus on
 * the first draw after each activation, and also whenever bFrontWindow or bFocusWindow is set.
 * Subclasses override SubDraw, Rerect and the hook methods, and the active setter drives fade-in
 * and fade-out when fadeAffect is true.
 */
using UnityEngine;

public class UIWindow
{
	public enum Fade { None, In, Out, Color }

	public int			id;
	public string		skinFilename = string.Empty;
	public GUISkin		skin;

    private bool _active = true;

    public Rect			rcFocus;
	public Rect			oriRc;
	public Rect			rc;
	public Rect			rcPadding;
	public WindowAnchor	anchor;

    public GUI.WindowFunction funcEvent;
    public GUI.WindowFunction funcTimerEvent;

    public Fade fade = Fade.In;
	public bool	fadeAffect;
	public float fAlpha;

	public GUIStyle style		= GUIStyle.none;
	public GUIContent content	= new GUIContent(string.Empty);

	GUI.WindowFunction func;
	bool bDraw;
	public Color color = Color.white;
    public bool bFocusEnable = true;
    public bool bForceDontFrontWindow;
	public bool bFrontWindow;
	public bool bFocusWindow;
    public Vector2 mouseDownPosition;

	/// <summary>
	/// Time left on a countdown. -1 means no countdown, and funcTimerEvent is the handler meant for
	/// when it runs out.
	/// </summary>
	public float timerEvent = -1.0f;

	/// <summary>
	/// A time of open key. input to supject. if openkey'll be KeyCode.Z
	/// </summary>
	public KeyCode openKey;

    public UIWindow()
    {

    }

    public UIWindow(int id, GUISkin skin, float width, float height, WindowAnchor anchor)
    {
        this.id = id;
        this.skin = skin;
        this.anchor = anchor;
        // Centres the window on a 1280x720 layout. Example: 600x400 gives x = 680 >> 1 = 340 and y
        // = 320 >> 1 = 160.
        this.oriRc = new Rect((int)(1280f - width) >> 1, (int)(720f - height) >> 1, width, height);
        Rerect();
    }

    public UIWindow(int id, GUISkin skin, Rect r, WindowAnchor anchor)
    {
        this.id = id;
        this.skin = skin;
        this.anchor = anchor;
        this.oriRc = new Rect(r.x, r.y, r.width, r.height);
        Rerect();
    }

    bool _start = true;
    bool _startOld = true;
    public bool active
    { 
		get { 
			return _active;
		}
		set {
            // The Active hook runs on every assignment, even when the value does not change.
            Active(value);
            if (_active != value)
            {
                _active = value;
                if (_active)
                {
                    if (fadeAffect)
                    {
                        fade = Fade.In;
                        fAlpha = 0;
                    }
                    // Resetting both start flags makes the next Window call run Start again and
                    // bring the window to the front with focus.
                    _startOld = _start = true;
                }
                else
                {
                    if (fadeAffect)
                    {
                        fade = Fade.Out;
                        fAlpha = 1;
                    }
                }
            }
        }
    }

	public void Window()
	{
		Window(false);
	}

	public void Window(bool bForce)
	{
		if (openKey != KeyCode.None)
		{
			if (Event.current.Equals(Event.KeyboardEvent(openKey.ToString())))
				OpenKey();
		}

		bDraw = false;
		// An inactive window keeps drawing while it fades out.
		if (active || fade == Fade.Out)
		{
			if (fade != Fade.None)
			{
				switch (fade)
				{
					case Fade.In:
						// The step is 0.1 per call, not per second. A fade-in from 0 passes 1
						// after about 11 calls and is then clamped.
						fAlpha += 0.1f;
						if (fAlpha > 1)
							fade = Fade.None;
						break;
					case Fade.Out:
						fAlpha -= 0.1f;
						if (fAlpha < 0)
							fade = Fade.None;
						break;
				}

				fAlpha = Mathf.Clamp(fAlpha, 0, 1);
				color.a = fAlpha;
				GUI.color = color;
			}

			GUISkin prev = GUI.skin;
			if (skin != null) GUI.skin = skin;

			_Start();
			BeforeDraw();

			Rect r;
			if (style != GUIStyle.none)
				r = GUI.Window(id, rc, MainDraw, content, style);
			else
				r = GUI.Window(id, rc, MainDraw, content);

			bDraw = true;
			AfterDraw();

			// The colour and skin are restored so later GUI code is not tinted by this window's
			// fade.
			GUI.color = Color.white;
			GUI.skin = prev;

			// IsFirstStart is true only in the call where _Start has just run Start.
			if (IsFirstStart() || bFrontWindow)
			{
                if (!bForceDontFrontWindow)
                {
                    bFrontWindow = false;
                    GUI.BringWindowToFront(id);
                }
			}

            if (IsFirstStart() || bFocusWindow)
			{
				bFocusWindow = false;
                if (bFocusEnable)
                {
                    GUI.FocusWindow(id);
                }
			}
		}
		// SubWindow is called even when the window itself was not drawn.
		SubWindow();
	}

	public void Window(GUI.WindowFunction func)
	{
		this.func = func;
		Window();
	}

	void MainDraw(int id)
	{
		// Drawing is skipped on Layout events, so SubDraw runs only on events such as Repaint and
		// mouse input.
		if (Event.current.type == EventType.Layout)
			return;
			
		SubDraw(id);
		// Mouse events that reach the window are consumed so they do not pass through to the GUI
		// beneath it.
		if (Event.current.isMouse) Event.current.Use();
	}

	public virtual void SubDraw(int id)
	{
		if (func != null)
			func(id);
	}

	public virtual void OpenKey()
	{
		active = !active;
	}

	private void _Start()
	{
		// _startOld keeps the flag's value from before this call. IsFirstStart compares the two to
		// detect the call in which Start ran.
		_startOld = _start;
		if (_start)
		{
			_start = false;
			Start();
		}
	}

    public bool IsFirstStart()
    {
        // True only when _start has just changed from true to false. On the next Window call
        // _startOld is also false, so this becomes false.
        bool bStart = !_start && _startOld;
        if (bStart)
            LastStart();
        return bStart;
    }

	public bool IsDraw()
	{
		return bDraw;
	}

	public virtual void BeforeDraw()
	{}

	public virtual void AfterDraw()
	{}
	
	public virtual void SubWindow()
	{}

	public virtual void Active(bool bActive)
	{}

	public virtual void Start()
	{
	}

	public virtual void LastStart()
    {
    }

	public virtual bool IsNew()
	{
		return false;
	}

	public void SetFadeIn()
	{
		fade = Fade.In;
	}

	public void SetFadeOut()
	{
		fade = Fade.Out;
	}

    public void SetFadeNone()
    {
        fade = Fade.None;
    }

    public bool isFade()
    {
        return (fade != Fade.None);
    }

	public virtual void Rerect()
    {
		rc = new Rect(oriRc);
		if (style != null)
           rcPadding = style.padding.Remove(new Rect(0, 0, rc.width, rc.height));
        rcFocus = rc;
	}

	public void RePostion(float orix, float oriy)
    {
		RePostion(orix, oriy, anchor);
	}

	public void RePostion(float orix, float oriy, WindowAnchor anchor)
    {
		// Only x, y and rc are updated. rcPadding and rcFocus keep their earlier values.
		oriRc.x = orix;
		oriRc.y = oriy;
        rc = new Rect(oriRc);
	}

    public void FuncEvent(int id)
    {
        if (funcEvent != null)
            funcEvent( id );
    }
}
