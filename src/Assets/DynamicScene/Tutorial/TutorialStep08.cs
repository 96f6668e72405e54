/*
 * Runs a short tutorial step in which the hand cursor is moved onto the close button and clicking
 * that button closes the monthly result panel. Clicking the background collider instead finishes
 * the current dialog line, and the cursor movement and hand animation work as in the other
 * tutorial steps.
 */
using UnityEngine;

public class TutorialStep08 : MonoBehaviour {
    public BoxCollider collider;

	public GameObject objClose;

	public GameObject objCursor;
	public GameObject clickSprite;

	UISpriteAnimation SAClick = null;

	void Awake(){
		UIEventListener.Get(objClose).onClick = funcOkBtn;
        UIEventListener.Get(collider.gameObject).onClick = SpeechPass;
    }

    void SpeechPass(GameObject obj)
    {
        Managers.uiDialog.CompleteTalk();
    }

    /// <summary>
    /// Unlike the other handlers this one does not call NextData, so the dialog does not advance
    /// from here.
    /// </summary>
    void funcOkBtn(GameObject obj)
    {
        objCursor.SetActive(false);
		objClose.SetActive(false);

        UIManager.Inst.ngMonthlyResult.OnClose();
    }

	public void CursorMove(Vector3 vTo){
		ColliderBGSet(true);

		// Needs the previous tween gone before the next call; funcCursorMoveEnd destroys it when
		// the move finishes.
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
}
