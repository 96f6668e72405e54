/*
 * Draws one cell of the schedule calendar: a background sprite, a day-number label and a grade
 * icon. InitDay and SetEmptyDay prepare the cell. SetDayIcon swaps the background for a schedule
 * icon and moves the label aside. ClearDay returns the cell to the plain background and the label
 * to its first position. All atlases are read from UIManager.Inst.ngMonthlySchedule, so that
 * object must exist before any of these methods run.
 */
using UnityEngine;
using System;

public class NGDay : NGCalendar
{
	private const	string		szDaySpriteName		= "MUI_scheduleline";			//날짜 기본 배경 스프라이트 이름.
	private const	string		szEmptyDaySpriteName	= "MUI_scheduleline01";			//비어 있는 날짜 기본 배경 스프라이트 이름.

	public	UILabel				uiLabel;		//날짜 숫자 라벨.
	public	UISprite			uiSprite;		//날짜 스프라이트.
	public	UISprite			uiSpriteGrade;	//등급 표시.

	/// <summary>
	/// Added to the label's world position by MoveLabel, moving it 10 units left and 5 units down.
	/// </summary>
	private	Vector3				vOffset					= new Vector3( -10.0f, -5.0f, 0.0f);
	/// <summary>
	/// Label position recorded by InitDay, so ClearDay can undo whatever MoveLabel has shifted.
	/// </summary>
	private Vector3				vInitPosition;
	
	void Awake()
	{
	}

	/// <summary>
	/// 숫자만 있는 날짜 설정 함수. 초기화 함수.
	/// </summary>
	/// <param name="dayIndex"></param>
	public void InitDay(int dayIndex, DateTime date)
    {
		gameObject.SetActive(true);

        //스프라이트 설정.
        if (uiSprite != null)
        {
            uiSprite.atlas = UIManager.Inst.ngMonthlySchedule.uiAtlasCommon;
            uiSprite.spriteName = szDaySpriteName;
            uiSprite.depth = 102;
            uiSprite.pivot = UIWidget.Pivot.Center;
            uiSprite.height = uiSprite.width = 90;
        }

        //숫자 기본 설정
        if (uiLabel != null)
        {
            uiLabel.depth = 104;
            // dayIndex is zero-based here, so index 0 shows "1"; SetEmptyDay, by contrast, prints
            // its argument unchanged.
            uiLabel.text = (dayIndex + 1).ToString();
            uiLabel.pivot = UIWidget.Pivot.Center;
            uiLabel.fontSize = 50;

            // Only Sunday sets a colour; other days keep whatever colour the label already had.
            if (date.DayOfWeek == DayOfWeek.Sunday)
                uiLabel.color = Color.red;

			// Captured before any icon is set, because SetDayIcon moves the label and ClearDay
			// restores this value.
			vInitPosition = uiLabel.transform.position;
        }

        //등급 아이콘.
        if (uiSpriteGrade != null)
            uiSpriteGrade.gameObject.SetActive(false);
    }

	/// <summary>
	/// 날짜에 아이콘 설정 함수.
	/// </summary>
	/// <param name="szIconName"></param>
	public void SetDayIcon(string szIconName, int index)
    {
		// Order matters: SetDayIcon hides the grade icon and SetGrade then shows it again with the
		// new sprite.
		SetDayIcon(szIconName);
        SetGrade(index);
    }

    private void SetGrade(int index)
    {
		if(uiSpriteGrade)
        {
            // Keeps the last two digits of the offset from 50000; e.g. index 50203 gives 203, then
            // 203 - 200 = 3, naming "MUI_gradeicon03".
            int grade = (index - 50000);
            grade = grade - (grade / 100 * 100);
            uiSpriteGrade.spriteName = string.Format("MUI_gradeicon0{0}", grade);

            uiSpriteGrade.gameObject.SetActive(true);
        }

    }

	public void SetDayIcon(string szIconName)
	{
        if (uiSprite != null)
        {
            // The atlas is chosen by where the sprite exists: uiAtlasEduAlba first, then
            // uiAtlasField, else uiAtlasCommon, so a name found in several atlases uses the first
            // match.
            if (UIManager.Inst.ngMonthlySchedule.uiAtlasEduAlba.GetSprite(szIconName) != null)
            {
                uiSprite.atlas = UIManager.Inst.ngMonthlySchedule.uiAtlasEduAlba;
            }
            else if (UIManager.Inst.ngMonthlySchedule.uiAtlasField.GetSprite(szIconName) != null)
            {
                uiSprite.atlas = UIManager.Inst.ngMonthlySchedule.uiAtlasField;
            }
            else
            {
                uiSprite.atlas = UIManager.Inst.ngMonthlySchedule.uiAtlasCommon;
            }
            uiSprite.spriteName = szIconName;
            uiSprite.depth = 102;
            uiSprite.pivot = UIWidget.Pivot.Center;
           uiSprite.width = uiSprite.height = 90;
        }

        //등급 아이콘.
        if (uiSpriteGrade != null)
            uiSpriteGrade.gameObject.SetActive(false);

        // Runs on every icon set, so the label moves by another vOffset each time unless ClearDay
        // runs in between.
        MoveLabel();
	}
	
	private void MoveLabel()
	{
		if(uiLabel != null)
		{
			uiLabel.fontSize = 40;
			uiLabel.effectStyle = UILabel.Effect.Outline;
			uiLabel.pivot = UIWidget.Pivot.TopRight;
			
			uiLabel.transform.position += vOffset;
		}
	}

	public void ClearDay()
	{
		//스프라이트 설정.
		if(uiSprite != null)
		{
			uiSprite.atlas = UIManager.Inst.ngMonthlySchedule.uiAtlasCommon;
			uiSprite.spriteName = szDaySpriteName;
			uiSprite.depth = 102;
			uiSprite.pivot = UIWidget.Pivot.Center;
		}
		
		//숫자 기본 설정
		if(uiLabel != null)
		{
			uiLabel.fontSize = 50;
			uiLabel.effectStyle = UILabel.Effect.None;
			uiLabel.pivot = UIWidget.Pivot.Center;
			// Undoes all MoveLabel shifts at once; text and colour are left as they were.
			uiLabel.transform.position = vInitPosition;
		}

        if (uiSpriteGrade != null)
            uiSpriteGrade.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Shows dayIndex exactly as given, in gray, on the empty-day background; the stored initial
	/// label position is not updated here.
	/// </summary>
	public void SetEmptyDay(int dayIndex)
	{
		gameObject.SetActive(true);
		
		//스프라이트 설정.
		if(uiSprite != null)
		{
			uiSprite.atlas = UIManager.Inst.ngMonthlySchedule.uiAtlasCommon;
			uiSprite.spriteName = szEmptyDaySpriteName;
			uiSprite.depth = 102;
			uiSprite.pivot = UIWidget.Pivot.Center;
		}
		
		//숫자 기본 설정
		if(uiLabel != null)
		{
			uiLabel.fontSize = 50;
			uiLabel.text = dayIndex.ToString();
			uiLabel.color = Color.gray;
			uiLabel.effectStyle = UILabel.Effect.None;
			uiLabel.pivot = UIWidget.Pivot.Center;
		}

        if (uiSpriteGrade != null)
            uiSpriteGrade.gameObject.SetActive(false);
	}
}
