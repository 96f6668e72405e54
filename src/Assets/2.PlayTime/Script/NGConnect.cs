/*
 * Drives a two-panel connection notice: element 1 is a waiting image, element 0 an exit window
 * whose button calls Managers.reStart and then hides both panels.
 */
using UnityEngine;

public class NGConnect : MonoBehaviour
{
    public GameObject objBtnClick;
    public UILabel labelTitle, labelMessage, labelBtn;
    public GameObject[] objConnectPanel = new GameObject[2];

    private void Awake()
    {
        UIEventListener.Get(objBtnClick).onClick = OnBtnClick;

        labelTitle.text = StringDefine.Get(314);
        labelMessage.text = StringDefine.Get(315);
        labelBtn.text = StringDefine.Get(14);
    }

    void OnBtnClick(GameObject obj)
    {
        Managers.reStart();
        ShowExitWindow(false);
    }

    public void ShowWaittingImg(bool bActive)
    {
        objConnectPanel[1].SetActive(bActive);
    }

    public void ShowExitWindow(bool bActive)
    {
        // The waiting image is always hidden first, so this call never leaves it showing alongside
        // the exit window.
        objConnectPanel[1].SetActive(false);
        objConnectPanel[0].SetActive(bActive);
    }
}
