/*
 * Drives one tutorial step that highlights a button or info panel, moves an animated hand cursor
 * onto it, and reacts when the player clicks it. The tutorial dialog calls SetActive or ShowInfo
 * to reveal a target; SetActive then calls CursorMove, and ShowInfo schedules funcCusorView after
 * one second. Both tween or place the cursor and end in funcCursorMoveEnd, which starts the
 * looping hand animation. Each click handler hides the previous target and the cursor, applies its
 * game-side effect and calls Managers.uiDialog.NextData, so the dialog decides what is shown next.
 * PreObject, nSeqState and bKeyDelay are shared by these methods and carry the step's progress
 * between calls.
 */
using UnityEngine;

public class TutorialStep07 : MonoBehaviour {
    public BoxCollider collider;

    /// <summary>
    /// Awake registers a click handler on each of the four slots, so all four must be assigned in
    /// the inspector.
    /// </summary>
    public GameObject [] objButton = new GameObject[4];
    public GameObject objScheduleShowInfo1;
	public GameObject objScheduleShowInfo2;
	public GameObject objScheduleShowInfo3;

	public GameObject objCursor;
	public GameObject clickSprite;

	/// <summary>
	/// Index of the next info panel ShowInfo reveals: 0, 1 and 2 pick the three panels, and any
	/// higher value makes ShowInfo do nothing.
	/// </summary>
	int nSeqState = 0;

	/// <summary>
	/// Hand animation on clickSprite; funcCursorMoveEnd creates it and ColliderBGSet(false) removes
	/// it.
	/// </summary>
	UISpriteAnimation SAClick = null;
	GameObject PreObject = null;

	/// <summary>
	/// True from ShowInfo until funcCusorView runs one second later; while set, clicks on the info
	/// panels are ignored.
	/// </summary>
	bool bKeyDelay = false;

	void Awake(){
		UIEventListener.Get(objScheduleShowInfo1).onClick = funcShowInfoClick;
		UIEventListener.Get(objScheduleShowInfo2).onClick = funcShowInfoClick;
		UIEventListener.Get(objScheduleShowInfo3).onClick = funcShowInfoClick;

		for(int i=0; i<4; i++){
			UIEventListener.Get(objButton[i]).onClick = funcButtonClick;
		}
        UIEventListener.Get(collider.gameObject).onClick = SpeechPass;
    }

    /// <summary>
    /// A click on the background collider finishes the current line of dialog text instead of
    /// advancing the step.
    /// </summary>
    void SpeechPass(GameObject obj)
    {
        Managers.uiDialog.CompleteTalk();
    }

    /// <summary>
    /// The name must be one of "objButton0" to "objButton3"; any other name shows nothing and
    /// leaves PreObject unchanged, but the cursor still moves to vPos.
    /// </summary>
    public void SetActive ( string szObjName, Vector3 vPos )
    {
        switch (szObjName)
        {
            case "objButton0":
                PreObject = objButton[0];
                objButton[0].SetActive(true);
                break;
            case "objButton1":
                PreObject = objButton[1];
                objButton[1].SetActive(true);
                break;
            case "objButton2":
                PreObject = objButton[2];
                objButton[2].SetActive(true);
                break;
            case "objButton3":
                PreObject = objButton[3];
                objButton[3].SetActive(true);
                break;
        }
        CursorMove(vPos);
	}

	/// <summary>
	/// Buttons are told apart by the clicked object's name, not by their slot in objButton.
	/// </summary>
	void funcButtonClick(GameObject obj){
        if (PreObject != null)
        {
            PreObject.SetActive(false);
        }
		objCursor.SetActive(false);

		switch (obj.name)
		{
			// Moves the cursor and hand onto the MiniMap layer so they stay visible over the
			// minimap shown next.
			case "ButtonCollider00":				
				objCursor.layer = LayerMask.NameToLayer("MiniMap");
				clickSprite.layer = LayerMask.NameToLayer("MiniMap");
                UIManager.Inst.ngMinimap.Show(true);
				break;
			// Same effects as clicking ShowInfo01: auto scheduling toward destIndex 18, action
			// state 1, minimap hidden.
			case "ButtonCollider01":
				objCursor.layer = LayerMask.NameToLayer("GUI");
				clickSprite.layer = LayerMask.NameToLayer("GUI");
				EntityMyself.bAutoSchedule = true;
				EntityMyself.destIndex = 18;
				GameField.EnableActionState (1);
                UIManager.Inst.ngMinimap.Show(false);
                break;
			// The cast throws InvalidCastException if the current procedure component is not a
			// GameFieldBattle.
			case "ButtonCollider02":
				((GameFieldBattle)Managers.Procedure.CurrentComponent).funcTutorialBattleStart ();
				break;
			case "ButtonCollider03":
				break;
		}
        // Every branch, including the empty ButtonCollider03 case, advances the dialog.
        Managers.uiDialog.NextData();
	}
	
