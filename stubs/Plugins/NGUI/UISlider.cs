// Stand-in for NGUI's UISlider with the project's additions (numbers, SetNumber): a progress bar that can show an absolute count within its level; a drag moves it.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : UIProgressBar
{
	// Level thresholds as the callers fill them: 0, the max of level 1, the max of level 2, ...
	public List<int> numbers;

	float mTarget = -1f;

	// Shows how far absolute is into its level; with animate the bar moves there over frames.
	public void SetNumber(int absolute, bool animate = false)
	{
		float v = Fraction(absolute);
		if (animate && NGUITools.GetActive(this)) mTarget = v;
		else
		{
			mTarget = -1f;
			value = v;
		}
	}

	float Fraction(int absolute)
	{
		if (numbers == null || numbers.Count < 2) return value;
		for (int i = 1; i < numbers.Count; ++i)
		{
			if (absolute >= numbers[i]) continue;
			int low = numbers[i - 1];
			return numbers[i] > low ? Mathf.Clamp01((float)(absolute - low) / (numbers[i] - low)) : 0f;
		}
		return 1f;
	}

	// A finger pressed on the thumb (the foreground's end at the value) moves it along: the drag's pixels over the foreground's width.
	void OnDrag(Vector2 delta)
	{
		if (foregroundWidget != null) value = mValue + delta.x / foregroundWidget.width;
	}

	void Update()
	{
		if (mTarget < 0f) return;
		float step = RealTime.deltaTime * 2f, now = value;
		value = Mathf.Abs(mTarget - now) <= step ? mTarget : now + Mathf.Sign(mTarget - now) * step;
		if (value == mTarget) mTarget = -1f;
	}
}
