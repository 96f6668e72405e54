/*
 * Runs the ending evaluation screen, which has five score panels, a detail popup and five help
 * buttons. OpenEndResult(int) shows the current child's own result. It saves an ending card and
 * opens the ending rank panel, then animates the panels one after another through a callback
 * chain: panel 1, then 3, 2, 4 and 5. OpenEndResult(revPck_EndingHighScores) fills the panels at
 * once from a high-score packet and copies that child's data into Managers.FamilyData.Endchild.
 * funcClose and RecvEndStart reset all five panels and hide the screen. Depth layers this screen's
 * panels above the album panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NGEndingResult : MonoBehaviour
{
	public UILabel uiLabelFName;

	public UILabel uiLabelMyName;

	public UISprite uiSpriteFamilyRank;

	/// <summary>
	/// Panels 1 to 5 hold the daughter, wedding, job, item and total scores, in that order, as
	/// filled by both OpenEndResult overloads.
	/// </summary>
	public NGEndingEstimate ngEstimate_1;

	public NGEndingEstimate ngEstimate_2;

	public NGEndingEstimate ngEstimate_3;

	public NGEndingEstimate ngEstimate_4;

	public NGEndingEstimate ngEstimate_5;

	public NGEndingEstimateDetail ngEndingEstimateDetail;

	/// <summary>
	/// Awake wires the five help buttons to the detail popup; their shared parent is shown only on
	/// the own-result path.
	/// </summary>
	public UIButton[] btHelp = new UIButton[5];

	private string szRankSpriteName = string.Empty;

	/// <summary>
	/// Set by Est2 to the name of the child's ending, or left empty if the ending id is not in the
	/// table.
	/// </summary>
	public string szEndingName = string.Empty;

	private void Awake()
	{
		// Button index to detail category: 0 daughter, 1 wedding, 2 job, 3 item, 4 total.
		EventDelegate.Set(btHelp[0].onClick, funcDaughterDetail);
		EventDelegate.Set(btHelp[1].onClick, funcWeddingDetail);
		EventDelegate.Set(btHelp[2].onClick, funcJobDetail);
		EventDelegate.Set(btHelp[3].onClick, funcItemDetail);
		EventDelegate.Set(btHelp[4].onClick, funcTotalDetail);
		btHelp[0].gameObject.GetComponentInChildren<UILabel>().text = StringDefine.Get(200108);
		btHelp[1].gameObject.GetComponentInChildren<UILabel>().text = StringDefine.Get(200108);
		btHelp[2].gameObject.GetComponentInChildren<UILabel>().text = StringDefine.Get(200108);
		btHelp[3].gameObject.GetComponentInChildren<UILabel>().text = StringDefine.Get(200108);
		btHelp[4].gameObject.GetComponentInChildren<UILabel>().text = StringDefine.Get(200108);
		// The help buttons start hidden; only OpenEndResult(int) turns them on.
		btHelp[0].transform.parent.gameObject.SetActive(false);
		ngEndingEstimateDetail.Close();
	}

	/// <summary>
	/// Keeps this object's active state and UIManager's record of the EndingResult screen in step.
	/// </summary>
	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		UIManager.Inst.ShowUI(UIManager.NGType.EndingResult, bShow);
	}

	private void funcDaughterDetail()
	{
		ngEndingEstimateDetail.EstimateDaughter();
	}

	private void funcWeddingDetail()
	{
		ngEndingEstimateDetail.EstimateWedding();
	}

	private void funcJobDetail()
	{
		ngEndingEstimateDetail.EstimateJob();
	}

	private void funcItemDetail()
	{
		ngEndingEstimateDetail.EstimateItem();
	}

	private void funcTotalDetail()
	{
		ngEndingEstimateDetail.EstimateTotal();
	}

	public void funcClose(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		// When bIsTempEnding is set, the screen stays open and an ending start packet is sent.
		// Otherwise the panels are reset and the screen is hidden right away, the same reset
		// RecvEndStart does.
		if (Managers.FamilyData.bIsTempEnding)
		{
			Managers.Packet.sendEndingStart();
		}
		else
		{
			ngEstimate_1.ActiveInit();
			ngEstimate_2.ActiveInit();
			ngEstimate_3.ActiveInit();
			ngEstimate_4.ActiveInit();
			ngEstimate_5.ActiveInit();
			// Only panel 4 has its grid objects removed; it is also the only panel whose
			// AniEstimateData call (in Est4) passes true.
			ngEstimate_4.GridObjDel();
			Show(false);
		}
	}

	public void RecvEndStart()
	{
		ngEstimate_1.ActiveInit();
		ngEstimate_2.ActiveInit();
		ngEstimate_3.ActiveInit();
		ngEstimate_4.ActiveInit();
		ngEstimate_5.ActiveInit();
		ngEstimate_4.GridObjDel();
		Show(false);
		// The album's job collection opens only when bIsEndDirect is set and AlbumSlotCheck is
		// false, and the room menu and status UI are hidden along with it.
		if (Managers.FamilyData.bIsEndDirect)
		{
			if (!Managers.FamilyData.AlbumSlotCheck)
			{
				UIManager.Inst.ngAlbum.EndingJobCollectionShow();
				UIManager.Inst.ngRoomMenu.gameObject.SetActive(false);
				UIManager.Inst.ngStatus.gameObject.SetActive(false);
			}
		}
		// During tutorial step 11, the dialog moves to its next entry.
		if (Managers.FamilyData.IsTutorial(11))
		{
			Managers.uiDialog.NextData();
		}
	}

	public void funcEndingInfo(GameObject go)
	{
		UIManager.Inst.LoadStatusDetail(true);
	}

	public void SetFamilyName()
	{
		if (uiLabelFName != null)
		{
			uiLabelFName.text = Managers.FamilyData.szName;
		}
		if (uiLabelMyName != null)
		{
			uiLabelMyName.text = Managers.FamilyData.child.name;
		}
	}

	/// <summary>
	/// Ranks 1 to 7 each pick their own sprite; any other value, such as 0 or 8, falls back to the
	/// rank 1 sprite.
	/// </summary>
	public void SetFamilyRank()
	{
		switch (Managers.FamilyData.FamilyRank)
		{
		case 1:
			szRankSpriteName = "MUI_markfamily01";
			break;
		case 2:
			szRankSpriteName = "MUI_markfamily02";
			break;
		case 3:
			szRankSpriteName = "MUI_markfamily03";
			break;
		case 4:
			szRankSpriteName = "MUI_markfamily04";
			break;
		case 5:
			szRankSpriteName = "MUI_markfamily05";
			break;
		case 6:
			szRankSpriteName = "MUI_markfamily06";
			break;
		case 7:
			szRankSpriteName = "MUI_markfamily07";
			break;
		default:
			szRankSpriteName = "MUI_markfamily01";
			break;
		}
		if (uiSpriteFamilyRank != null)
		{
			uiSpriteFamilyRank.spriteName = szRankSpriteName;
		}
	}

	public void OpenEndResult(revPck_EndingHighScores data)
	{
		// When the child room visit flag is set, depth, help-button visibility and Show are
		// skipped, so only the data below is filled. The flag is cleared at the end either way, so
		// the next call shows the screen.
		if (!UIManager.Inst.ngAlbum.bEndingChildRoomVisit)
		{
			Depth();
			btHelp[0].transform.parent.gameObject.SetActive(false);
		}
		// Each entry overwrites the same labels and Endchild, so only the last one stays. An empty
		// list changes nothing, but the screen is still shown unless the visit flag was set.
		foreach (revPck_EndingHighScores.TopRank topRank in data.topRankList)
		{
			uiLabelFName.text = topRank.familyName;
			uiLabelMyName.text = topRank.name;
			ngEstimate_1.SetDescription(StringDefine.Get(200101));
			ngEstimate_1.SetEstimateData(topRank.nDaughterScore, eEstimateType.Daughter);
			ngEstimate_1.SetDescEstimate(string.Format(StringDefine.Get(200106), topRank.name));
			ngEstimate_2.SetDescription(StringDefine.Get(200102));
			ngEstimate_2.SetEstimateData(topRank.weddingScore, eEstimateType.Wedding);
			// Wedding ids 7 to 11 use the fixed string 240 instead of a table name, as Est3 does.
			// Other ids that are not in the table leave the earlier description in place.
			if ((topRank.wedding >= 7) && (topRank.wedding <= 11))
			{
				ngEstimate_2.SetDescEstimate(StringDefine.Get(240));
			}
			else
			{
				GameTableStruct.WEDDING_TABLE value;
				if (Managers.table.m_tbl_Wedding.TryGetValue(topRank.wedding, out value))
				{
					ngEstimate_2.SetDescEstimate(value.szWeddingName);
				}
			}
			ngEstimate_3.SetDescription(StringDefine.Get(200103));
			ngEstimate_3.SetEstimateData(topRank.jobScore, eEstimateType.Job);
			GameTableStruct.PMO_ENDING_TABLE value2;
			if (Managers.table.m_tbl_Ending.TryGetValue(topRank.endingIdex, out value2))
			{
				ngEstimate_3.SetDescEstimate(value2.szName);
			}
			ngEstimate_4.SetDescription(StringDefine.Get(200104));
			ngEstimate_4.SetEstimateData(topRank.nItemScore, eEstimateType.Item);
			ngEstimate_4.SetDescEstimate(string.Format(StringDefine.Get(200106), topRank.familyName));
			ngEstimate_5.SetDescription(StringDefine.Get(200105));
			ngEstimate_5.SetEstimateData(topRank.score, eEstimateType.Horoscope);
			ngEstimate_5.SetDescEstimate(StringDefine.Get(241));
			Managers.FamilyData.Endchild.name = topRank.name;
			Managers.FamilyData.Endchild.age = 18;
			// Month is clamped to 1 to 12 and day to 1 to 31 before the date is built; the year is
			// fixed at 1200.
			Managers.FamilyData.Endchild.birthday = new System.DateTime(1200, Mathf.Clamp(topRank.birthMonth, 1, 12), Mathf.Clamp(topRank.birthDay, 1, 31));
			Managers.FamilyData.Endchild.horoscope = topRank.horoscope;
			Managers.FamilyData.Endchild.blood = topRank.blood;
			// Ids 71 to 75 (personal connection, height, weight, breast, hip) are written only to
			// ability. Ids 1 to 26 are each written once to ability and again, with the same
			// values, to abilityBase.
			Managers.FamilyData.Endchild.ability.SetAbility(75, topRank.personalConnection);
			Managers.FamilyData.Endchild.Disease = topRank.disease;
			Managers.FamilyData.Endchild.Misdeed = topRank.misdeed;
			Managers.FamilyData.Endchild.endingid = topRank.endingIdex;
			Managers.FamilyData.Endchild.targetEndingid = topRank.nTargetEnding;
			if (Managers.table.m_tbl_Ending.TryGetValue(topRank.endingIdex, out value2))
			{
				// Left unchanged when endingIdex is not in the ending table.
				Managers.FamilyData.Endchild.byHopeSelect = value2.bJobType;
			}
			Managers.FamilyData.Endchild.ability.SetAbility(73, topRank.height);
			Managers.FamilyData.Endchild.ability.SetAbility(74, topRank.weight);
			Managers.FamilyData.Endchild.ability.SetAbility(71, topRank.breast);
			Managers.FamilyData.Endchild.ability.SetAbility(72, topRank.hip);
			Managers.FamilyData.Endchild.ability.SetAbility(1, topRank.stamina);
			Managers.FamilyData.Endchild.ability.SetAbility(2, topRank.strength);
			Managers.FamilyData.Endchild.ability.SetAbility(3, topRank.intelligence);
			Managers.FamilyData.Endchild.ability.SetAbility(4, topRank.grace);
			Managers.FamilyData.Endchild.ability.SetAbility(5, topRank.charm);
			Managers.FamilyData.Endchild.ability.SetAbility(17, topRank.warriorEstimate);
			Managers.FamilyData.Endchild.ability.SetAbility(11, topRank.attackskill);
			Managers.FamilyData.Endchild.ability.SetAbility(12, topRank.attackpower);
			Managers.FamilyData.Endchild.ability.SetAbility(13, topRank.defence);
			Managers.FamilyData.Endchild.ability.SetAbility(19, topRank.socialEstimate);
			Managers.FamilyData.Endchild.ability.SetAbility(21, topRank.manner);
			Managers.FamilyData.Endchild.ability.SetAbility(22, topRank.art);
			Managers.FamilyData.Endchild.ability.SetAbility(23, topRank.speech);
			Managers.FamilyData.Endchild.ability.SetAbility(6, topRank.morality);
			Managers.FamilyData.Endchild.ability.SetAbility(7, topRank.faith);
			Managers.FamilyData.Endchild.ability.SetAbility(8, topRank.destiny);
			Managers.FamilyData.Endchild.ability.SetAbility(9, topRank.sensitivity);
			Managers.FamilyData.Endchild.ability.SetAbility(10, topRank.stress);
			Managers.FamilyData.Endchild.ability.SetAbility(18, topRank.magicEstimate);
			Managers.FamilyData.Endchild.ability.SetAbility(14, topRank.magicskill);
			Managers.FamilyData.Endchild.ability.SetAbility(15, topRank.magicpower);
			Managers.FamilyData.Endchild.ability.SetAbility(16, topRank.magicdefence);
			Managers.FamilyData.Endchild.ability.SetAbility(20, topRank.houseworkEstimate);
			Managers.FamilyData.Endchild.ability.SetAbility(24, topRank.cook);
			Managers.FamilyData.Endchild.ability.SetAbility(25, topRank.cleaning);
			Managers.FamilyData.Endchild.ability.SetAbility(26, topRank.personality);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(1, topRank.stamina);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(2, topRank.strength);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(3, topRank.intelligence);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(4, topRank.grace);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(5, topRank.charm);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(17, topRank.warriorEstimate);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(11, topRank.attackskill);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(12, topRank.attackpower);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(13, topRank.defence);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(19, topRank.socialEstimate);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(21, topRank.manner);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(22, topRank.art);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(23, topRank.speech);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(6, topRank.morality);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(7, topRank.faith);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(8, topRank.destiny);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(9, topRank.sensitivity);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(10, topRank.stress);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(18, topRank.magicEstimate);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(14, topRank.magicskill);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(15, topRank.magicpower);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(16, topRank.magicdefence);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(20, topRank.houseworkEstimate);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(24, topRank.cook);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(25, topRank.cleaning);
			Managers.FamilyData.Endchild.abilityBase.SetAbility(26, topRank.personality);
		}
		if (!UIManager.Inst.ngAlbum.bEndingChildRoomVisit)
		{
			Show(true);
		}
		UIManager.Inst.ngAlbum.bEndingChildRoomVisit = false;
	}

	/// <summary>
	/// endIndex goes only to the rank panel. The ending card, names and messages all use
	/// Managers.FamilyData.child.endingid.
	/// </summary>
	public void OpenEndResult(int endIndex)
	{
		if (Managers.FamilyData.IsTutorial(11))
		{
			Managers.uiDialog.NextData();
		}
		Depth();
		btHelp[0].transform.parent.gameObject.SetActive(true);
		SaveEndingCard(Managers.FamilyData.child.endingid);
		uiLabelFName.text = Managers.FamilyData.FamilyName;
		uiLabelMyName.text = Managers.FamilyData.child.name;
		ngEstimate_1.SetDescription(StringDefine.Get(200101));
		ngEstimate_2.SetDescription(StringDefine.Get(200102));
		ngEstimate_3.SetDescription(StringDefine.Get(200103));
		ngEstimate_4.SetDescription(StringDefine.Get(200104));
		ngEstimate_5.SetDescription(StringDefine.Get(200105));
		Show(true);
		UIManager.Inst.ngEndingRank.Show(endIndex);
		// Each AniEstimateData call gets the next EstN as its finish callback. Est5 passes null,
		// which ends the chain, so the panels animate in order 1, 3, 2, 4, 5.
		Queue<EstimateData> queue = new Queue<EstimateData>();
		GameTableStruct.PMO_ENDING_TABLE value;
		string message = string.Empty;
		// The message key is 10 plus the ending's job type, so job type 3 reads LetterScore entry
		// 13. If either lookup fails, the message stays empty.
		if (Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.child.endingid, out value) && Managers.table.m_tbl_LetterScore.ContainsKey(10 + value.bJobType))
		{
			message = Managers.table.m_tbl_LetterScore[10 + value.bJobType].szName;
		}
		queue.Enqueue(new EstimateData(eEstimateType.Daughter, Managers.FamilyData.child.nDaughterScore, message));
		ngEstimate_1.AniEstimateData(queue, Est2, false);
	}

	private void Est2()
	{
		Queue<EstimateData> queue = new Queue<EstimateData>();
		szEndingName = string.Empty;
		GameTableStruct.PMO_ENDING_TABLE value;
		if (Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.child.endingid, out value))
		{
			szEndingName = value.szName;
		}
		queue.Enqueue(new EstimateData(eEstimateType.Job, Managers.FamilyData.child.nJobScore, szEndingName));
		ngEstimate_3.AniEstimateData(queue, Est3, false);
	}

	private void Est3()
	{
		Queue<EstimateData> queue = new Queue<EstimateData>();
		GameTableStruct.WEDDING_TABLE value;
		string message = string.Empty;
		if ((Managers.FamilyData.child.weddingid >= 7) && (Managers.FamilyData.child.weddingid <= 11))
		{
			message = StringDefine.Get(240);
		}
		else if (Managers.table.m_tbl_Wedding.TryGetValue(Managers.FamilyData.child.weddingid, out value))
		{
			message = value.szWeddingName;
		}
		queue.Enqueue(new EstimateData(eEstimateType.Wedding, Managers.FamilyData.child.nWeddingScore, message));
		ngEstimate_2.AniEstimateData(queue, Est4, false);
	}

	private void Est4()
	{
		Queue<EstimateData> queue = new Queue<EstimateData>();
		// Format 200106 is given the family name here. On the packet path, panel 1 gets the
		// child's name in the same format.
		string message = string.Format(StringDefine.Get(200106), Managers.FamilyData.FamilyName);
		queue.Enqueue(new EstimateData(eEstimateType.Item, Managers.FamilyData.child.nItemEndingScore, message));
		ngEstimate_4.AniEstimateData(queue, Est5, true);
	}

	private void Est5()
	{
		Queue<EstimateData> queue = new Queue<EstimateData>();
		queue.Enqueue(new EstimateData(eEstimateType.Horoscope, Managers.FamilyData.child.nTotalScore, StringDefine.Get(241)));
		ngEstimate_5.AniEstimateData(queue, null, false);
	}

	/// <summary>
	/// Loads the SaveEndingCard prefab from the NGPrefab bundle through a callback, then
	/// instantiates it and passes endIndex, which the lambda captures. If the resource comes back
	/// null, nothing is created.
	/// </summary>
	public void SaveEndingCard(int endIndex)
	{
		AssetBundleManager.ObjectLoader.LoadBundleObject("NGPrefab", delegate(object param1, object param2)
		{
			ABResource aBResource = param1 as ABResource;
			if (aBResource != null)
			{
				GameObject gameObject = aBResource.GetObject((string)param2, typeof(GameObject)) as GameObject;
				GameObject val = (GameObject)Object.Instantiate(gameObject);
				val.GetComponent<SaveEndingCard>().SetData(endIndex);
			}
		}, "Data/NGPrefab/NGPrefab/SaveEndingCard");
	}

	/// <summary>
	/// Bases every depth on the album panel's depth, and includes inactive panels. With an album
	/// depth of 10, this root gets 1010, other child panels get 1011 and the detail popup gets
	/// 1012, so the popup draws on top.
	/// </summary>
	private void Depth()
	{
		int depth = UIManager.Inst.ngAlbum.gameObject.GetComponent<UIPanel>().depth;
		UIPanel[] componentsInChildren = GetComponentsInChildren<UIPanel>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].gameObject == gameObject)
			{
				componentsInChildren[i].depth = depth + 1000;
			}
			else if (componentsInChildren[i].gameObject == ngEndingEstimateDetail.gameObject)
			{
				componentsInChildren[i].depth = depth + 1002;
			}
			else
			{
				componentsInChildren[i].depth = depth + 1001;
			}
		}
	}
}
