// Stand-in for NGUI's UIPanel: groups widgets (alpha, depth) and clips them to a region that scroll views move.
using UnityEngine;

public class UIPanel : UIRect
{
	[HideInInspector][SerializeField] float mAlpha = 1f;
	[HideInInspector][SerializeField] int mDepth;
	[HideInInspector][SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[HideInInspector][SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[HideInInspector][SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[HideInInspector][SerializeField] Vector2 mClipOffset = Vector2.zero;

	public BetterList<UIDrawCall> drawCalls = new BetterList<UIDrawCall>();

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	// Center x, y and size of the visible area in the panel's local space (the screen when not clipping).
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping != UIDrawCall.Clipping.None) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
			Vector2 size = GetViewSize();
			return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
		}
	}

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}

	// Bottom-left, top-left, top-right, bottom-right of the visible area in world space.
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
			Transform t = cachedTransform;
			return new Vector3[] { t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)), t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}

	// The offset that moves content spanning min..max (panel space) inside the visible area.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		Vector2 minArea = new Vector2(cr.x - hx, cr.y - hy), maxArea = new Vector2(cr.x + hx, cr.y + hy);
		if (mClipping == UIDrawCall.Clipping.SoftClip)
		{
			minArea += mClipSoftness;
			maxArea -= mClipSoftness;
		}
		return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
	}

	// Rebuilds the draw calls in NGUI; nothing is drawn here.
	public void Refresh() { }

	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, target);
		Vector3 offset = CalculateConstrainOffset(b.min, b.max);
		if (offset.sqrMagnitude <= 0f) return false;
		if (immediate)
		{
			target.localPosition += offset;
			SpringPosition sp = target.GetComponent<SpringPosition>();
			if (sp != null) sp.enabled = false;
		}
		else SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
		return true;
	}
}
