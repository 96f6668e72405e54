/*
 * A UIGrid that fills a scroll view by recycling a fixed pool of item objects instead of creating
 * one per data index. Init measures how many cells fit in the panel, sets a min..max window around
 * that, and spawns pooled items under the panel, each wired back to this grid. Every Update turns
 * the combined panel and grid offset into a starting cell index. It then calls AddItem for each
 * candidate index whose cell lies inside the window. Items report leaving the window through
 * OnOutsideItem, and DelItem puts them back in the queue. itemList maps each data index to its
 * placed item, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGridReuse : UIGrid 
{
    public delegate void OnInsideDel(int idx); 
    public delegate void OnOutsideDel(int idx); 
    public delegate bool OnCheckValidItem(int idx); 

    [HideInInspector]
    public Transform myTransform;

    Transform panelTransform;
    
    [HideInInspector]
    public Vector3 panelPos;

    /// <summary>
    /// Window on the scroll axis, centred on zero, that decides which cells hold items; set in
    /// Init.
    /// </summary>
    public float min,max;
    public GameObject itemPrefab ;

    /// <summary>
    /// Grows with null placeholders up to the highest index requested.
    /// </summary>
    public List<UIDragScrollViewReuse> itemList = new List<UIDragScrollViewReuse>();
    Queue<UIDragScrollViewReuse> itemUnused = new Queue<UIDragScrollViewReuse>();
    
    int initItemCount;

    [HideInInspector]
    public bool bForceUpdate = false;

    public bool isAlwaysOnFirstLast = false;

    UIScrollView scrollView;

    /// <summary>
    /// viewItemCount is the number of cells that fit in the view plus one. viewItemExtra widens
    /// both the window and the pool. A maxItemCount of -1 means no limit.
    /// </summary>
    int viewItemCount;
    int gridStartIndex;
    /// <summary>
    /// Number of placements made, minus items recycled; CanBeRemove compares it with viewItemCount.
    /// </summary>
    int curViewItemCount;
    int viewItemExtra = 4;
    int maxItemCount = -1 ;

    public OnCheckValidItem onCheckValidItem;
    public OnInsideDel onInsideGrid;
    public OnOutsideDel onOutsideGrid;
    
    protected override void Init()
    {
        base.Init();

        myTransform = transform;
        panelTransform = mPanel.transform;
        scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);

        // Keeps the view draggable even when its content fits.
        scrollView.disableDragIfFits = false;
        sorting = UIGrid.Sorting.None;

        Vector2 viewsize = mPanel.GetViewSize();

        if (arrangement == Arrangement.Horizontal)
        {
            // For example, a view width of 400 and cellWidth 100 give viewItemCount 5 and a window
            // of ±(100*9*0.5) = ±450.
            viewItemCount = Mathf.FloorToInt(viewsize.x / cellWidth) + 1;
            gridStartIndex = Mathf.FloorToInt(myTransform.localPosition.x / cellWidth);
            min = -(cellWidth * (viewItemCount+viewItemExtra) * 0.5f);
            max = (cellWidth * (viewItemCount+viewItemExtra) * 0.5f);
        }
        else
        {
            viewItemCount = Mathf.FloorToInt(viewsize.y / cellHeight) + 1;
            gridStartIndex = Mathf.FloorToInt(myTransform.localPosition.y / cellHeight);
            min = -(cellHeight * (viewItemCount+viewItemExtra) * 0.5f);
            max = (cellHeight * (viewItemCount+viewItemExtra) * 0.5f);
        }
        // Pool size is twice the visible count, plus 2 for pinned first/last items, plus
        // viewItemExtra; for example, 5 gives 10+4 = 14 items.
        initItemCount = viewItemCount * 2;
        if( isAlwaysOnFirstLast )
        {
            initItemCount += 2;
        }

        for (int i = 0; i < initItemCount + viewItemExtra; i++)
        {
            // Unused items live under the panel. AddItem reparents them to the grid when they are
            // placed.
            GameObject go = NGUITools.AddChild(panelTransform.gameObject, itemPrefab);
            go.SetActive(true);

            UIDragScrollViewReuse dsv = go.GetComponent<UIDragScrollViewReuse>() ;

            dsv.gridReuse = this;
            dsv.onOutsideToGrid = OnOutsideItem;
            
            itemUnused.Enqueue ( dsv ) ;
        }
    }

    protected override void Start()
    {
        base.Start();

        // Forces the component on after base Start so this Update keeps running.
        enabled = true;
    }

    protected override void Update()
    {
        panelPos = panelTransform.localPosition + transform.localPosition ;
        
        int startIndex = 0;
        // Floors the combined offset into a cell index. For example, y 250 with cellHeight 100
        // gives 2.
        if( arrangement == Arrangement.Horizontal )
            startIndex = Mathf.FloorToInt( panelPos.x / cellWidth ) ;
        else
            startIndex = Mathf.FloorToInt( panelPos.y / cellHeight ) ;

        // Scans a fixed range of candidate indexes shifted by the absolute starting index. With
        // viewItemCount 5 the upper bound is 5+10 = 15.
        for (int i = gridStartIndex - viewItemExtra; i < viewItemCount + (viewItemExtra+1)*2; i++ )
        {
            int order = i + Mathf.Abs(startIndex) ;
            
            if( arrangement == Arrangement.Horizontal )
            {
                // Candidate cell position is its offset along the scroll axis plus panelPos.
                // Vertical grids run downward, so y falls as the index rises.
                Vector3 pos = Vector3.right * (float)order * cellWidth + panelPos;
                if ( pos.x < min || pos.x > max ) continue ;
            }
            else
            {
                Vector3 pos = Vector3.down * (float)order * cellHeight + panelPos;
                if ( pos.y < min || pos.y > max ) continue ;
            }
            // With bForceUpdate, indexes that already hold items are re-initialised as well.
            AddItem( order, bForceUpdate );
        }

        if (mReposition) Reposition();

        if ( bForceUpdate )
        {
            bForceUpdate = false;
        }


    }

    /// <summary>
    /// Placing the last index right away grows itemList to cover every index.
    /// </summary>
    public void SetMaxItemCount( int count )
    {
        maxItemCount = count;
        AddItem( maxItemCount -1 , false );
    }

    public void AddItem(int idx, bool bForce)
    {
        // An index equal to maxItemCount passes here. The list only grows for indexes below
        // maxItemCount, so the length check below drops such an index unless the list is already
        // longer.
        if (idx < 0 || (maxItemCount >0 && idx > maxItemCount)) return;

        if ( idx > itemList.Count-1 )
        {
            for (int i = itemList.Count; i <= idx; i++)
            {
                if ( maxItemCount < 0 || maxItemCount > 0 && idx < maxItemCount )
                    itemList.Add(null);
            }
        }

        // Nothing is placed when the pool is empty, the index is past the list, the slot is filled
        // and not forced, or either validity check rejects it. The item check asks the next pooled
        // item even when an existing item would be reused.
        if ( itemUnused.Count < 1 || idx > itemList.Count-1 ) return ;
        if ( itemList[idx] != null && bForce == false ) return ;
        if (onCheckValidItem != null && !onCheckValidItem(idx)) return ;
        if (itemUnused.Peek().CheckValidItem(idx) == false) return;      

        UIDragScrollViewReuse item = null ;
        // A forced refresh reuses the item already at that index instead of taking one from the
        // pool.
        if (itemList[idx] == null)
            item = itemUnused.Dequeue();
        else
            item = itemList[idx];

        // Init clears alwaysOn, so pinned items are flagged again below.
        item.Init();
        item.gameObject.SetActive(true);
        item.myTransform.parent = transform;
        if (arrangement == Arrangement.Horizontal)
            item.myTransform.localPosition = Vector3.right * idx * cellWidth;
        else
            item.myTransform.localPosition = Vector3.down * idx * cellHeight;

        itemList[idx] = item;

        // Pinned first and last items skip their own Update check, so they never report leaving
        // the window.
        if ( isAlwaysOnFirstLast && maxItemCount > 0)
        {
            if (idx == 0 || idx == maxItemCount - 1)
            {
                itemList[idx].alwaysOn = true;
            }
        }

        item.Inside(idx);
        if(onInsideGrid != null)
        {
            onInsideGrid(idx);
        }

        // Counts every successful placement, including a forced refresh of an index that already
        // had an item.
        ++curViewItemCount;            
    }

    void DelItem( int idx)
    {
        if (idx < 0 || idx > itemList.Count-1 || itemList[idx] == null) return ;

        // Moves the item back under the panel and deactivates it before notifying and returning it
        // to the pool.
        itemList[idx].myTransform.parent = panelTransform;
        itemList[idx].gameObject.SetActive(false);

        itemList[idx].Outside(idx);
        if (onOutsideGrid != null)
        {
            onOutsideGrid(idx);
        }

        itemUnused.Enqueue(itemList[idx]);
        itemList[idx] = null;
        
        --curViewItemCount;
    }

    void OnOutsideItem(int idx)
    {
        DelItem(idx);
    }

    /// <summary>
    /// Recycles every item from idx to the end. The list keeps its length, with those entries set
    /// to null.
    /// </summary>
    public void DeleteUpdate(int idx)
    {
        for (int i = idx; i < itemList.Count; i++)
        {
            DelItem(i);
        }
    }

    /// <summary>
    /// Items may only report leaving while more than viewItemCount are placed; for example,
    /// viewItemCount 5 needs at least 6.
    /// </summary>
    public bool CanBeRemove()
    {
        if (curViewItemCount < viewItemCount+1) return false ;

        return true;
    }
    
    [ContextMenu("Execute")]
    public override void Reposition()
    {
        if (Application.isPlaying)
        {
            if (!mInitDone && NGUITools.GetActive(this))
            {
                mReposition = true;
                return;
            }
        }

        if (!mInitDone) Init();

        mReposition = false;
        Transform t = transform;
        int x = 0, y = 0;
        int idx = 0 ;
        for (; idx < itemList.Count; ++idx)
        {
            UIDragScrollViewReuse item = itemList[idx];

            if (item == null || (!NGUITools.GetActive(item.myTransform.gameObject) && hideInactive )) continue;
			
            float depth = item.myTransform.localPosition.z;
            // Horizontal grids advance x along a row; vertical grids swap the axes so x advances
            // down a column.
            Vector3 pos = (arrangement == Arrangement.Horizontal) ?
                new Vector3(cellWidth * x, -cellHeight * y, depth) :
                new Vector3(cellWidth * y, -cellHeight * x, depth);

            if (animateSmoothly && Application.isPlaying)
            {
                SpringPosition.Begin(item.gameObject, pos, 15);
            }
            else item.myTransform.localPosition = pos;

            // After maxPerLine cells the layout wraps to the next line; zero means no wrapping.
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

        if (keepWithinPanel)
        {
            if (mPanel != null)
            {
                // Pulls the grid back inside the panel's bounds when keepWithinPanel is set.
                mPanel.ConstrainTargetToBounds(t, true);
            }
        }

        if (onReposition != null) onReposition();
    }
}
