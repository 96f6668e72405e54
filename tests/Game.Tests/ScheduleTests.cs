using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The raising loop from the room: the monthly plan (job 14), its run day by day (15), the tap mini-game (16), the month end (17),
// the dialog scripts that carry them (18).
public class ScheduleTests
{
	// The daughter's abilities at login, on a day of 1210 (1: the first of January).
	static string Login(int day = 1)
	{
		return @"
on Character Select
reply MyInfo State revPck_MyInfoState arState[1]=40 arState[2]=35 arState[3]=30 arState[4]=25 arState[5]=20 arState[10]=12
	arState2[0]=7800 arState2[1]=8100 arState2[2]=13500 arState2[3]=32000
reply Schedule DayIndex revPck_DayIndex dwDayIndex=" + day + "\n";
	}
	const string Tiara = @"
on Character Select
reply Schedule ActingPower revPck_ScheduleActPower wActingPower=5 wMaxActingPower=5
";
	// The server takes the plan and runs its first schedule (housework, grade 1 of rank 5): three days, the second one failed.
	const string Run = @"
on Schedule MonthlySchedule
reply Schedule MonthlySchedule revPck_MonthlyScheduleResult byResult=1
reply Schedule DoNextSchedule revPck_DoNextSchedule byIndex=1 dwScheduleBefore=10141 dwScheduleAfter=10141
reply Schedule ProgressCheck revPck_ScheduleProgressCheck byResult=1 byType=1 byKind=1 byKind2=41
on Schedule Progress
reply Schedule Progress revPck_ScheduleProgress byRealDayCount=3 byDayCount=3 nMoney=16 byMiniGame=1
	ScheduleActList[0].dwDayIndex=1 ScheduleActList[0].byResult=1 ScheduleActList[0].nMoney=8 ScheduleActList[0].byAbilityType1=1 ScheduleActList[0].sValue1=2 ScheduleActList[0].byAbilityType2=10 ScheduleActList[0].sValue2=1
	ScheduleActList[1].dwDayIndex=2 ScheduleActList[1].byResult=0 ScheduleActList[1].byAbilityType1=10 ScheduleActList[1].sValue1=2
	ScheduleActList[2].dwDayIndex=3 ScheduleActList[2].byResult=1 ScheduleActList[2].nMoney=8 ScheduleActList[2].byAbilityType1=1 ScheduleActList[2].sValue1=3 ScheduleActList[2].byAbilityType2=10 ScheduleActList[2].sValue2=1
on MyInfo State
reply MyInfo State revPck_MyInfoState arState[1]=45 arState[2]=35 arState[3]=30 arState[4]=25 arState[5]=20 arState[10]=16 arState3[0]=3
	arState2[0]=7800 arState2[1]=8100 arState2[2]=13500 arState2[3]=32000
";

	// The training stages (read raw, a byte each: the stage reached in the east, west, south, north and beyond, the furthest area): the east's second.
	const string Training = @"
on Character Select
reply Schedule BattleTrainingFlag raw BYTE=2 BYTE=0 BYTE=0 BYTE=0 BYTE=0 BYTE=1
";

	// The month's reward box (gold, Tiara, ruby), the pick, the kingdom's salary.
	const string MonthEnd = @"
on Item RewardList
reply Item RewardList revPck_RewardList byType1=2 dwAmlunt1=300 byType2=1 dwAmlunt2=2 byType3=4 dwAmlunt3=1
on Item RewardSelect1
reply Item RewardResult revPck_RewardResult byResult=1 nSlot=-1
on Schedule Salary
reply Schedule Salary revPck_Salary byResult=1 dwMoney=500
";

	static string Talk => UIManager.Inst.ngDialog.labelTalk.text;

	// Housework and the inn from the part-time jobs, science from the lessons: the calendar's three periods.
	static readonly string[] Plan = { "click CalendarObj", "click btnAlba", "click Alba1", "click Alba3", "click uiSpriteEduQuick", "click Edu2" };

	[Fact]
	public void TheFieldTabOpensTheStagesReachedAndAMonthPlannedOnTheCalendarIsSentToTheServer()
	{
		using (var game = new Game(Login() + Tiara + Training + "reply Friend FriendList revPck_FriendList FriendInfoList[0].strAccount=amy01 FriendInfoList[0].strFamilyName=Ashford FriendInfoList[0].familyGrade=3\n"))
		{
			game.Do("click CalendarObj", "click uiBtnClose", "click CalendarObj");
			Assert.Contains("btnEdu", game.Screen);
			game.Do("click btnField");
			Assert.True(Player.Find("Field2/diableSprite", null) == null && Player.Find("Field3/diableSprite", null) != null, game.Screen);
			Assert.Contains("bossIcon: sprite UIiconboss02", game.Screen);
			game.Do("click uiBtnBack");
			game.Do(Plan.Skip(1).ToArray());
			string screen = game.Screen;
			Assert.True(screen.Contains("sprite Schedule_Housework") && screen.Contains("sprite Schedule_Inn") && screen.Contains("sprite Schedule_Science"), screen);
			game.Do("click uiBtnConfirm");
			Assert.Contains("Tooltip: label \"도움을 받으면 이번 달 스케줄 성공이 2번 늘어납니다.\"", game.Screen);
			game.Do("click uiBtnStart");
			Assert.True(game.Sent(29, 86));
			Assert.Equal((10141, 10341, 20141), (Managers.FamilyData.dwSchedule1, Managers.FamilyData.dwSchedule2, Managers.FamilyData.dwSchedule3));
			Assert.DoesNotContain("MonthlySchedule_Panel", game.Screen);
		}
	}

