/*
 * Fills the friend-room status panel from Managers.FriendRoomData each time it is enabled, and
 * blanks most labels when disabled. The family and detail buttons open further panels through
 * UIManager.
 */
using UnityEngine;
using System;
using GameTableStruct;

// 친구방 - 보기
public class NGStatusFriend : MonoBehaviour
{
    public UILabel labelAge;
    public UILabel labelMonth;
	public UILabel labelDay;
	public UILabel labelWeek;
	public UILabel labelRank;
	public UILabel labelUserName;
	public UILabel labelStar;
	public UISprite uiGrade;
	public UILabel  labelAgeMonth;
	public UILabel  labelMonthNum;
	public UISprite spriteSeason;
	
	void OnEnable()
	{
		SetFriendInfo();
	}
	
	public void SetFriendInfo()
	{
		// The rank number is appended to the prefix, so rank 3 gives "MUI_markfamily03".
		string familyRankStr = "MUI_markfamily0"+((int)Managers.FriendRoomData.data.byFamilyRank);
		if ( uiGrade != null ) {
			uiGrade.spriteName = familyRankStr;
		}
		
		labelAge.text  = Managers.FriendRoomData.byAge+StringDefine.Get(16);//세
		
		labelMonthNum.text = Managers.FriendRoomData.dtCurday.Month+StringDefine.Get(3);//월
	    // DateTime.Month runs 1 to 12 while the array starts at 0, so January reads index 0.
	    labelMonth.text = NGStatus.strMonthEng[Managers.FriendRoomData.dtCurday.Month-1];
		
		labelDay.text  = (Managers.FriendRoomData.dtCurday.Day).ToString();
		// DayOfWeek counts Sunday as 0, which serves directly as the array index.
		labelWeek.text = NGStatus.strDayOfWeek[(int)Managers.FriendRoomData.dtCurday.DayOfWeek];
		labelRank.text = Managers.FriendsData.GetStringGrade(Managers.FriendRoomData.data.byFamilyRank);
		labelUserName.text = Managers.FriendRoomData.szDaughterName;
		labelStar.text = TableHelper.HoroscopeName(Managers.FriendRoomData.dtBirthday);
		
		// The tick difference is read as a date counted from year 1, January 1. A gap of 45 days
		// lands on February 15, so Month gives 2. dtCurday must not be earlier than dtBirthday,
		// because negative ticks make this constructor throw.
		System.DateTime subDtTime = new System.DateTime(Managers.FriendRoomData.dtCurday.Ticks-Managers.FriendRoomData.dtBirthday.Ticks);
		
		labelAgeMonth.text = subDtTime.Month.ToString();
		
		// Each month from 1 to 12 falls in exactly one group, so a season sprite is always set.
		switch(Managers.FriendRoomData.dtCurday.Month)
		{
		case 3:case 4:case 5:
			spriteSeason.spriteName = "Season1";
			break;
		case 6:case 7:case 8:
			spriteSeason.spriteName = "Season2";
			break;
		case 9:case 10:case 11:
			spriteSeason.spriteName = "Season3";
			break;
		case 12:case 1:case 2:
			spriteSeason.spriteName = "Season4";
			break;
		}
	}
	
    /// <summary>
    /// Only seven labels are cleared. labelAgeMonth, labelMonthNum and both sprites keep their text
    /// until the next SetFriendInfo.
    /// </summary>
    void OnDisable()
    {
		labelAge.text = string.Empty;
        labelMonth.text = string.Empty;
		labelDay.text = string.Empty;
		labelWeek.text = string.Empty;
		labelRank.text = string.Empty;
		labelUserName.text = string.Empty;
		labelStar.text = string.Empty;
    }
	
	public void OnFamilyButton()
    {
		// The family screen is blocked while viewing a friend's room.
		if (Managers.FriendRoomData.bIsFrienRoom == true)
		{
			return;
		}
		if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
		}

        UIManager.Inst.LoadFamilyInfo(true);
    }

    public void OnDetailButton()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }
        UIManager.Inst.LoadStatusDetail(true);
	}
}
