/*
 * Guides the player through several end-game screens, each with one highlight object that the
 * cursor points at. Each click handler hides its highlight and the cursor, calls the matching
 * panel method and usually advances the dialog. The result click raises the tutorial panel's depth
 * by 10000 and the pet window close lowers it by the same amount, so these two must run as a pair
 * to return the depth to where it was. CursorMoveDelay delays the cursor move by a given time and
 * keeps only the latest target.
 */
using UnityEngine;

public class TutorialStep09 : MonoBehaviour {
    public BoxCollider collider;
    public GameObject objHopeGuide;
	public GameObject objEnding;
	public GameObject objPet;
	public GameObject objClosePetWnd;
	public GameObject objResult;
	public GameObject objRank;
	public GameObject objCard;
	public GameObject objAlbum;
	public GameObject objOkBtn;

	public GameObject objCursor;
	public GameObject clickSprite;

	UISpriteAnimation SAClick = null;
	GameObject PreObject = null;
	
	Vector3 vTempPos;

	void Awake(){
		UIEventListener.Get(objHopeGuide).onClick = funcHopeGuideClick;
		UIEventListener.Get(objEnding).onClick = funcEndingClick;
		UIEventListener.Get(objPet).onClick = funcPetClick;
		UIEventListener.Get(objClosePetWnd).onClick = funcClosePetWnd;
        UIEventListener.Get(collider.gameObject).onClick = SpeechPass;

		UIEventListener.Get(objResult).onClick = funcResultClick;
		UIEventListener.Get(objRank).onClick = funcRankClick;
		UIEventListener.Get(objCard).onClick = funcCardClick;
		UIEventListener.Get(objAlbum).onClick = funcAlbumClick;
		UIEventListener.Get(objOkBtn).onClick = funcOkBtn;
    }

    void SpeechPass(GameObject obj)
    {
        Managers.uiDialog.CompleteTalk();
    }

	/// <summary>
	/// Closes the ending rank panel and advances the dialog.
	/// </summary>
	void funcRankClick(GameObject obj){
		objCursor.SetActive(false);
		objRank.SetActive(false);

		UIManager.Inst.ngEndingRank.onClose(null);
        Managers.uiDialog.NextData();
    }

	/// <summary>
	/// Confirms the tutorial message box, then advances the dialog.
	/// </summary>
	void funcOkBtn(GameObject obj){
		objCursor.SetActive(false);
		objOkBtn.SetActive(false);

		NGMessageBox.Inst.TutorialBtnOk();
        Managers.uiDialog.NextData();
    }

	/// <summary>
	/// Reports tutorial step 9 finished to the server and does not call NextData.
	/// </summary>
	void funcResultClick(GameObject obj){
		// If the status detail panel is open, this click only closes it and returns, so the result
		// highlight and cursor stay on screen for another click.
		if (UIManager.Inst.ngStatusDetail.gameObject.activeSelf) {
			UIManager.Inst.ngStatusDetail.gameObject.SetActive (false);
			return;
		} else {
			UIManager.Inst.ngEndingRank.gameObject.SetActive (false);
		}

		objCursor.SetActive(false);
		objResult.SetActive(false);

		UIManager.Inst.ngEndingResult.funcClose(null);

		// Raises the tutorial panel above the other panels; funcClosePetWnd takes the same 10000
		// back off.
		UIManager.Inst.ngTutorial.GetComponent<UIPanel>().depth += 10000;

		Managers.Packet.CompleteTutorialStep(9);
    }

	void funcCardClick(GameObject obj){
		objCursor.SetActive(false);
		objCard.SetActive(false);

		UIManager.Inst.ngAlbum.OnClose();
        Managers.uiDialog.NextData();
    }

	/// <summary>
	/// Closes the album without advancing the dialog.
	/// </summary>
	void funcAlbumClick(GameObject obj){
		objCursor.SetActive(false);
		objAlbum.SetActive(false);

		UIManager.Inst.ngAlbum.OnClose();
	}

	void funcHopeGuideClick(GameObject obj){
		objCursor.SetActive(false);
		objHopeGuide.SetActive(false);

		UIManager.Inst.ngHopeGuide.OpenHopeGuide();
        Managers.uiDialog.NextData();
    }

