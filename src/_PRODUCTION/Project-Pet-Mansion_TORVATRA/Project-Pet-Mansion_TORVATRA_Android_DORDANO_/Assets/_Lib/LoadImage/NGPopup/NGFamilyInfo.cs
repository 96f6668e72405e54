/*
 * Shows the family information popup. Awake wires the close and friend buttons and fills the fixed
 * titles. Each time the object becomes active, UpdateFamilyInfo reads Managers.FamilyData and the
 * family and ending tables into the labels and sprites. Show toggles the object and reports the
 * state to UIManager, which also gets EscClose as the Escape handler. Closing may continue into
 * the end-direct flow, and the friend button swaps this popup for the friend info popup.
 */
using UnityEngine;

public class NGFamilyInfo : MonoBehaviour
{
    public static bool isLoading = false;

	public UILabel labelTitleSalary;
	public UILabel labelTitleBestFriend;
	public UILabel labelTitleBuff;
	public UILabel labelTitleTopJob;
	
	public UILabel labelFamilyRank;
	public UILabel labelSchedulePoint;
	public UILabel labelSalary;
	public UILabel labelBestFriend;	
	public UILabel labelBuff;
	public UILabel labelTopJob;
	public UILabel labelTopScore;
	public UILabel labelCountS;
	public UILabel labelCountA;
	public UILabel labelCountB;
	public UILabel labelCountC;
	public UILabel labelCountD;

	public UISlider sliderFamilyPoint;
	public UILabel labelSliderFamilyPoint;
	public UISprite sprFamilyMark;
	public UISprite sprTopJob;
	
	public UIEventListener listenerClose = null;	
	public UIEventListener listenerFriend = null;	
	public PanelRanking panelRanking = null;

	/// <summary>
	/// Goes through OnClickClose, so Escape also plays the sound and may continue into the
	/// end-direct step.
	/// </summary>
	public void EscClose()
	{
		OnClickClose( null );
	}
	
	public void Show( bool bShow )
	{
		if ( bShow )
		{
			gameObject.SetActive( true );	
		}
		else
		{
			gameObject.SetActive( false );
		}
		
		UIManager.Inst.ShowUI( UIManager.NGType.FamilyIInfo, bShow );
	    UIManager.Inst.SetEscClose( UIManager.NGType.FamilyIInfo, bShow, EscClose );
	}
	
	public bool IsShow()
	{
		return gameObject.activeSelf;
	}
	
	void Awake()
	{
		InitFamilyInfo();	
	}
	
	void InitFamilyInfo()
	{		
		listenerClose.onClick 	= OnClickClose;		
		listenerFriend.onClick 	= OnClickFriend;
		
		labelTitleSalary.text 		= StringDefine.Get(4502);
		labelTitleBestFriend.text 	= StringDefine.Get(237);
		labelTitleBuff.text 		= StringDefine.Get(238);
		labelTitleTopJob.text 		= StringDefine.Get(239);		
	}
	
	/// <summary>
	/// OnEnable fires each time the object goes from inactive to active, so every Show(true) from a
	/// hidden state rebuilds the contents.
	/// </summary>
	void OnEnable()
	{
		UpdateFamilyInfo();	
	}
	
	void OnClickClose( GameObject go )
	{
		Managers.Audio.PushButtonSnd();
			
		Show( false );
		
		// When bIsEndDirect is set, closing continues into ngEndDirect.Nurture.
		if ( Managers.FamilyData.bIsEndDirect )
		{
			UIManager.Inst.ngEndDirect.Nurture();
		}
	}
	
	void OnClickFriend( GameObject go )
	{
		Managers.Audio.PushButtonSnd();
		
		Show( false );
		
        if (UIManager.Inst.ngFriendInfo != null) UIManager.Inst.ngFriendInfo.Show(true);
        else UIManager.Inst.LoadFriendInfo(true);
	}
	
