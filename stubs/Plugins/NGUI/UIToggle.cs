// Stand-in for NGUI's UIToggle: a checkbox or, with a group, a radio button; a click flips it and onChange runs.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public UIWidget activeSprite;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted;

	// Before Start this sets startsActive; in a group, only optionCanBeNone lets a toggle be switched off directly.
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	protected virtual void OnEnable() { list.Add(this); }

	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	protected virtual void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			foreach (UIToggle tog in list.ToArray())
				if (tog != this && tog != null && tog.group == group) tog.Set(false);
		}
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}