	/// <summary>
	/// Which packet is sent depends on the child's age: at 18 or older the ending starts, below 18
	/// SendImeEnding is sent instead.
	/// </summary>
	void funcEndingClick(GameObject obj){
		objEnding.SetActive(false);
		objCursor.SetActive(false);

		//엔딩 상황 체크.
		if (Managers.FamilyData.child.age >= 18) {
			Managers.Packet.sendTempEnding_Start ();	//엔딩 부터..
		}
		else{
			Managers.Packet.SendImeEnding ();	//거리 만들기
		}
		
		UIManager.Inst.ngHopeGuide.Show (false);
        Managers.uiDialog.NextData();
    }

	void funcPetClick(GameObject obj){
		objPet.SetActive(false);
		objCursor.SetActive(false);

		UIManager.Inst.ngPetPanel.funcTutoEquipPet();
        Managers.uiDialog.NextData();
    }

	/// <summary>
	/// Starts the scene fade, closes the pet panel and advances the dialog.
	/// </summary>
	void funcClosePetWnd(GameObject obj){
		UIManager.Inst.ngEventFade.SceneChangeStart();
		
		objClosePetWnd.SetActive(false);
		objCursor.SetActive(false);

		UIManager.Inst.ngPetPanel.funcClose();
        Managers.uiDialog.NextData();

		// Undoes the raise made in funcResultClick; without that earlier click the depth ends up
		// 10000 lower than it started.
		UIManager.Inst.ngTutorial.GetComponent<UIPanel>().depth -= 10000;
    }
	
	public void CursorMove(Vector3 vTo){
		ColliderBGSet(true);

		TweenPosition tween = objCursor.AddComponent<TweenPosition>();
		tween.duration = 0.3f;
		tween.from = Vector3.zero;
		tween.to = new Vector3(vTo.x, vTo.y + (vTo.z * NGStatus.heightGap), 0);
		tween.onFinished.Add(new EventDelegate(this, "funcCursorMoveEnd"));
	}

	void ColliderBGSet(bool bEnable){
		if(!bEnable){
			if(SAClick != null){
				Destroy(SAClick);
			}
		}

		collider.enabled = bEnable;
		objCursor.SetActive(bEnable);
	}
	
	void funcCursorMoveEnd(){
		if(objCursor.GetComponent<TweenPosition>() != null){
			Destroy(objCursor.GetComponent<TweenPosition>());
		}

		SAClick = clickSprite.GetComponent<UISpriteAnimation>();
		if(SAClick == null){
			SAClick = clickSprite.AddComponent<UISpriteAnimation>();
		}
		SAClick.framesPerSecond = 5;
		SAClick.namePrefix = "Tutor_Hand";
		SAClick.loop = true;
	}

	/// <summary>
	/// Stores the target and schedules DelayMove after fTime seconds; when bCollider is false the
	/// background collider is disabled and the hand animation is destroyed.
	/// </summary>
	public void CursorMoveDelay(Vector3 vTo, bool bCollider, float fTime){
		vTempPos = vTo;

		if(!bCollider){
			if(SAClick != null){
				Destroy(SAClick);
			}
		}

		collider.enabled = bCollider;
		objCursor.SetActive(false);

		// Cancels any pending move so only the latest call counts: a call with fTime 1 at t = 0
		// and another with 0.5 at t = 0.2 give a single move at t = 0.7 toward the second target.
		CancelInvoke("DelayMove");
		Invoke("DelayMove", fTime);
	}

	/// <summary>
	/// Same tween as CursorMove, but it reads the stored vTempPos and does not touch the collider.
	/// </summary>
	void DelayMove(){
		objCursor.SetActive(true);

		TweenPosition tween = objCursor.AddComponent<TweenPosition>();
		tween.duration = 0.3f;
		tween.from = Vector3.zero;
		tween.to = new Vector3(vTempPos.x, vTempPos.y + (vTempPos.z * NGStatus.heightGap), 0);
		tween.onFinished.Add(new EventDelegate(this, "funcCursorMoveEnd"));
	}
}