	[Fact]
	public void ANearlyEmptyPurseIsNoticedAndNoTiaraStopsTheStart()
	{
		using (var game = new Game(Login()))
		{
			game.Do("click CalendarObj", "click btnEdu", "click Edu2/uiListenerTooltip");
			Assert.Contains("tooltipFamily[4]\n          uiLabel: label \"자작\"\n          goSelect: sprite", game.Screen);
			game.Do("click ngScheduleTooltip", "click Edu2", "click Edu3", "click Edu4", "click uiBtnConfirm");
			Assert.Contains("goNoMoneyNotice", game.Screen);
			game.Do("click btnOk");
			Assert.Contains("noFriendObj: label \"도와줄 친구가 없습니다.\"", game.Screen);
			game.Do("click uiBtnStart");
			Assert.Contains(StringDefine.Get(145), game.Screen);
			Assert.DoesNotContain("<- 29 86 ", game.Log.ToString());
		}
	}

	[Fact]
	public void TheFirstScheduleRunsDayByDayAndComesHome()
	{
		using (var game = new Game(Login() + Tiara + Run))
		{
			game.Do(Plan);
			game.Do("click uiBtnConfirm", "click uiBtnStart");
			Assert.True(Game.RunUntil(() => Talk == "오늘은 실수를 했어요..."), game.Screen);
			Assert.Equal(new DateTime(1210, 1, 3), Managers.FamilyData.child.curDate);
			Assert.Contains("value: label \"42\"", game.Screen);
			Assert.True(Game.RunUntil(() => Talk == "스케줄이 끝났습니다."));
			game.Do("click listenerScreen");
			Assert.Equal(typeof(GameRoom), Managers.Procedure.CurrentStateType);
			Assert.Equal((new DateTime(1210, 1, 4), 1516, (short)45), (Managers.FamilyData.child.curDate, Managers.FamilyData.gold, (short)Managers.FamilyData.child.ability.GetAbility(1)));
			Assert.True(game.Sent(29, 42));
			Assert.True(Game.RunUntil(() => game.Log.ToString().Split("<- 29 87 ").Length == 3), game.Log.ToString());
			Assert.Equal(typeof(GameRoom), Managers.Procedure.CurrentStateType);
			// the days' "+N" labels have flown off the HUD
			game.Do("wait 1");
			Assert.DoesNotContain("delta:", game.Screen);

			// the connection is lost in the next period; the new login says periods 2 and 3 are left: the calendar runs the next
			int port = game.Server.Port;
			game.Server.Stop();
			game.Do("wait 6", "click objBtnClick", "wait 5");
			game.Server.Start(Game.NewPlayer + "on Character Select\nreply Schedule MonthlyScheduleInfo revPck_MonthlySchedule dwSchedule2=20141 dwSchedule3=20141\n", port);
			game.Do("type id guest01", "click OK");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("RoomMenu(Clone)")), game.Screen);
			game.Do("wait 1", "click CalendarObj");
			Assert.True(Game.RunUntil(() => game.Log.ToString().Split("<- 29 87 ").Length == 4), game.Log.ToString());
			// another account, whose login says nothing of a plan, plans its own month
			game.Do("click System", "click Logout", "click goButtonOk", "wait 6");
			game.Server.Stop();
			game.Server.Start(Game.NewPlayer, port);
			game.Do("type id guest01", "click OK");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("RoomMenu(Clone)")), game.Screen);
			game.Do("wait 1", "click CalendarObj");
			Assert.Contains("btnEdu", game.Screen);
		}
	}

	// A month of rest at home from the rest tab: its days run in the rest's scene, and her stress falls.
	[Fact]
	public void ARestAtHomeRunsDayByDayAndLowersHerStress()
	{
		string rest = Run.Replace("10141", "30041").Replace("byType=1 byKind=1", "byType=3 byKind=0").Replace("ScheduleActList[1].byResult=0", "ScheduleActList[1].byResult=1")
			.Replace("arState[10]=16", "arState[10]=7");
		using (var game = new Game(Login() + Tiara + rest))
		{
			// a vacation's tooltip has the price its row shows (rank 5, age 10)
			game.Do("click CalendarObj", "click btnRest", "click Rest3/uiListenerTooltip");
			Assert.Equal("280", UIManager.Inst.ngMonthlySchedule.ngScheduleTooltip.uiLabelCost.text);
			game.Do("click ngScheduleTooltip", "click Rest1", "click Rest1", "click Rest1", "click uiBtnConfirm", "click btnOk", "click uiBtnStart");
			Assert.True(Game.RunUntil(() => UIManager.Inst.ngEventFade.labelTop.text == "집에서 쉬기"), game.Screen);
			Assert.Equal("푹 쉬고 나면 스트레스가 풀려요.", UIManager.Inst.ngEventFade.labelNotice[1].text);
			Assert.True(Game.RunUntil(() => Talk == "오늘은 잘 해냈어요!"), game.Screen);
			Assert.True(Game.RunUntil(() => Talk == "스케줄이 끝났습니다."), game.Screen);
			game.Do("click listenerScreen");
			Assert.Equal(typeof(GameRoom), Managers.Procedure.CurrentStateType);
			Assert.True(Game.RunUntil(() => (short)Managers.FamilyData.child.ability.GetAbility(10) == 7), game.Log.ToString());
		}
	}

	[Fact]
	public void TappingAMiniGameItemCollectsItAndTheTakeIsSentAtTheEnd()
	{
		using (var game = new Game(Login() + Tiara + Run))
		{
			game.Do(Plan);
			game.Do("click uiBtnConfirm", "click uiBtnStart");
			Assert.True(Game.RunUntil(() => Player.Find("baseScheduleMiniGame(Clone)", null) != null), game.Screen);
			Assert.Contains("spriteItem: sprite MUI_shopicon01", game.Screen);
			ScheduleMiniGame tapped = Player.Find("baseScheduleMiniGame(Clone)", null).GetComponent<ScheduleMiniGame>();
			game.Do("click baseScheduleMiniGame(Clone)");
			string screen = game.Screen;
			Assert.True(screen.Contains("baseScheduleMiniGame(Clone): button off") && screen.Contains("goTouch: sprite"), screen);
			// what is taken (and sent) is what was tapped, once
			Assert.Equal(tapped.count, new[] { "nMoney", "nSpirit", "nBoxCount1", "nBoxCount2" }.Sum(name => (int)typeof(NGScheduleMiniGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)));
			Assert.True(game.Sent(29, 84));
		}
	}

	// The planned month run to its end, where the second of the month's reward boxes is picked.
	static void PickTheSecondRewardBox(Game game)
	{
		game.Do(Plan);
		game.Do("click uiBtnConfirm", "click uiBtnStart");
		Assert.True(Game.RunUntil(() => UIManager.Inst.ngRewardBox.box[1].GetComponent<BoxCollider>().enabled && UIManager.Inst.ngRewardBox.gameObject.activeInHierarchy), game.Screen);
		Assert.Contains("text: label \"상자를 하나 고르세요.\"", game.Screen);
		game.Do("click box[1]");
		Assert.True(Game.RunUntil(() => UIManager.Inst.ngRewardBox.button[1].activeInHierarchy), game.Screen);
	}

	// From the last of September the schedule ends on the first of October: the month end, then the kingdom's salary.
	[Fact]
	public void TheMonthEndsWithTheRewardBoxTheReportAndTheSalary()
	{
		using (var game = new Game(Login(271) + Tiara + Run + MonthEnd))
		{
			PickTheSecondRewardBox(game);
			Assert.True(game.Screen.Contains("3_amount: label \"300\"") && game.Screen.Contains("box[1]: sprite select"), game.Screen);
			game.Do("click button[1]", "wait 2");
			string report = game.Screen;
			Assert.True(report.Contains("labelTitle: label \"9월 결산\"") && report.Contains("labelIncome: label \"+300\""), report);
			Assert.True(report.Contains("labelTitle: label \"체력\"") && report.Contains("labelDelta: label \"+5\""), report);
			game.Do("click btnClose");
			Assert.Contains("왕궁에서 가문의 봉급이 나왔어요. 받으러 갈까요?", game.Screen);
			int gold = Managers.FamilyData.gold;
			game.Do("click 0");
			Assert.True(Game.RunUntil(() => Talk == "이번 달 급료 500 골드를 받았습니다."), game.Screen);
			Assert.Equal(gold + 500, Managers.FamilyData.gold);
		}
	}

	// A box of ruby this time, which the server puts in the mailbox (slot 249): the report lists it; putting off the salary question sends nothing.
	[Fact]
	public void ARubyBoxIsReportedAndPuttingOffTheSalaryEndsTheDialogWithoutARequest()
	{
		using (var game = new Game(Login(271) + Tiara + Run + MonthEnd.Replace("byType1=2 dwAmlunt1=300", "byType1=4 dwAmlunt1=3").Replace("nSlot=-1", "nSlot=249")))
		{
			PickTheSecondRewardBox(game);
			Assert.True(Game.RunUntil(() => game.Screen.Contains("labelOptionMsg: label \"보상을 우편함으로 보냈습니다.\"")), game.Screen);
			game.Do("click button[1]", "wait 2");
			Assert.Contains("labelTitle: label \"루비\"\n            labelValue: label \"3\"", game.Screen);
			game.Do("click btnClose", "click 1", "wait 1");
			Assert.DoesNotContain("NGDialog", game.Screen);
			Assert.DoesNotContain("<- 29 40 ", game.Log.ToString());
		}
	}
}
