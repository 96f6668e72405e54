/*
 * Shows the outcome of a pet enchant, merge or option change: the pet's icon, name, level,
 * enchant, state and grade, before and after stat tooltips or a result message, and a timed
 * success or fail effect with a sound. SetResult must run first, because it stores the success
 * flag and result kind that SetResultData and the confirm button read. SetResultSrcPet should come
 * before SetResultData so that the source pet's tooltip is held for comparison. The confirm button
 * then hands control back to the pet panel, depending on the result kind.
 */
using UnityEngine;

public class NGPetResultPanel : MonoBehaviour
{
	public GameObject successObj;
	public GameObject failObj;

	public UISprite uiSpriteIcon;
	public UILabel uiLabelName;
	public UILabel uiLabelLevel;
	public UILabel uiLabelEnchant;
	public UILabel uiLabelState;

	public UILabel uiLabelSrcStat;
	public UILabel uiLabelAfterStat;
	public UILabel uiLabelResult;

	public GameObject fxSuccess;
	public GameObject fxFail;
	public GameObject fxExplosion;

	/// <summary>
	/// Grade stars. SetGrade only touches them when the array holds at least four entries.
	/// </summary>
	public GameObject[] uiGradeObjs = new GameObject[4];

	NGPet ngPetSrc = null;
	NGPet ngPetResult = null;
	/// <summary>
	/// Copied when the source pet is set, so the enchant "before" text does not change if the
	/// source pet object changes later.
	/// </summary>
	string szSrcTooltip = string.Empty;
	/// <summary>
	/// A value of 1 means success. Any other value is treated as failure.
	/// </summary>
	byte bySuccess = 0;

	ePetResult resultState;



	/// <summary>
	/// Reads bySuccess and resultState, so SetResult has to be called before this method.
	/// </summary>
	public void SetResultData(NGPet ngPet)
	{
		ngPetResult = ngPet;
		UpdateResult(ngPetResult);

		if (bySuccess == 1)
		{
			SetTooltip(resultState);
		}
		else
		{
			SetFailMessage(resultState);
		}
	}

	public void DeActiveAllObjects()
	{
		if (successObj)
		{
			successObj.SetActive(false);
		}
		if (failObj)
		{
			failObj.SetActive(false);
		}
	}


	public void UpdateResult(NGPet ngPet)
	{
		if (ngPet != null)
		{
			SetIcon(ngPet.dwIndex);
			SetName(ngPet.szName);
			SetLevel(ngPet.byLevel);
			SetEnchant(ngPet.nEnchant);
			SetState(ngPet.bSelect);
			SetGrade(ngPet.byGrade);
		}
	}

	public void SetResultSrcPet(NGPet ngPet)
	{
		ngPetSrc = ngPet;
		if (ngPetSrc != null)
		{
			szSrcTooltip = ngPetSrc.szTooltip;
		}
	}


	void SetIcon(int index)
	{
		if (uiSpriteIcon != null)
		{
			NGPetPanel.GetBigIcon(index, uiSpriteIcon);
		}
	}

	void SetName(string name)
	{
		if (uiLabelName != null)
		{
			uiLabelName.text = name;
		}
	}


	void SetLevel(byte byLevel)
	{
		if (uiLabelLevel != null)
		{
			if (byLevel == 0)
			{
				uiLabelLevel.text = string.Empty;
			}
			else
			{
				uiLabelLevel.text = string.Format("Lv.{0}", byLevel);
			}
		}
	}

	void SetEnchant(int nEnchant)
	{
		if (uiLabelEnchant != null)
		{
			if (nEnchant == 0)
			{
				uiLabelEnchant.text = string.Empty;
			}
			else
			{
				uiLabelEnchant.text = string.Format("+{0}", nEnchant);
			}
		}
	}

	void SetState(bool bSelect)
	{
		if (uiLabelState != null)
		{
			uiLabelState.text = (bSelect) ? StringDefine.Get(1210) : string.Empty;
		}
	}

	void SetGrade(byte byGrade)
	{
		if (uiGradeObjs == null)
			return;

		if (uiGradeObjs.Length > 3)
		{
			for (int i = 0; i < 4; i++)
			{
				if (uiGradeObjs[i] != null)
				{
					// The first byGrade objects are switched on. For example, byGrade 2 turns on
					// indices 0 and 1, and byGrade 0 turns all of them off.
					uiGradeObjs[i].SetActive((i <= byGrade - 1) && (true));
				}
			}
		}
	}


	public void SetResult(byte success, ePetResult eResult)
	{
		bySuccess = success;
		resultState = eResult;

		SetUIObjects();
		SetEffectObj(bySuccess);

		if (bySuccess == 1)
		{
			SetTooltip(resultState);

			Managers.Audio.Play("E_Arb_Success");
		}
		else
		{
			SetFailMessage(resultState);
			Managers.Audio.Play("E_Arb_Fail");
		}
	}

