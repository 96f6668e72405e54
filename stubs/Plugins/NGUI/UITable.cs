// Stand-in for NGUI's UITable: places its children by their widget bounds (columns, padding, direction) on Reposition.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public delegate void OnReposition();
	public enum Direction { Down, Up }
	public enum Sorting { None, Alphabetic }

	public int columns;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	public Vector2 padding = Vector2.zero;
	public OnReposition onReposition;

	protected UIPanel mPanel;
	protected bool mInitDone;
	protected bool mReposition;

	// Asks for a Reposition in the next LateUpdate.
	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	protected virtual void Init()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	protected virtual void Start()
	{
		Init();
		Reposition();
		enabled = false;
	}

	protected virtual void LateUpdate()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	protected void RepositionVariableSize(List<Transform> children)
	{
		float xOffset = 0f, yOffset = 0f;
		int cols = columns > 0 ? children.Count / columns + 1 : 1;
		int rows = columns > 0 ? columns : children.Count;
		Bounds[,] bounds = new Bounds[cols, rows];
		Bounds[] boundsRows = new Bounds[rows];
		Bounds[] boundsCols = new Bounds[cols];
		int x = 0, y = 0;
		foreach (Transform t in children)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 scale = t.localScale;
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);
			bounds[y, x] = b;
			boundsRows[x].Encapsulate(b);
			boundsCols[y].Encapsulate(b);
			if (++x >= columns && columns > 0) { x = 0; ++y; }
		}
		x = 0;
		y = 0;
		foreach (Transform t in children)
		{
			Bounds b = bounds[y, x], br = boundsRows[x], bc = boundsCols[y];
			Vector3 pos = t.localPosition;
			pos.x = xOffset + b.extents.x - b.center.x + b.min.x - br.min.x + padding.x;
			float shift = (b.max.y - b.min.y - bc.max.y + bc.min.y) * 0.5f - padding.y;
			if (direction == Direction.Down) pos.y = -yOffset - b.extents.y - b.center.y + shift;
			else pos.y = yOffset + b.extents.y - b.center.y - shift;
			xOffset += br.max.x - br.min.x + padding.x * 2f;
			t.localPosition = pos;
			if (++x >= columns && columns > 0)
			{
				x = 0;
				++y;
				xOffset = 0f;
				yOffset += bc.size.y + padding.y * 2f;
			}
		}
	}

	public virtual void Reposition()
	{
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}
		if (!mInitDone) Init();
		mReposition = false;
		List<Transform> list = UIGrid.Children(transform, hideInactive);
		if (sorting == Sorting.Alphabetic) list.Sort(UIGrid.SortByName);
		if (list.Count > 0) RepositionVariableSize(list);
		if (keepWithinPanel && mPanel != null)
		{
			mPanel.ConstrainTargetToBounds(transform, true);
			UIScrollView sv = mPanel.GetComponent<UIScrollView>();
			if (sv != null) sv.UpdateScrollbars(true);
		}
		if (onReposition != null) onReposition();
	}
}