	/// <summary>
	/// The family rows are filled only when the current rank has a table entry; the top job, score,
	/// grade and count rows are filled regardless.
	/// </summary>
	void UpdateFamilyInfo()
	{		
		GameTableStruct.PMO_FAMILY_TABLE		m_Family = null;
		
		bool	bRet = Managers.table.m_tbl_Family.TryGetValue( Managers.FamilyData.FamilyRank, out m_Family );
		
		if ( bRet )
		{
			// 패밀리 등급과 이름
			labelFamilyRank.text = string.Format( "{0} [FFFFFF]{1}", StringDefine.Get(4100+Managers.FamilyData.FamilyRank), Managers.FamilyData.FamilyName );
			
			// 패밀리 포인트
			GameTableStruct.PMO_FAMILY_TABLE		beforeFamily = null;
			
			// Above rank 1, progress is measured from the previous rank's dwFamilyResultMax. With
			// a previous max of 100, a current max of 300 and 150 points, the label reads 50 /
			// 200. Rank 1, or a missing previous entry, shows the raw points against the current
			// max.
			if ( Managers.FamilyData.FamilyRank > 1 )
			{
				bool	bBeforeRet = Managers.table.m_tbl_Family.TryGetValue( Managers.FamilyData.FamilyRank-1, out beforeFamily );
				
				if ( bBeforeRet )
				{
					labelSliderFamilyPoint.text = string.Format( "{0} / {1}", (uint)Managers.FamilyData.familyPoint - beforeFamily.dwFamilyResultMax, m_Family.dwFamilyResultMax - beforeFamily.dwFamilyResultMax );
					sliderFamilyPoint.value = ( Managers.FamilyData.familyPoint - beforeFamily.dwFamilyResultMax ) / ( m_Family.dwFamilyResultMax - beforeFamily.dwFamilyResultMax );
				}
				else
				{
					labelSliderFamilyPoint.text = string.Format( "{0} / {1}", (uint)Managers.FamilyData.familyPoint, m_Family.dwFamilyResultMax );
					sliderFamilyPoint.value = Managers.FamilyData.familyPoint / m_Family.dwFamilyResultMax;
				}
			}
			else
			{
				labelSliderFamilyPoint.text = string.Format( "{0} / {1}", (uint)Managers.FamilyData.familyPoint, m_Family.dwFamilyResultMax );
				sliderFamilyPoint.value = Managers.FamilyData.familyPoint / m_Family.dwFamilyResultMax;
			}
			
			// 최대 스케줄 개수
			labelSchedulePoint.text = string.Format( StringDefine.Get(232), m_Family.wFamilyAbilityMax );
			
			// 급여
			labelSalary.text = string.Format( "{0:N0}{1}", m_Family.dwFamilySalary, StringDefine.Get(4510) );
			
			// 알짜 친구
			labelBestFriend.text = string.Format( StringDefine.Get(229), m_Family.bBestFriend.ToString() );
			
			// 버프
			labelBuff.text = Managers.FamilyData.GetTotalFamilyBuff();
			
			// 패밀리 뱃지
			sprFamilyMark.spriteName = string.Format( "MUI_markfamily{0:D2}", Managers.FamilyData.FamilyRank );
		}
		
		// 최고 점수 직업
		if ( Managers.FamilyData.highistEndingIndex == 0 )
		{
			// An ending index of 0 shows a fixed string. A nonzero index missing from m_tbl_Ending
			// leaves the label's previous text in place.
			labelTopJob.text = StringDefine.Get(70);
		}
		else
		{
			GameTableStruct.PMO_ENDING_TABLE m_Ending;
			
			if ( Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.highistEndingIndex, out m_Ending) )
			{
				labelTopJob.text = m_Ending.szName;
			}
		}
		
		// 최고 점수
		labelTopScore.text = string.Format( "{0:N0}", Managers.FamilyData.highistEndingScore );
		
		// 최고 점수 직업 등급
		if ( Managers.FamilyData.highistEndingGrade == 0 )
		{
			sprTopJob.spriteName = null;
		}
		else
		{
			// D2 pads the grade to two digits, so grade 2 gives MUI_grademark02. Grade 0 clears
			// the sprite instead.
			sprTopJob.spriteName = string.Format( "MUI_grademark{0:D2}", Managers.FamilyData.highistEndingGrade );
		}
			
		// Each grade count is followed by the same suffix string.
		labelCountS.text = string.Format( "{0} {1}", Managers.FamilyData.wCountS, StringDefine.Get(4512) );
		labelCountA.text = string.Format( "{0} {1}", Managers.FamilyData.wCountA, StringDefine.Get(4512) );
		labelCountB.text = string.Format( "{0} {1}", Managers.FamilyData.wCountB, StringDefine.Get(4512) );
		labelCountC.text = string.Format( "{0} {1}", Managers.FamilyData.wCountC, StringDefine.Get(4512) );
		labelCountD.text = string.Format( "{0} {1}", Managers.FamilyData.wCountD, StringDefine.Get(4512) );
	}
}
