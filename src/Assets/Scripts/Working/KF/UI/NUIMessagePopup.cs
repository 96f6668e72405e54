/*
 * Modal message popup with either a single OK button or OK and Cancel. A ShowMessage call opens
 * the panel, resets the layout, wires the buttons and sets the text. Reset clears onClickEvent, so
 * a caller must assign its callback after calling ShowMessage. ShowQuitMessage wires the buttons
 * to end the application instead.
 */
using UnityEngine;

public class NUIMessagePopup : NUIBase
{
    public enum BT
    {
        OK = 1,
        OKCANCEL = 2,
    }
    public delegate void OnClickEvent(ClickedBtn click);

    public GameObject prefab;


    public UILabel text;
    public UIButtonDelegate btOk;
    public UIButtonDelegate btCancel;
    public Vector3 openPosition = Vector3.one;
    private Vector3 posOk;
    private Vector3 posCancel;
    private Vector3 local;


    public OnClickEvent onClickEvent;

    public override void Update()
    {
        base.Update();
    }

    public override void OnOpenEvent()
    {
        // Places the panel at a fixed depth of -710 on z whenever it opens.
        biPanel.transform.localPosition = new Vector3(0, 0, -710.0f);

    }

    void OnOk(GameObject obj)
    {
        // The popup is hidden before the callback runs, so the callback may open it again with a
        // new message.
        Show(false);

        if (onClickEvent != null)
            onClickEvent.Invoke(ClickedBtn.OK);

        ClaySoundManager.Inst.Play("click");
    }

    void OnCancel(GameObject obj)
    {
        Show(false);

        if (onClickEvent != null)
            onClickEvent.Invoke(ClickedBtn.CANCEL);

        ClaySoundManager.Inst.Play("click");
    }

    void Reset(BT _bt)
    {
        onClickEvent = null;
        openPosition = Vector3.one;
        // OK plus Cancel restores the stored button positions; OK alone centres the OK button on x
        // and hides Cancel.
        if (_bt == BT.OKCANCEL)
        {
            btOk.transform.localPosition = posOk;
            btCancel.transform.localPosition = posCancel;
            NGUITools.SetActive(btCancel.gameObject, true);
        }
        else
        {
            btOk.transform.localPosition = new Vector3(0, posOk.y, posOk.z);
            NGUITools.SetActive(btCancel.gameObject, false);
        }
    }

    public void ShowMessage(string message, float time, BT _bt, Vector3 panelPosition)
    {
        Show(true, time);

        Reset(_bt);
        // Assigned after Reset, because Reset puts openPosition back to Vector3.one.
        openPosition = panelPosition;
        btOk.SetInputDelegate(OnOk);
        btCancel.SetInputDelegate(OnCancel);

        text.text = message;
    }

    public void ShowMessage(string message, float time, BT _bt)
    {
        Show(true, time);

        Reset(_bt);

        btOk.SetInputDelegate(OnOk);
        btCancel.SetInputDelegate(OnCancel);

        text.text = message;
    }

    public void ShowQuitMessage(string message, float time, BT _bt)
    {
        Show(true, time);

        Reset(_bt);

        btOk.SetInputDelegate(OnQuitOk);
        btCancel.SetInputDelegate(OnQuitCancel);

        text.text = message;
    }

    void OnQuitOk(GameObject obj)
    {
        // On Android and iPhone the socket is released and the process is killed; other platforms
        // call Application.Quit.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Managers.Packet.SocketRelese();
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
        else
        {
            Application.Quit();
        }
    }

    void OnQuitCancel(GameObject obj)
    {
        Show(false);
    }
}
