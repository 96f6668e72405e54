/*
 * Shows a notice label for table IDs 54 and 60002 to 60014, picking one of three strings. For any
 * other ID, the label and its visibility stay as they were; EndNotice hides the notice.
 */
using UnityEngine;

public class NGScheduleNotice : MonoBehaviour
{
	public UILabel				uiLabelNotice;

	public void SetNotice(int tableID)
	{
		string szString = string.Empty;

		switch(tableID)
		{
			case 54:		szString = StringDefine.Get(5009);	break;
			
			case 60002:
			case 60003:
							szString = StringDefine.Get(5007);	break;
			
			case 60004:
			case 60005:
			case 60006:
			case 60007:
			case 60008:
			case 60009:
			case 60010:
			case 60011:
			case 60012:
			case 60013:
			case 60014:
							szString = StringDefine.Get(5008);	break;
		}

		if (szString != string.Empty && uiLabelNotice != null)
		{
			uiLabelNotice.text = szString;
			gameObject.SetActive(true);
		}
	}

	public void EndNotice()
	{
		gameObject.SetActive(false);
	}
}
