/*
 * A pooled scroll item that reports when it has drifted outside the window of the reuse grid that
 * owns it. UIGridReuse sets gridReuse and onOutsideToGrid when it spawns the item. It calls Init
 * and Inside when it places the item at a data index, and Outside when it recycles it. Each Update
 * adds the item, grid and panel local positions and, on the grid's scroll axis, compares the sum
 * against the grid's min..max. Once the sum falls outside, it passes the stored index to
 * onOutsideToGrid. It does not check while alwaysOn is set or while the grid reports too few
 * placed items.
 */
using UnityEngine;
public class UIDragScrollViewReuse : UIDragScrollView
{
    public delegate void OnInsideDel(int idx);
    public delegate void OnOutsideDel(int idx);
    public delegate bool CheckValidItemDel(int idx);

    [HideInInspector]
    public Transform myTransform;

    [HideInInspector]
    public UIGridReuse gridReuse;

    Transform panelScrollView;

    public OnOutsideDel onOutsideToGrid;
    public OnInsideDel onInsideItem;
    public OnOutsideDel onOutsideItem;
    public CheckValidItemDel checkValidItem;

    int itemIndex = -1;

    public bool alwaysOn = false;

    void Awake()
    {
        myTransform = transform ;
        // Requires a UIPanel ancestor. The item stays inactive until the grid places it.
        panelScrollView = NGUITools.FindInParents<UIPanel>(myTransform).transform;

        gameObject.SetActive(false);
    }

    public void Init()
    {
        // An index of -1 means no data index has been assigned yet.
        itemIndex = -1;
        alwaysOn = false;
    }

    void Update()
    {
        if (alwaysOn)
            return;

        if (!gridReuse.CanBeRemove()) return ;

        // Adding the three local offsets gives the item's position relative to the panel's parent.
        // The grid's min/max window is measured in that same space.
        Vector3 pos = myTransform.localPosition + gridReuse.myTransform.localPosition + panelScrollView.localPosition;
        if (gridReuse.arrangement == UIGrid.Arrangement.Horizontal)
        {
            if (pos.x < gridReuse.min || pos.x > gridReuse.max)
            {
                if (onOutsideToGrid != null)
                {
                    onOutsideToGrid(itemIndex);
                }
            }
        }
        else
        {
            if (pos.y < gridReuse.min || pos.y > gridReuse.max)
            {
                if (onOutsideToGrid != null)
                {
                    onOutsideToGrid(itemIndex);
                }
            }
        }
    }

    public void Inside(int idx)
    {
        itemIndex = idx;

        if (onInsideItem != null)
        {
            onInsideItem(idx);
        }
    }

    public void Outside(int idx)
    {
        if (onOutsideItem != null) onOutsideItem(idx);
    }

    /// <summary>
    /// When no callback is set, every index counts as valid.
    /// </summary>
    public bool CheckValidItem(int idx)
    {
        if (checkValidItem != null) return checkValidItem(idx);

        return true;
    }

}
