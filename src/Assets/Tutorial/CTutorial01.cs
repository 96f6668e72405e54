/*
 * Runs the pet tutorial with the same step machinery as CTutorial00: named highlight buttons with
 * a tweened hand cursor, two timed schedule info panels, and a background collider that completes
 * speech. Awake also turns off the pet panel's tutorial pet selection. The four button actions
 * work the pet panel. The last one closes the panel, restores the room menu, input and status
 * views, and resets nSeqState so the info panels can be shown again from the first.
 */
using UnityEngine;

public class CTutorial01 : MonoBehaviour
{
    public BoxCollider collider;
    /// <summary>
    /// Four entries by default; SetActive maps objButton1 to objButton4 onto indices 0 to 3.
    /// </summary>
    public GameObject[] objButton = new GameObject[4];
    public GameObject objScheduleShowInfo1;
    public GameObject objScheduleShowInfo2;

    public GameObject objCursor;
    public GameObject clickSprite;

    private bool bKeyDelay;
    /// <summary>
    /// Index of the next info panel for ShowInfo; ButtonCollider03 puts it back to 0.
    /// </summary>
    private int nSeqState;
    UISpriteAnimation SAClick;
    GameObject PreObject;

    void Awake()
    {
        UIEventListener.Get(objScheduleShowInfo1).onClick = funcShowInfoClick;
        UIEventListener.Get(objScheduleShowInfo2).onClick = funcShowInfoClick;

        for (int i = 0; i < objButton.Length; ++i)
        {
            UIEventListener.Get(objButton[i]).onClick = funcButtonClick;
        }

        UIEventListener.Get(collider.gameObject).onClick = SpeechPass;

        // Tutorial pet selection starts off here, and ButtonCollider00 turns it on.
        UIManager.Inst.ngPetPanel.funcTutoSelectPet(false);
    }

    void SpeechPass(GameObject obj)
    {
        Managers.uiDialog.CompleteTalk();
    }

    public void SetActive(string szObjName, Vector3 vPos)
    {
        // An unmatched name leaves PreObject unchanged, but the cursor still moves.
        switch (szObjName)
        {
            case "objButton1":
                PreObject = objButton[0];
                objButton[0].SetActive(true);
                break;
            case "objButton2":
                PreObject = objButton[1];
                objButton[1].SetActive(true);
                break;
            case "objButton3":
                PreObject = objButton[2];
                objButton[2].SetActive(true);
                break;
            case "objButton4":
                PreObject = objButton[3];
                objButton[3].SetActive(true);
                break;
        }

        CursorMove(vPos);
    }

    void funcButtonClick(GameObject obj)
    {
        if (PreObject != null)
            PreObject.SetActive(false);
        objCursor.SetActive(false);

        // The action follows the collider's name; NextData runs after every click, matched or not.
        switch (obj.name)
        {
            case "ButtonCollider00":
                UIManager.Inst.ngPetPanel.funcTutoSelectPet(true);
                break;
            case "ButtonCollider01":
                UIManager.Inst.ngPetPanel.ngSelectPanel.UseEggPotion1_All();
                break;
            case "ButtonCollider02":
                // Pet selection is turned off again before the tooltip opens.
                UIManager.Inst.ngPetPanel.funcTutoSelectPet(false);
                UIManager.Inst.ngPetPanel.funcTooltip();
                break;
            case "ButtonCollider03":
                UIManager.Inst.ngPetPanel.funcClose();
                UIManager.Inst.ngRoomMenu.gameObject.SetActive(true);
                UIManager.Inst.ngRoomInput.gameObject.SetActive(true);
                UIManager.Inst.ngStatus.gameObject.SetActive(true);
                // Reset so that a later ShowInfo shows objScheduleShowInfo1 again.
                nSeqState = 0;
                break;
        }
        Managers.uiDialog.NextData();
    }

    public void CursorMove(Vector3 vTo)
    {
        ColliderBGSet(true);

        TweenPosition tweenPosition = objCursor.AddComponent<TweenPosition>();
        tweenPosition.duration = 0.3f;
        tweenPosition.from = Vector3.zero;
        // For example, vTo (40, -20, 1) ends at (40, -20 + NGStatus.heightGap, 0), with each move
        // starting from local zero.
        tweenPosition.to = new Vector3(vTo.x, vTo.y + vTo.z * NGStatus.heightGap, 0);
        tweenPosition.onFinished.Add(new EventDelegate(this, "funcCursorMoveEnd"));
    }

    void ColliderBGSet(bool bEnable)
    {
        if (!bEnable)
        {
            if (SAClick != null)
                Destroy(SAClick);
        }
        collider.enabled = bEnable;
        objCursor.SetActive(bEnable);
    }

    public void ShowInfo()
    {
        // bKeyDelay holds while funcCusorView is pending. When nSeqState is past 1, the delay is
        // cleared at once, the collider stays off and nothing new appears.
        bKeyDelay = true;

        if (PreObject != null)
            PreObject.SetActive(false);
        collider.enabled = false;
        switch (nSeqState)
        {
            case 0:
                PreObject = objScheduleShowInfo1;
                objScheduleShowInfo1.SetActive(true);
                break;
            case 1:
                PreObject = objScheduleShowInfo2;
                objScheduleShowInfo2.SetActive(true);
                break;
            default:
                bKeyDelay = false;
                return;
        }
        Invoke("funcCusorView", 1.0f);
    }

    void funcShowInfoClick(GameObject obj)
    {
        if (bKeyDelay)
            return;
        obj.SetActive(false);
        objCursor.SetActive(false);
        Managers.uiDialog.NextData();
    }

    void funcCusorView()
    {
        objCursor.SetActive(true);
        objCursor.transform.localPosition = new Vector3(0, 0, 0);
        funcCursorMoveEnd();
        bKeyDelay = false;
        // Counting up here means each info panel shown moves ShowInfo on to the next one.
        ++nSeqState;
    }

    void funcCursorMoveEnd()
    {
        if (objCursor.GetComponent<TweenPosition>() != null)
            Destroy(objCursor.GetComponent<TweenPosition>());

        // Same hand animation setup as CTutorial00: reuse an existing component or add one, 5 fps,
        // looping.
        SAClick = clickSprite.GetComponent<UISpriteAnimation>();
        if (SAClick == null)
        {
            SAClick = clickSprite.AddComponent<UISpriteAnimation>();

        }
        SAClick.framesPerSecond = 5;
        SAClick.namePrefix = "Tutor_Hand";
        SAClick.loop = true;
    }
}
