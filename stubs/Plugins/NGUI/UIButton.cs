// Stand-in for NGUI's UIButton (with its UIButtonColor part): state colours and sprites of the target, onClick delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public static UIButton current;

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public string hoverSprite, pressedSprite, disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected State mState = State.Normal;
	protected bool mInitDone;
	protected UIWidget mWidget;
	protected UISprite mSprite;
	protected Color mDefaultColor;
	protected string mNormalSprite;

	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mDefaultColor; }
		set { if (!mInitDone) OnInit(); mDefaultColor = value; if (mState == State.Normal) SetColor(value); }
	}

	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set { if (!mInitDone) OnInit(); mNormalSprite = value; if (mState == State.Normal) SetSprite(value); }
	}

	// Enabled with an enabled collider (or with no collider at all); setting it switches the collider and the state.
	public virtual bool isEnabled
	{
		get
		{
			// Without a collider this gives true, unlike NGUI's UIButton, which needs an enabled
			// collider.
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		mSprite = mWidget as UISprite;
		if (mWidget != null) mDefaultColor = mWidget.color;
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
	}

	protected virtual void Awake() { if (!mInitDone) OnInit(); }

	protected virtual void OnEnable() { SetState(isEnabled ? State.Normal : State.Disabled, true); }

	protected virtual void OnDisable() { if (mInitDone && tweenTarget != null) SetState(State.Normal, true); }

	protected virtual void OnHover(bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false); }

	protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		SetState(shouldBeEnabled ? State.Normal : State.Disabled, immediate);
	}

	/// <summary>
	/// The state colour is set at once and immediate is ignored; NGUI's UIButtonColor fades to it
	/// with a TweenColor unless immediate is true.
	/// </summary>
	public virtual void SetState(State state, bool immediate)
	{
		if (!mInitDone) OnInit();
		mState = state;
		switch (state)
		{
			case State.Hover: SetColor(hover); SetSprite(hoverSprite); break;
			case State.Pressed: SetColor(pressed); SetSprite(pressedSprite); break;
			case State.Disabled: SetColor(disabledColor); SetSprite(disabledSprite); break;
			default: SetColor(mDefaultColor); SetSprite(mNormalSprite); break;
		}
	}

	void SetColor(Color c) { if (mWidget != null) mWidget.color = c; }

	// An unset state sprite falls back to the normal one, as NGUI does.
	void SetSprite(string sp)
	{
		if (mSprite == null) return;
		if (string.IsNullOrEmpty(sp)) sp = mNormalSprite;
		if (!string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
	}
}
