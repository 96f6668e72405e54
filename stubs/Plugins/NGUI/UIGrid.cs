// Stand-in for NGUI's UIGrid: places its children in cells (cell size, maxPerLine, arrangement, sorting) on Reposition.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	public OnReposition onReposition;

	protected bool mReposition;
	protected UIPanel mPanel;
	protected bool mInitDone;

	// Asks for a Reposition in the next Update.
	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

	protected virtual void Init()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	protected virtual void Start()
	{
		if (!mInitDone) Init();
		bool smooth = animateSmoothly;
		animateSmoothly = false;
		Reposition();
		animateSmoothly = smooth;
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	// the children to place, in order (the inactive ones left out when asked)
	internal static List<Transform> Children(Transform parent, bool hideInactive)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || NGUITools.GetActive(t.gameObject)) list.Add(t);
		}
		return list;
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
		List<Transform> list = Children(transform, hideInactive);
		if (sorting == Sorting.Alphabetic) list.Sort(SortByName);
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			Vector3 pos = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, depth) : new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (animateSmoothly && Application.isPlaying) SpringPosition.Begin(t.gameObject, pos, 15f);
			else t.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (keepWithinPanel && mPanel != null) mPanel.ConstrainTargetToBounds(transform, true);
		if (onReposition != null) onReposition();
	}
}
