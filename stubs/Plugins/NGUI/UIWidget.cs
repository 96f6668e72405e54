// Stand-in for NGUI's UIWidget: colour, alpha, depth, size and pivot of a drawn element; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[HideInInspector][SerializeField] protected Color mColor = Color.white;
	[HideInInspector][SerializeField] protected Pivot mPivot = Pivot.Center;
	[HideInInspector][SerializeField] protected int mWidth = 100;
	[HideInInspector][SerializeField] protected int mHeight = 100;
	[HideInInspector][SerializeField] protected int mDepth;
	UIPanel mPanel;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }
	public Pivot rawPivot { get { return mPivot; } set { mPivot = value; } }

	// Changing the pivot keeps the widget where it is on screen, as NGUI does.
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			Vector3 before = worldCorners[0];
			mPivot = value;
			Vector3 after = worldCorners[0];
			Transform t = cachedTransform;
			float z = t.localPosition.z;
			t.position += new Vector3(before.x - after.x, before.y - after.y, 0f);
			Vector3 pos = t.localPosition;
			t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), z);
		}
	}

	// Left, bottom, right, top in local coordinates.
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 o = pivotOffset;
			float x0 = -o.x * width, y0 = -o.y * height;
			return new Vector4(x0, y0, x0 + width, y0 + height);
		}
	}

	public Vector3[] localCorners
	{
		get
		{
			Vector4 d = drawingDimensions;
			return new Vector3[] { new Vector3(d.x, d.y), new Vector3(d.x, d.w), new Vector3(d.z, d.w), new Vector3(d.z, d.y) };
		}
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; ++i) c[i] = cachedTransform.TransformPoint(c[i]);
			return c;
		}
	}

	public UIPanel panel { get { if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(cachedTransform); return mPanel; } }

	public bool isVisible { get { return enabled && cachedGameObject.activeInHierarchy && finalAlpha > 0.001f; } }

	public void ParentHasChanged() { mPanel = null; }

	public virtual void MakePixelPerfect()
	{
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 ls = t.localScale;
		t.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}
}
