// Stand-in for NGUI's UIProgressBar: a value 0..1 (optionally in steps) shown by the foreground widget; onChange runs on change.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[HideInInspector][SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value) return;
			ForceUpdate();
			if (current == null && NGUITools.GetActive(this))
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	protected virtual void Start() { ForceUpdate(); }

	// A filled sprite shows the value as its fill amount.
	public virtual void ForceUpdate()
	{
		UISprite sp = foregroundWidget as UISprite;
		if (sp != null && sp.type == UISprite.Type.Filled) sp.fillAmount = value;
	}
}
