/*
 * Tooltip panel that starts hidden, shows given text at the clicked button's position, and hides
 * on its close button.
 */
using UnityEngine;

public class UIKFToolTip : NUIBase 
{
	public UIButton bt_Close;
	public UILabel txt_ToolTip;
	float zSort = -610f;

	// Use this for initialization
	public override void Start ()
    {
		base.Start();

		EventDelegate.Set(bt_Close.onClick, OnClose);

		Show(false);
	}

	public override void OnOpenEvent()
    {

    }

	public void ShowToolTip(string _tooltip)
    {
		Vector3 btPos = UIButton.current.transform.position;
		biPanel.transform.position = btPos;
		// Reads the local position after the world move so that only z is replaced by zSort.
		btPos = biPanel.transform.localPosition;
		btPos.z = zSort;
		biPanel.transform.localPosition = btPos;

		txt_ToolTip.text = _tooltip;
		Show(true);
    }


	void OnClose()
    {
		Show(false);
	}
}
