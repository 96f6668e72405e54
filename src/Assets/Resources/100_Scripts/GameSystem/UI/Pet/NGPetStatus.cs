/*
 * Shows a floating pet status popup with level and progress within the current level, taken from
 * the pet table's per-level maximum experience. Awake scales the popup and its ground offset to
 * the screen width once. SetPosition then places it above a pet and nudges it sideways relative to
 * the player. OnEnable hands its object to ngEmptyCollider.SetCurrentAcviecUI.
 */
using UnityEngine;

public class NGPetStatus : MonoBehaviour
{
    public UILabel				uiLabelLevel;					// 레벨(숫자)
    public UILabel				uiLabelExp;						// 경험치(%)
    public UISlider				uiSliderExp;					// 경험치 슬라이더

	private Vector3 vMenuOffsetFly = new Vector3(0f,0.6f,-0.5f);
	private Vector3 vMenuOffset = new Vector3(0f,0.25f,-0.5f);
	private Vector3 vInitScale = new Vector3(0.004f,0.004f,0.004f);

	void Awake()
	{
		// Width 1920 gives 1280/1920 ≈ 0.667 and width 800 gives (800+400)/1280 = 0.9375. Only the
		// ground offset's height and the scale use it, not vMenuOffsetFly.
		float fMul = 0f;
		if(Screen.width >= 1280)
			fMul = 1280f/(float)Screen.width;
		else
			fMul = ((float)Screen.width + 400)/1280f;

		vInitScale *= fMul;
		vMenuOffset = new Vector3(vMenuOffset.x, vMenuOffset.y*fMul, vMenuOffset.z);
	}

    void OnEnable()
    {
        if (UIManager.Inst.ngEmptyCollider)
        {
            UIManager.Inst.ngEmptyCollider.SetCurrentAcviecUI(this.gameObject);
        }
    }

    void OnDisable()
    {
    }

    public void SetStatus(int itemid, byte level, int exp)
    {
        // Experience is cumulative. If level 1 ends at 100 and level 2 at 250, then exp 180 at
        // level 2 gives span 150 and gap 80, so the factor is 0.533 and the label shows 53%. Lerp
        // clamps the factor to 0..1.
        int prevExp = GetPrevMaxExp(itemid, level);				// 전단계 최대경험치 취득
        int currLevelExp = GetMaxExp(itemid, level) - prevExp;	// 단계별 최대경험치 계산
        int expGap = exp - prevExp;                             // 현재단계에서 얻은 경험치

		float fExpFactor = Mathf.Lerp(0f , 1f, (float)expGap / (float)currLevelExp);

        if (uiLabelLevel != null)
        {
            uiLabelLevel.text = string.Format("Lv.{0}", level);
        }
        if (uiLabelExp != null)
        {
            // A full bar below level 20 shows 99%, and because the slider is set afterwards, it
            // also stops at 0.99.
            if(level != 20 && expGap == currLevelExp)
            {
                fExpFactor = 0.99f;
            }
			uiLabelExp.text = string.Format("({0}%)", (int)(fExpFactor*100f));
        }
        if (uiSliderExp != null)
        {
			uiSliderExp.value = fExpFactor;
        }
    }

    /// <summary>
    /// For level 0 the byte cast wraps to 255; a level with no table row yields 0.
    /// </summary>
    private int GetPrevMaxExp(int index, byte byLevel)
    {
        return GetMaxExp(index, (byte)(byLevel - 1));
    }

    /// <summary>
    /// Scans every pet table row and returns the first match on pet ID and level, or 0 if none
    /// matches.
    /// </summary>
    private int GetMaxExp(int index, byte byLevel)
    {
        int nRet = 0;

        foreach (var pair in Managers.table.m_tbl_Pet.Values)
        {
            GameTableStruct.PET_TABLE data = pair;
            if (data.dwPetID == index && data.bPetLv == byLevel)
            {
                nRet = (int)data.dPetExpMax;
                break;
            }
        }

        return nRet;
    }

	public void SetPosition(Vector3 rootPos, bool bFlyingPet)
	{
		if(bFlyingPet)
			rootPos += vMenuOffsetFly;
		else
			rootPos += vMenuOffset;

		EntityMyself player = EntityMgr.Instance.GetEntityMySelf();
		if(player != null)
		{
			if(player.entityGO)
			{
				// The popup shifts 0.125 toward the player's side: right when the player is to its
				// right, otherwise left.
				if(player.entityGO.transform.position.x > rootPos.x) 
				{
					rootPos += new Vector3(0.125f, 0.0f, 0.0f);
				}
				else
				{
					rootPos += new Vector3(-0.125f, 0.0f, 0.0f);
				}
			}
		}
		gameObject.transform.localPosition = rootPos;
		gameObject.transform.localScale = vInitScale;
	}

    public void funcClose(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
}
