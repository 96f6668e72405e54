/*
 * Shows one of three notices in a popup and registers the popup with UIManager as SchedulePopup
 * while it is open. OK closes the popup and then moves ngMonthlySchedule to FriendSelect; Cancel
 * only closes it.
 */
using UnityEngine;

// 스케줄 확정 전 알림 (아픔, 비행, 돈 부족): 확인하면 친구 선택으로 넘어가고 취소하면 닫는다.
public class NGSchedulePopup : MonoBehaviour
{
    public GameObject goSickNotice;
    public GameObject goBadNotice;
    public GameObject goNoMoneyNotice;
    public GameObject btnOk;
    public GameObject btnCancel;

    void Awake()
    {
        UIEventListener.Get(btnOk).onClick = funcOk;
        UIEventListener.Get(btnCancel).onClick = funcClose;
    }

    public void SetSickNotice()
    {
        Open(goSickNotice);
    }

    public void SetBadNotice()
    {
        Open(goBadNotice);
    }

    public void SetNoMoneyNotice()
    {
        Open(goNoMoneyNotice);
    }

    private void Open(GameObject goNotice)
    {
        // Exactly the requested notice is left active, so reopening the popup with another notice
        // hides the previous one.
        goSickNotice.SetActive(goNotice == goSickNotice);
        goBadNotice.SetActive(goNotice == goBadNotice);
        goNoMoneyNotice.SetActive(goNotice == goNoMoneyNotice);

        gameObject.SetActive(true);
        UIManager.Inst.ShowUI(UIManager.NGType.SchedulePopup, true);
    }

    private void funcOk(GameObject go)
    {
        // The popup is closed first, so it is already hidden when the schedule screen changes
        // state.
        funcClose(go);

        if (UIManager.Inst.ngMonthlySchedule != null)
            UIManager.Inst.ngMonthlySchedule.ChangeState(NGMonthlySchedule.eMenuState.FriendSelect);
    }

    public void funcClose(GameObject go)
    {
        // A null go skips the button sound, so code can close the popup silently.
        if (go != null)
            Managers.Audio.PushButtonSnd();

        gameObject.SetActive(false);
        UIManager.Inst.ShowUI(UIManager.NGType.SchedulePopup, false);
    }
}
