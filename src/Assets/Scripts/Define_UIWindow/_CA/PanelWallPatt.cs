/*
 * Builds and runs a wall-customisation panel that has a grid of pattern icons and one shared color
 * wheel. SetData clones the grid's first child once for each design-change table row in item group
 * 29. It marks the clone that matches EnvHouseCommon.nPattIndex as selected, then hides the grid.
 * Clicking an icon selects it and passes the selection and its rate to the parent CAWindow. The
 * three toggles switch the wheel's onSetColor callback between the wall color and the pattern
 * color, and each writes into EnvHouseCommon.
 */
using UnityEngine;

public class PanelWallPatt : MonoBehaviour
{
	public GameObject objGrid;
	public GameObject objColorWheel;

	[HideInInspector]
	public GameObject objWallBGSel;
	private GameObject objWallPattSel;

	public UIToggle[] toggle = new UIToggle[3];


	/// <summary>
	/// The wheel edits the pattern color by default. OnDisable clears the callback so the wheel
	/// stops writing into this panel while it is disabled.
	/// </summary>
	private void OnEnable()
	{
		if (objColorWheel != null)
			objColorWheel.GetComponent<UIColorWheel>().selColor.onSetColor = funcWallPattColorSel;
	}

	private void OnDisable()
	{
		if (objColorWheel != null)
			objColorWheel.GetComponent<UIColorWheel>().selColor.onSetColor = null;
	}

	/// <summary>
	/// Deselects the previous icon before selecting the clicked one, so at most one icon shows as
	/// selected. CAWindow receives the icon's rate as nDesignChangePattID.
	/// </summary>
	private void funcWallPattClick(GameObject obj)
	{
		if (objWallPattSel != null)
			objWallPattSel.GetComponent<CAItemIcon>().SelectIcon(false);


		obj.GetComponent<CAItemIcon>().SelectIcon(true);
		obj.GetComponent<CAItemIcon>().ChangeTexture(EnvHouseCommon.HouseWall, EnvHouseCommon.HouseWall, obj.name, EnvHouseCommon.cColorPatt, 6);
		objWallPattSel = obj;

		transform.parent.GetComponent<CAWindow>().objSelectWallPatt = objWallPattSel;
		transform.parent.GetComponent<CAWindow>().nDesignChangePattID = obj.GetComponent<CAItemIcon>().GetRate();
	}

	private void funcWallPattColorSel(Color color)
	{
		EnvHouseCommon.cColorPatt = color;
		if (objWallPattSel != null)
			objWallPattSel.GetComponent<CAItemIcon>().ChangeTexture(EnvHouseCommon.HouseWall, EnvHouseCommon.HouseWall, objWallPattSel.name, color, 5);
	}

	private void funcWallColorSel(Color color)
	{
		EnvHouseCommon.cColorWall = color;
		if (objWallBGSel != null)
			objWallBGSel.GetComponent<CAItemIcon>().ChangeTexture(EnvHouseCommon.HouseWall, EnvHouseCommon.HouseWall, objWallBGSel.name, color, 2);
	}

	public void WallSelectBG(GameObject obj)
	{
		objWallBGSel = obj;
		obj.GetComponent<CAItemIcon>().ChangeTexture(EnvHouseCommon.HouseWall, EnvHouseCommon.HouseWall, obj.name, EnvHouseCommon.cColorWall, 3);
	}

	public void SetData()
	{
		// The first child is the template that gets cloned. With more than one child the items
		// already exist, so objCopy is cleared and a repeat call adds nothing. This lasts until
		// DeleteItem destroys the active children.
		GameObject objCopy = objGrid.transform.GetChild(0).gameObject;

		if (objGrid.transform.childCount > 1)
			objCopy = null;

		foreach (var data in Managers.table.m_tbl_DesignChange.Values)
		{
			if (data.bItemGroup == 29)
			{
				if (objCopy != null)
				{
					GameObject objItem = Instantiate(objCopy, new Vector3(0f, 0f, 0f),	Quaternion.identity)  as GameObject;
					objItem.name = data.szMDName;
					objItem.GetComponent<CAItemIcon>().SetIcon(data.bItemRate, (int)data.dwIconNumber, data.bItemGroup, (int)data.dwID, 0); 
					objItem.SetActive(true);
					objItem.transform.parent = objGrid.transform;

					// Rows with icon number 0 show their rate as a label on a background instead.
					if (data.dwIconNumber == 0)
					{
						objItem.transform.FindChild("Label").gameObject.SetActive(true);
						objItem.transform.FindChild("Label").GetComponent<UILabel>().text = data.bItemRate.ToString();
						objItem.transform.FindChild("BG").gameObject.SetActive(true);
					}

					UIEventListener.Get(objItem).onClick = funcWallPattClick;

					// For example, nPattIndex 4 preselects the clone whose bItemRate is 4. Unlike
					// funcWallPattClick, this path does not call ChangeTexture.
					if (EnvHouseCommon.nPattIndex == data.bItemRate)
					{
						objWallPattSel = objItem;
						transform.parent.GetComponent<CAWindow>().objSelectWallPatt = objWallPattSel;
						transform.parent.GetComponent<CAWindow>().nDesignChangePattID = data.bItemRate;
						objWallPattSel.GetComponent<CAItemIcon>().SelectIcon(true);
					}
				}
			}

		}

		// The grid stays hidden until OnToggleWallPatt shows it.
		objGrid.GetComponent<UIGrid>().repositionNow = true;
		objGrid.SetActive(false);
	}

	public void DeleteItem()
	{
		for (int i = 0; i < objGrid.transform.childCount; ++i)
		{
			if (objGrid.transform.GetChild(i).gameObject.activeSelf)
				Destroy(objGrid.transform.GetChild(i).gameObject);
		}

		objWallPattSel = null;
		objColorWheel.SetActive(false);
	}


	public void OnToggleWallColor()
	{
		// The wheel is loaded with the stored wall color, and its callback is then switched to
		// funcWallColorSel. From here on, the same wheel edits the wall and no longer the pattern.
		objColorWheel.SetActive(toggle[0].value);

		if (toggle[0].value)
		{
			objColorWheel.GetComponent<UIColorWheel>().SetColor(EnvHouseCommon.cColorWall);
			if (objColorWheel != null)
				objColorWheel.GetComponent<UIColorWheel>().selColor.onSetColor = funcWallColorSel;
		}

		objGrid.transform.parent.GetComponent<UIScrollView>().contentPivot = UIWidget.Pivot.Center;
		objGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	public void OnToggleWallPatt()
	{
		objGrid.SetActive(toggle[1].value);
		objGrid.transform.parent.GetComponent<UIScrollView>().contentPivot = UIWidget.Pivot.TopLeft;
	}

	public void OnToggleWallPattColor()
	{
		objColorWheel.SetActive(toggle[2].value);

		if (toggle[2].value)
		{
			objColorWheel.GetComponent<UIColorWheel>().SetColor(EnvHouseCommon.cColorPatt);
			if (objColorWheel != null)
				objColorWheel.GetComponent<UIColorWheel>().selColor.onSetColor = funcWallPattColorSel;
		}

		objGrid.transform.parent.GetComponent<UIScrollView>().contentPivot = UIWidget.Pivot.Center;
		objGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
}
