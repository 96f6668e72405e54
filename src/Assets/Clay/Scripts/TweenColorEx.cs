/*
 * Tweens colour on a tk2d sprite, or on an NGUI widget when there is no sprite; Begin starts from
 * the current colour. With neither, reading gives white and writing does nothing.
 */
using UnityEngine;

// TweenColor 의 tk2d 스프라이트 판 (없으면 NGUI 위젯)
public class TweenColorEx : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	tk2dBaseSprite mSprite;
	UIWidget mWidget;

	public Color value
	{
		get
		{
			Cache();
			if (mSprite != null) return mSprite.color;
			if (mWidget != null) return mWidget.color;
			return Color.white;
		}
		set
		{
			Cache();
			if (mSprite != null) mSprite.color = value;
			else if (mWidget != null) mWidget.color = value;
		}
	}

	void Cache()
	{
		// Looks up only while neither component was found, so a missing one is retried on each
		// access.
		if (mSprite == null && mWidget == null)
		{
			mSprite = GetComponent<tk2dBaseSprite>();
			mWidget = GetComponent<UIWidget>();
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}

	public static TweenColorEx Begin(GameObject go, float duration, Color color)
	{
		TweenColorEx comp = UITweener.Begin<TweenColorEx>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.FinishIfInstant();
		return comp;
	}
}