	/// <summary>
	/// Each call adds a fresh TweenPosition that starts at local zero; funcCursorMoveEnd removes it
	/// when the tween finishes.
	/// </summary>
	public void CursorMove(Vector3 vTo){
		ColliderBGSet(true);

		TweenPosition tween = objCursor.AddComponent<TweenPosition>();
		tween.duration = 0.3f;
		tween.from = Vector3.zero;
		// The target's z is folded into y: with heightGap h, vTo = (100, 50, 2) gives (100, 50 +
		// 2h, 0).
		tween.to = new Vector3(vTo.x, vTo.y + (vTo.z * NGStatus.heightGap), 0);
		// The callback is looked up by its method name, so renaming funcCursorMoveEnd breaks it
		// without a compile error.
		tween.onFinished.Add(new EventDelegate(this, "funcCursorMoveEnd"));
	}

	/// <summary>
	/// Turning off also destroys the hand animation; turning on leaves it for funcCursorMoveEnd to
	/// create or reuse.
	/// </summary>
	void ColliderBGSet(bool bEnable){
		if(!bEnable){
			if(SAClick != null){
				Destroy(SAClick);
			}
		}

		collider.enabled = bEnable;
		objCursor.SetActive(bEnable);
	}
	
	public void ShowInfo(){
		// Set before the switch so clicks are blocked until funcCusorView clears the flag.
		bKeyDelay = true;

		if(PreObject != null){
			PreObject.SetActive(false);
		}

		collider.enabled = false;

		// The background collider has already been disabled above, so after ShowInfo the player
		// has to click the panel itself.
		switch(nSeqState){
		case 0:
			PreObject = objScheduleShowInfo1;
			objScheduleShowInfo1.SetActive(true);
			GameField.EnableActionState(0);
			break;
		case 1:
			PreObject = objScheduleShowInfo2;
			objScheduleShowInfo2.SetActive(true);
			break;
		case 2:
			PreObject = objScheduleShowInfo3;
			objScheduleShowInfo3.SetActive(true);
			break;
		// Past the third panel nothing is shown and funcCusorView is not scheduled, so nSeqState
		// stays put and later calls keep returning here.
		default:
			bKeyDelay = false;
			return;
		}
		
		// nSeqState only advances when this delayed call runs, so ShowInfo called again within the
		// second reveals the same panel again.
		Invoke("funcCusorView", 1f);
	}

	/// <summary>
	/// Only the first info panel has a game-side effect; the other two only hide and advance the
	/// dialog.
	/// </summary>
	void funcShowInfoClick(GameObject obj){
		if(bKeyDelay)
			return;

		obj.SetActive(false);
		objCursor.SetActive(false);
        Managers.uiDialog.NextData();

		if(obj.name == "ShowInfo01"){
			objCursor.layer = LayerMask.NameToLayer("GUI");
			clickSprite.layer = LayerMask.NameToLayer("GUI");
			EntityMyself.bAutoSchedule = true;
			EntityMyself.destIndex = 18;
			GameField.EnableActionState (1);
			UIManager.Inst.ngMinimap.Show(false);
        }
	}

	/// <summary>
	/// Relies on ShowInfo having set PreObject; only ShowInfo01 places the cursor at (-187, 106),
	/// the others at the local origin.
	/// </summary>
	void funcCusorView(){
		if(PreObject.name == "ShowInfo01")
			objCursor.transform.localPosition = new Vector3(-187f, 106f, 0f);
		else
			objCursor.transform.localPosition = new Vector3(0f, 0f, 0f);

		objCursor.SetActive(true);
		funcCursorMoveEnd();

		// Moves on to the next panel for the following ShowInfo call.
		nSeqState++;

		clickSprite.layer = LayerMask.NameToLayer("MiniMap");

		bKeyDelay = false;
	}

	/// <summary>
	/// Removing the finished tween lets the next CursorMove add a new one without two tweens
	/// fighting over the cursor.
	/// </summary>
	void funcCursorMoveEnd(){
		if(objCursor.GetComponent<TweenPosition>() != null){
			Destroy(objCursor.GetComponent<TweenPosition>());
		}

		// Reuses an existing animation component if there is one, so repeated calls do not stack
		// components.
		SAClick = clickSprite.GetComponent<UISpriteAnimation>();
		if(SAClick == null){
			SAClick = clickSprite.AddComponent<UISpriteAnimation>();
		}
		SAClick.framesPerSecond = 5;
		SAClick.namePrefix = "Tutor_Hand";
		SAClick.loop = true;
	}

	public void BattlePlay(){
		
	}
}
