/*
 * Lays out the child transforms of its object in a grid. Children are gathered, optionally
 * skipping inactive ones and sorting by name, then measured by their widget bounds and placed row
 * by row or column by column according to _columns, _rows and direction. Reposition only does the
 * layout after Start; earlier calls set repositionNow, which LateUpdate picks up. After layout it
 * refreshes an enclosing scroll view, or else constrains to the panel, when keepWithinPanel found
 * one, and then invokes onReposition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Simple table that can position its child widgets based on the order of their appearance.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Table")]
[ExecuteInEditMode]
public class UITableEx : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Direction
	{
		Down,
		Up,
		RightDown,
		RightUp,
		LeftDown,
		LeftUp,
	}


	/// <summary>
	/// _columns wins when positive: children fill across and wrap into new rows. Otherwise a
	/// positive _rows fills downward and wraps into new columns, and with both zero every child
	/// sits in one row.
	/// </summary>
	public int _columns = 0;    // 보여줄 열 수
	public int _rows = 0;   // 보여줄 행 수

	public Direction direction;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool keepWithinPanel = false;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow = false;
	public OnReposition onReposition;

	UIPanel mPanel;
	UIScrollView mDrag;
	List<Transform> mChildren = new List<Transform>();
	bool mStarted = false;

	/// <summary>
	/// Compares two children by name.
	/// </summary>

	public static int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }

	/// <summary>
	/// Returns an alphabetically sorted list of children.
	/// </summary>

	public List<Transform> children
	{
		get
		{
			// The list is only rebuilt while empty, so Reposition clears it first to force a fresh
			// scan; otherwise the earlier result is returned unchanged.
			if (mChildren.Count == 0)
			{
				Transform myTrans = transform;

                // 자식들 Scan
                mChildren.Clear();
                for (int i = 0; i < myTrans.childCount; ++i)
                {
                    Transform t = myTrans.GetChild(i);
                    if (t && t.gameObject)
                    {
                        // 비활성화 상태를 보이지 않는다를 켜짐
                        if (!hideInactive || NGUITools.GetActive(t.gameObject))
                        {
                            mChildren.Add(t);
                        }
                    }
                }
                // 정렬 하기
                if (sorted) 
                    mChildren.Sort(UITableEx.SortByName);
			}
			return mChildren;
		}
	}

	/// <summary>
	/// Reposition the children.
	/// </summary>
	private void RepositionVariableSize (List<Transform> children)
	{
        float w = 0f;
        float h = 0f;

        int cols = 0;
        int rows = 0;
        if (_columns > 0)// -- 보여줄 열 수정
        {
            // One extra row is always allocated, e.g. 7 children with _columns 3 gives rows 3, so
            // the arrays cover a partly filled last row.
            rows = (children.Count / _columns) + 1;
            cols = _columns;
        }
        else if (_rows > 0) // -- 보여줄 행 수정
        {
            rows = (children.Count / _rows) + 1;
            cols = _rows;
        }
        else//-- 하나의 행으로 보여줌
        {
            rows = 1;
            // With both counts zero there is a single row as wide as the child count; Reposition
            // only calls here when that count is at least one.
            cols = children.Count;
        }
     

        Bounds[,] bounds;
        Bounds[] boundsRows, boundsCols;

        // _columns =2
        // ------|열-----|1|---|2|
        // 행
        // |      |-Bounds-------|
        // |1|    |  0  |  1  |  |
        // |      |-----------   |
        // |2|    |  0  |  1  |  |
        // |      |              |
        // |      | ----------   |
        // |      |  0  |  1  |  |
        // |3|    |-------------|
        
        // row or column 방향으로 그려지는 방향이 다르다



        if (_columns > 0 || (_columns == 0 && _rows == 0))
        {
            // In column-major mode nRow counts up to _rows and nCol counts the wraps, so the
            // dimensions are swapped to keep bounds[nRow, nCol] and both per-line arrays in range.
            bounds = new Bounds[rows, cols];
            boundsRows = new Bounds[cols];
            boundsCols = new Bounds[rows];
        }
        else
        {
            bounds = new Bounds[cols, rows];
            boundsRows = new Bounds[rows];
            boundsCols = new Bounds[cols];
        }


        // 아이템들 모두 보여야 됨...으로 사이즈를 계산
        int nRow = 0;
        int nCol = 0;
        // The first pass measures each child scaled by its local scale, storing it per cell and
        // growing boundsRows per nCol and boundsCols per nRow. The second pass can then align each
        // item against the combined extents of its line.
        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
            Vector3 scale = t.localScale;
            b.min = Vector3.Scale(b.min, scale);
            b.max = Vector3.Scale(b.max, scale);

            boundsRows[nCol].Encapsulate(b);
            boundsCols[nRow].Encapsulate(b);
            bounds[nRow, nCol] = b;

            if (_columns > 0 || (_columns == 0 && _rows == 0))
            {
                // The _columns > 0 test stops the single-row mode from ever wrapping, so nCol
                // simply runs up to Count - 1.
                if ((++nCol) >= _columns && _columns > 0)
                {
                    nCol = 0;
                    nRow++;
                }
            }
            else
            {
                if ((++nRow) >= _rows && _rows > 0)
                {
                    nRow = 0;
                    nCol++;
                }
            }

        }

        nRow = 0;
        nCol = 0;
        // The second pass replays the same cell walk and places each child, advancing the running
        // offsets w and h.
        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];
            Bounds b = bounds[nRow, nCol]; // 현재 항목 위치
            Bounds br = boundsRows[nCol]; // 해당 경로 전체 
            Bounds bc = boundsCols[nRow];// 해당 행 전체
            

            Vector3 localPos = t.localPosition;

            if (direction == Direction.Down ||
                direction == Direction.RightDown ||
                direction == Direction.LeftDown)
            {

                // Shifting by extents minus center puts the item's edge, not its pivot, at the
                // running offset w, and y does the same downward from h.
                localPos.x = w + b.extents.x - b.center.x;
                localPos.y = -h - b.extents.y - b.center.y;
                // ys is half the gap between the item's height and its line's height, minus
                // padding. E.g. a 40-high item in a 60-high line with padding.y 5 gives ys = -15,
                // which moves it 15 down in the Down and RightDown cases.
                float ys = ((b.max.y - b.min.y) - (bc.max.y - bc.min.y))*0.5f - padding.y;

                if (direction == Direction.LeftDown)
                {
                    localPos.y -= ys;
                    // The left directions mirror x so items grow leftward from -w.
                    localPos.x = -w - b.extents.x - b.center.x;
                    localPos.x -= (b.min.x - br.min.x + padding.x);
                }
                else
                {
                    localPos.y += ys;
                    localPos.x += (b.min.x - br.min.x + padding.x);
                }

                
            }
            else if (direction == Direction.Up ||
                direction == Direction.RightUp ||
                direction == Direction.LeftUp)
            {
                localPos.x = w + b.extents.x - b.center.x;
                localPos.y = h + b.extents.y - b.center.y;
                float ys = ((b.max.y - b.min.y) - (bc.max.y - bc.min.y)) * 0.5f - padding.y;

                if (direction == Direction.LeftUp)
                {
                    localPos.y -= ys;
                    localPos.x = -w - b.extents.x - b.center.x;
                    localPos.x -= (b.min.x - br.min.x + padding.x);
                }
                else
                {
                    localPos.y += ys;
                    localPos.x += (b.min.x - br.min.x + padding.x);
                }
            }

            // Row-major mode steps right by the width of the item's nCol bounds plus padding on
            // both sides; column-major mode steps down by that bounds' height instead.
            if (this._columns > 0 || (_columns == 0 && _rows == 0))
                w += (br.max.x - br.min.x) + padding.x * 2f;
            else
                h += (br.max.y - br.min.y) + padding.y * 2f;

            t.localPosition = localPos;

            // 그려지는 방향에 따라 다르게 적용됨
            if (this._columns > 0 || (_columns == 0 && _rows == 0))
            {
                // On a wrap, w returns to the line start and h drops by the finished row's height
                // plus double padding, so the next row starts below the tallest item of the last
                // one.
                if ((++nCol) >= _columns && _columns > 0)
                {
                    nCol = 0;
                    nRow++;
                    w = 0f;
                    h += (bc.size.y + padding.y * 2f);
                }
            }
            else
            {
                // In column-major mode a wrap resets h to the top and moves w right by the width
                // of bc, the combined bounds at that nRow.
                if ((++nRow) >= _rows && _rows > 0)
                {
                    nRow = 0;
                    nCol++;
                    h = 0f;
                    w += (bc.size.x + padding.y);
                }
            }
         }
	}

	/// <summary>
	/// Reposition all children of the game object.
	/// </summary>
	public void Reposition ()
	{
		// Before Start has run, the request is only recorded in repositionNow and performed later
		// by LateUpdate, once the parent lookups are cached.
		if (mStarted)
		{
			Transform myTrans = transform;
			// Clearing forces the children getter to rescan, picking up added, removed or
			// reactivated children.
			mChildren.Clear();

			List<Transform> ch = children;

			if (ch.Count > 0)
				RepositionVariableSize(ch);

			// The scroll view takes priority over the panel; both are only looked up in Start when
			// keepWithinPanel is set, so otherwise neither step runs.
			if (mDrag != null)
			{
				mDrag.UpdateScrollbars(true);
				mDrag.RestrictWithinBounds(true);
			}
			else if (mPanel != null)
			{
				mPanel.ConstrainTargetToBounds(myTrans, true);
			}

			if (onReposition != null)
				onReposition();
		}
		else repositionNow = true;
	}

	/// <summary>
	/// Cache the instances of panel and scroll views.
	/// </summary>

	void Start ()
	{
		// mStarted is set before the Reposition call so that call lays out at once instead of
		// deferring again.
		mStarted = true;
		if (keepWithinPanel)
		{
			mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			mDrag = NGUITools.FindInParents<UIScrollView>(gameObject);
		}
		Reposition();
	}

	void LateUpdate ()
	{
		// Setting repositionNow from code or from the inspector, since the component also runs in
		// edit mode, causes one layout on the next LateUpdate.
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
}
