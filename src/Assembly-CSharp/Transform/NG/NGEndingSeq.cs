/*
 * Drives the ending message and the ending button on the status panel. Awake shows MessageWnd,
 * hides the button and restarts every TweenAlpha under the window as a fade from 1 to 0 that waits
 * 3 seconds and lasts 1 second. When a tween finishes it calls MessageEnd, which hides the window
 * and shows the button again. Clicking the button either opens a message box, when the pet count
 * is over the slot limit, or refreshes the album with the normal ending and hides both this object
 * and the button.
 */
using UnityEngine;



/// <summary>
/// 엔딩 연출 컨트롤
/// </summary>
public class NGEndingSeq : MonoBehaviour
{
	public GameObject MessageWnd;

	void Awake()
	{
		MessageWnd.SetActive(true);

		if ( UIManager.IsValid(UIManager.Inst.ngStatus) )
		{
			if ( UIManager.Inst.ngStatus.EndingButtonObj != null)
				UIManager.Inst.ngStatus.EndingButtonObj.SetActive(false);
		}
		
		TweenAlpha[] ta = MessageWnd.GetComponentsInChildren<TweenAlpha>(true);

		for(int i=0; i<ta.Length;i++)
		{
			TweenAlpha a = ta[i];
			a.ResetToBeginning();
			a.enabled = true;
			a.from = 1;
			a.to = 0;
			a.delay = 3.0f;
			a.duration = 1.0f;
			// Clearing first removes any handler set in the inspector, so a finished fade only
			// calls MessageEnd. With several tweens, MessageEnd runs once for each one.
			a.onFinished.Clear();
			a.onFinished.Add( new EventDelegate(this, "MessageEnd") );
		}

		if (UIManager.IsValid(UIManager.Inst.ngStatus))
		{
			if(UIManager.Inst.ngStatus.EndingButtonObj != null)
				UIEventListener.Get(UIManager.Inst.ngStatus.EndingButtonObj).onClick = this.EndingClick;
		}
	}

	public void MessageEnd()
	{
		MessageWnd.SetActive(false);

		if (UIManager.IsValid(UIManager.Inst.ngStatus))
		{
			if(UIManager.Inst.ngStatus.EndingButtonObj != null)
				 UIManager.Inst.ngStatus.EndingButtonObj.SetActive(true);
		}
	}

	public void EndingReady()
	{
		gameObject.SetActive(true);

		if (UIManager.IsValid(UIManager.Inst.ngStatus))
		{
			if(UIManager.Inst.ngStatus.EndingButtonObj != null)
				UIManager.Inst.ngStatus.EndingButtonObj.SetActive(true);
		}
	}

	bool IsPetCountMax()
	{
		// The test is strictly greater, so a pet count equal to maxPetInvenSlot still counts as
		// within the limit.
		if( EntityMgr.Instance.playerInventory.GetRealPetCount() > Managers.FamilyData.maxPetInvenSlot )
			return true;

		return false;
	}

	void EndingClick(GameObject obj)
	{
		if( IsPetCountMax() )
			NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(1224), NGMessageBox.eMessageBoxType.okey, funcGoPetMenu );
		else
		{
			UIManager.Inst.ngAlbum.RefreshAlbumData(eEndingSeq.NORMAL_ENDING);

			gameObject.SetActive(false);

			if (UIManager.IsValid(UIManager.Inst.ngStatus))
			{
				if(UIManager.Inst.ngStatus.EndingButtonObj != null)
					UIManager.Inst.ngStatus.EndingButtonObj.SetActive(false);
			}
		}
		
	}

	void funcGoPetMenu(NGMessageBox.eMessageBoxType type)
	{
		// Only the OK result opens the pet panel. Any other result type does nothing.
		if( type ==  NGMessageBox.eMessageBoxType.okey )
		{
			if( UIManager.IsValid(UIManager.Inst.ngPetPanel) )
				UIManager.Inst.ngPetPanel.InitPet();
		}
	}

	public bool IsShowEndingButton()
	{
		if(gameObject.activeSelf )
		{
			if ( UIManager.IsValid(UIManager.Inst.ngStatus) )
			{
				if (UIManager.Inst.ngStatus.EndingButtonObj != null)
					return UIManager.Inst.ngStatus.EndingButtonObj.activeSelf;
			}
		}

		return false;
	}
}
