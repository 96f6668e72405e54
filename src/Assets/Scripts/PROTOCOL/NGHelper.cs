/*
 * Shows one help text from the helper table by index, hiding itself if the index is missing. Each
 * LateUpdate keeps the background 50 units taller than the label and pins the close button 50
 * below the background's top edge.
 */
using UnityEngine;

public class NGHelper : MonoBehaviour {

	public UILabel		uiLabel;
	public UISprite		bg;
	public GameObject	goClose;

	private void LateUpdate()
	{
		if (bg.height != uiLabel.height + 50)
		{
			bg.height = uiLabel.height + 50;
			goClose.transform.localPosition = new Vector3(goClose.transform.localPosition.x, bg.drawingDimensions.w - 50, 0);
		}
	}

	public void ShowHelp ( int index )
	{
		GameTableStruct.HELPER_TABLE data = null;

		if (Managers.table.m_tbl_Helper.TryGetValue ( index, out data )) {
			uiLabel.text = data.szText;

			this.gameObject.SetActive ( true );

			UIManager.Inst.SetEscClose(UIManager.NGType.Helper, true, this.Close);

		} else {

			this.gameObject.SetActive ( false );
		}
	}

	public void Close ()
	{
		this.gameObject.SetActive (false);
	}
}
