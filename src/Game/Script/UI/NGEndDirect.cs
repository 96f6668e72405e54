/*
 * Runs the steps after an ending. StartEnding closes or clears the dialog, reports the ending as
 * read and flags a temporary ending. RewardWnd looks up the ending's grade and, for grades 1 to 3,
 * shows a reward window whose button leads to funcEnd. funcEnd clears the end-direct flag, sends
 * the ending-scene packet, hides this object and turns off ending mode on the collider.
 */
using UnityEngine;

public class NGEndDirect : MonoBehaviour
{
    public GameObject rewardWnd;
    public GameObject rewardBtn;

    public UISprite rank;
    public UILabel abilityLabel;

    private void Awake()
    {
        UIEventListener.Get(rewardBtn).onClick = onClickRewardbtn;
    }

    public void StartEnding()
    {
        if (Managers.FamilyData.IsTutorial(10))
        {
            UIManager.Inst.ngDialog.SetTexBG(null);
        }
        else
        {
            Managers.uiDialog.active = false;
            Managers.uiDialog.EndDialog();
        }
        Managers.Packet.sendEndingReadSingleEnding(Managers.FamilyData.Userid, Managers.FamilyData.child.name);
        Managers.FamilyData.bIsTempEnding = true;

    }

    public void RewardWnd()
    {
        Managers.uiDialog.active = false;
        Managers.uiDialog.EndDialog();

        // The grade stays 1 when the ending id is not in the table; any grade outside 1 to 3 skips
        // the window and finishes at once.
        byte grade = 1;

        GameTableStruct.PMO_ENDING_TABLE res;
        if (Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.child.endingid, out res))
        {
            grade = res.bEndingGradeType;
        }

        string abilityText = string.Empty;
        switch (grade)
        {
            default:
                funcEnd();
                return;
            case 1:
                abilityText = "2";
                break;
            case 2:
            case 3:
                abilityText = "1";
                break;
        }

        abilityLabel.text = string.Format(StringDefine.Get(20032), abilityText);
        // E.g. grade 2 gives "MUI_grademark02".
        rank.spriteName = "MUI_grademark0"+grade;
        this.gameObject.SetActive(true);
        rewardWnd.SetActive(true);
    }

    void onClickRewardbtn(GameObject obj)
    {
        // The window closes first, then funcEnd hides this whole object.
        rewardWnd.SetActive(false);
        funcEnd();
    }

    public void funcEnd()
    {
        Managers.FamilyData.bIsEndDirect = false;

        Managers.Packet.sendEndingScene();

        this.gameObject.SetActive(false);

        if (UIManager.Inst.ngEndingCollider)
            UIManager.Inst.ngEndingCollider.SetEndingMode(false);
    }

    void func()
    {
        Managers.Packet.sendEndingScene();
    }

    public void Nurture()
    {
        if (UIManager.Inst.ngPetPanel != null)
        {
            UIManager.Inst.ngPetPanel.ShowHatching();
        }
    }
}
