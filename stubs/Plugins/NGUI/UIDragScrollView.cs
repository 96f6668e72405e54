// Stand-in for NGUI's UIDragScrollView: passes presses and drags on an item to the scroll view holding it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView Find()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		return scrollView;
	}

	protected void OnPress(bool pressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && Find() != null) scrollView.Press(pressed);
	}

	protected void OnDrag(Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && Find() != null) scrollView.Drag(delta);
	}
}
