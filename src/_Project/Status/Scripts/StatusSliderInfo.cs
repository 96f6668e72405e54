/*
 * Shows one ability as a named bar with a numeric value, an optional threshold mark and a floating
 * "+n/-n" change label. SetAbility prepares the bar with the value -1, meaning unknown. A
 * coroutine, or UpdataAbility, then waits until the child's ability can be read and passes it to
 * UpdataValue. UpdataValue animates the changes and colours the value against the mark.
 */
using UnityEngine;
using System.Collections;

public class StatusSliderInfo : MonoBehaviour
{
    public UILabel labelName;
    public UILabel labelValue;
    public TweenScale tsValue;
    public UISlider sliderValue;
    public UISlider sliderMark;
    public UILabel labelDelta;
    public TweenPosition tpDelta;

    [HideInInspector]
    public int nMax;
    [HideInInspector]
    public int nValue;
    /// <summary>
    /// Set by SetAbility. ABILITY_NONE stops any later reads.
    /// </summary>
    [HideInInspector]
    public int nAbilityType;
    [HideInInspector]
    public bool bUpdata = false;

    public void Init()
    {
        gameObject.SetActive(false);
        labelName.text = string.Empty;
        labelValue.text = string.Empty;
    }

    public void SetAbility(int nAbilityType, int nMark, Color clrBar)
    {
        this.nAbilityType = nAbilityType;

		if ( nAbilityType == (int)ABILITY.ABILITY_NONE )
		{
			gameObject.SetActive(false);
			return;
		}

        int nAbility;
        int nMax;
        NGEstimate.AbilityMax(nAbilityType, out nAbility, out nMax);
        // The first output of AbilityMax becomes the bar's maximum. Passing -1 as the value marks
        // it unknown, so the label shows 0 (the clamp lower bound) until real data arrives.
        SetData(Ability.GetAbilityString(nAbilityType), nAbility, -1, nMark, clrBar);

        // The coroutine polls once per frame and stops after the first value it can read.
        StartCoroutine(EnumeratorAbility());
    }

	public void SetData(string strLabel, int nMax, int nValue, int nMark, Color clrBar)
	{
		gameObject.SetActive(true);
		this.nMax = nMax;
		this.nValue = nValue;
		
		if ( labelName )
		{
			labelName.text = strLabel;
		}

		if ( labelValue ) {
			// The label is clamped to the range 0 to nMax, but the bar below gets the unclamped
			// ratio.
			labelValue.text = Mathf.Clamp(nValue,0,nMax).ToString();
		}
		
		if ( sliderValue ) 
		{
			UISprite foreSprite = sliderValue.foregroundWidget.gameObject.GetComponent<UISprite>();
			if ( foreSprite ) {
			foreSprite.color = clrBar;
            }
			
			sliderValue.value = (float)nValue/(float)nMax;
        }

        if (sliderMark)
		{
            // A mark of -1 means no threshold, so the mark slider is hidden.
            if (nMark != -1)
			{
                sliderMark.value = (float)nMark / (float)nMax;
            }
			else
			{
                sliderMark.gameObject.SetActive(false);
            }
        }

		if ( labelDelta ) {
			labelDelta.gameObject.SetActive(false);	
		}
	}
	
	IEnumerator EnumeratorAbility()
    {
        if (nAbilityType == (int)ABILITY.ABILITY_NONE)
        {
            yield break;
        }

        while (true)
        {
            if (Managers.FamilyData.child.ability.GetAbility(nAbilityType) == null)
            {
                yield return null;
                continue;
            }

            short nValue = (short)Managers.FamilyData.child.ability.GetAbility(nAbilityType);
            UpdataValue(nValue);
            yield break;
        }
	}
	
	public void UpdataAbility()
	{
		if ( nAbilityType == (int)ABILITY.ABILITY_NONE )
		{
			return;
		}
		if ( Managers.FamilyData.child.ability.GetAbility(nAbilityType) != null )
		{
			short nValueNew = (short)Managers.FamilyData.child.ability.GetAbility(nAbilityType);
			UpdataValue(nValueNew);
        }
		else
		{
			// Unlike the coroutine, this path retries once per second until the ability can be
			// read.
			Invoke("UpdataAbility", 1);
		}
	}
	
	public void UpdataValue(int nNewValue)
	{
		// Repeating the same value does nothing, so the tweens replay only on a real change.
		if ( nValue == nNewValue ) 
		{
			return;
        }

        // No delta is shown for the first real value, because the -1 placeholder is not a previous
        // value.
        if (labelDelta && nValue != -1)
        {
			labelDelta.gameObject.SetActive(true);
            // The format gives "+5" for a change from 40 to 45, and "-3" for a change from 45 to
            // 42.
            labelDelta.text = string.Format("{0:+0;-0; 0}", nNewValue - nValue);

            if (tpDelta)
            {
                tpDelta.ResetToBeginning();
                tpDelta.PlayForward();
            }
        }
        nValue = nNewValue;

        if (labelValue)
        {
            labelValue.text = Mathf.Clamp(nValue, 0, nMax).ToString();
        }

        if (tsValue)
        {
            tsValue.ResetToBeginning();
            tsValue.PlayForward();
        }

        if (sliderValue)
        {
            sliderValue.value = (float)nValue / (float)nMax;
        }

        if (labelValue && sliderMark)
        {
            if (sliderValue)
            {
                // The value turns red when the bar is at or below the mark, and white only when it
                // is strictly above.
                labelValue.color = (sliderValue.value > sliderMark.value) ? Color.white : Color.red;
            }
        }
	}

	public void Finished_TweenPosition()
	{
		// UITweener.current is the tween that raised this finish callback, so the object that just
		// finished animating is hidden.
		UITweener.current.gameObject.SetActive(false);
	}
}
