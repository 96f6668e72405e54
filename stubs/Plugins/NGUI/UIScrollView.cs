// Stand-in for NGUI's UIScrollView: moves its panel's content (transform and clip offset) by drags and drag amounts, kept within bounds.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public delegate void OnDragFinished();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragFinished onDragFinished;

	UIPanel mPanel;
	Bounds mBounds;
	bool mCalculatedBounds;
	bool mPressed;
	bool mDragStarted;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	// The widgets' bounds in this object's local space (cached until UpdateScrollbars(true) or ResetPosition).
	public Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }

	// With disableDragIfFits, content that fits inside the clip region does not move.
	bool shouldMove
	{
		get
		{
			if (!disableDragIfFits) return true;
			Vector4 clip = panel.finalClipRegion;
			Bounds b = bounds;
			float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
			return b.min.x < clip.x - hx || b.max.x > clip.x + hx || b.min.y < clip.y - hy || b.max.y > clip.y + hy;
		}
	}

	/// <summary>
	/// This only drops the cached bounds; NGUI's version also sets the values of the attached
	/// horizontal and vertical scroll bars, which this class does not have.
	/// </summary>
	public void UpdateScrollbars(bool recalculateBounds) { if (recalculateBounds) mCalculatedBounds = false; }

	public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal) constraint.x = 0f;
		if (!vertical) constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			Vector3 pos = transform.localPosition + constraint;
			SpringPanel.Begin(panel.gameObject, new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z), 13f);
		}
		else MoveRelative(constraint);
		return true;
	}

	void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	// Scrolls so that the content's x (0 left .. 1 right) and y (0 top .. 1 bottom) meet the view's edges.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x;
			right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y;
			top += panel.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally) pos.x += clip.x - ox;
			if (canMoveVertically) pos.y += clip.y - oy;
			transform.localPosition = pos;
		}
		if (canMoveHorizontally) clip.x = ox;
		if (canMoveVertically) clip.y = oy;
		Vector4 cr = panel.baseClipRegion;
		panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
	}

	// Shows the content from its contentPivot corner.
	public void ResetPosition()
	{
		if (!NGUITools.GetActive(this)) return;
		mCalculatedBounds = false;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed)
		{
			mDragStarted = false;
			DisableSpring();
			return;
		}
		if (!mDragStarted) return;
		mDragStarted = false;
		if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
		if (onDragFinished != null) onDragFinished();
	}

	// Moves the content by a drag delta (UI units) along the allowed axes.
	public void Drag(Vector2 delta)
	{
		// NGUI projects the touch onto the panel's plane to find the move and keeps momentum going
		// after release for the Momentum effects; here the delta moves the content once, and all
		// motion stops on release apart from the spring back.
		if (!mPressed || !shouldMove) return;
		mDragStarted = true;
		Vector3 offset = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		if (movement == Movement.Custom) offset = new Vector3(delta.x * customMovement.x, delta.y * customMovement.y, 0f);
		MoveRelative(offset);
		if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
	}
}