	void SetUIObjects()
	{
		// A merge result always uses the failObj layout, whatever the success flag says. Only a
		// successful enchant or option change shows successObj.
		if (resultState == ePetResult.Merge || bySuccess != 1)
		{
			//fail obj
			if (successObj)
			{
				successObj.SetActive(false);
			}

			if (failObj)
			{
				failObj.SetActive(true);
			}
		}
		else
		{
			//success obj
			if (successObj)
			{
				successObj.SetActive(bySuccess == 1 && true);
			}
			if (failObj)
			{
				failObj.SetActive(bySuccess != 1 && true);
			}
		}
	}

	void SetEffectObj(byte success)
	{
		if (success == 1)
		{
			SetSuccessFx(true);
			// Turns the effect off again after two seconds through Unity's Invoke, which looks up
			// the method by name, so renaming SuccessFxOff or FailFxOff would break this call.
			Invoke("SuccessFxOff", 2f);
		}
		else
		{
			SetFailFx(true);
			Invoke("FailFxOff", 2f);
		}
	}

	void SuccessFxOff()
	{
		SetSuccessFx(false);
	}

	void SetSuccessFx(bool bActive)
	{
		if (fxSuccess)
		{
			fxSuccess.SetActive(bActive);
			if (bActive)
			{
				NGPetPanel.PlayAllTweeners(fxSuccess);
			}
			else
			{
				// Resets the tweens so the next activation plays from the start.
				NGPetPanel.ResetAllTweeners(fxSuccess);
			}
		}
	}

	void FailFxOff()
	{
		SetFailFx(false);
	}

	void SetFailFx(bool bActive)
	{
		if (fxFail)
		{
			fxFail.SetActive(bActive);
		}

		if (bActive)
		{
			NGPetPanel.PlayAllTweeners(fxFail);
		}
		else
		{
			NGPetPanel.ResetAllTweeners(fxFail);
		}
	}



	//===============================================
	// OK Button
	//
	public void funcConfirm()
	{
		switch (resultState)
		{
			// Pets at enchant 5 or higher close this flow and reopen the pet panel with the result
			// pet. Lower enchant levels return to the enchant panel so the player can try again.
			case ePetResult.Enchant:
				{
					if (ngPetResult != null && ngPetResult.nEnchant >= 5)
					{
						// 5강 성공한 경우 완료창으로 이동
						DeActiveAllObjects();
						UIManager.Inst.ngPetPanel.funcClose();
						UIManager.Inst.ngPetPanel.SetPetData(ngPetResult);
					}
					else
					{
						UIManager.Inst.ngPetPanel.EnchantPanelChange();
					}
				}
				break;

			case ePetResult.Merge:
				DeActiveAllObjects();
				UIManager.Inst.ngPetPanel.funcClose();
				if (ngPetResult != null)
				{
					UIManager.Inst.ngPetPanel.SetPetData(ngPetResult);
				}
				break;

			case ePetResult.OptionChange:
				UIManager.Inst.ngPetPanel.ResultPanelChange();
				break;
		}
	}



	public void SetTooltip(ePetResult eResult)
	{
		if (eResult == ePetResult.Enchant)
		{
			if (uiLabelSrcStat != null)
			{
				// Enchant shows the tooltip text captured in SetResultSrcPet. OptionChange below
				// reads the source pet's tooltip at the time it runs.
				if (ngPetSrc)
				{
					uiLabelSrcStat.text = szSrcTooltip;
				}
			}

			if (uiLabelAfterStat != null)
			{
				if (ngPetResult)
				{
					uiLabelAfterStat.text = ngPetResult.szTooltip;
				}
			}
		}
		else if (eResult == ePetResult.Merge)
		{
			if (uiLabelResult != null)
			{
				if (ngPetResult)
				{
					// The localized format string gets the result pet's name as argument {0}.
					uiLabelResult.text = string.Format(StringDefine.Get(1211), ngPetResult.szName);
				}
			}
		}
		else if (eResult == ePetResult.OptionChange)
		{
			if (uiLabelSrcStat != null)
			{
				if (ngPetSrc)
				{
					uiLabelSrcStat.text = ngPetSrc.szTooltip;
				}
			}

			if (uiLabelAfterStat != null)
			{
				if (ngPetResult)
				{
					uiLabelAfterStat.text = ngPetResult.szTooltip;
				}
			}
		}
	}

	public void SetFailMessage(ePetResult eResult)
	{
		if (uiLabelResult != null)
		{
			// The same message is shown for every result kind.
			uiLabelResult.text = StringDefine.Get(1212);
		}
	}
}
