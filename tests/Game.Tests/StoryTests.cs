/*
 * Drives the game through scripted server exchanges and checks the story features: town visits,
 * quests, server events, achievements, tutorials, the ending with its album and collection, and
 * the prologue and credits. Each test builds a Game from a script in which each "on" line names a
 * request and the "reply" lines under it are the packets sent back. The test then clicks through
 * the screens with Do. It checks the text of the current Screen, whether a request Sent, and the
 * state held by Managers and UIManager. Shows and Asked are shared by every test: one waits for
 * text to appear, the other reads the request log without waiting.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The town, quests and events, achievements, tutorial, ending and album, prologue and credits (jobs 19-24), from the room.
public class StoryTests
{
	/// <summary>
	/// Waits up to 10 seconds for the text to appear on screen, so slow transitions don't fail the
	/// test; on a timeout the whole screen and log go into the failure message.
	/// </summary>
	static void Shows(Game game, string text)
	{
		Assert.True(Game.RunUntil(() => game.Screen.Contains(text), 10), game.Screen + game.Log);
	}

	/// <summary>
	/// Reads the log once, without waiting, so callers must let the game run first. The trailing
	/// space makes the match exact: "&lt;- 101 6 " is not found in "&lt;- 101 60 ".
	/// </summary>
	static bool Asked(Game game, int id, int subId) => game.Log.ToString().Contains("<- " + id + " " + subId + " ");

	[Fact]
	public void TheChurchTakesADonationTheHospitalCuresAndThePalaceGreets()
	{
		// The disease level of 3 is set when the character is selected, so the hospital has
		// something to cure; the donation's reply raises ability 7 to 20 and leaves 45 rubies.
		using (var game = new Game(@"
on Character Select
reply MyInfo State revPck_MyInfoState byDisease=3
on Schedule Contribution
reply Schedule UpdateAbility revPck_UpdateAbility byType=3 UpdateAbilityList[0].byAbilityIndex=7 UpdateAbilityList[0].sValue=20
reply Item Ruby revPck_ItemRuby nRubyCount=45
reply Schedule Contribution revPck_ScheduleContribution
on Schedule Cure
reply Item Ruby revPck_ItemRuby nRubyCount=39
reply Schedule Cure revPck_Cure
on Schedule EnterManConnection
reply Schedule EnterManConnection revPck_EnterManConnection byPrince=0
"))
		{
			game.Do("click menuTown/go", "wait 1.1", "click btnCathedral/go", "click listenerScreen");
			Assert.Contains("5루비를 헌금하시겠어요?", game.Screen);
			game.Do("click gridAnswer/0");
			Assert.True(game.Sent(29, 49));
			Shows(game, "신앙이 20 올랐어요!");
			// 20 is the sValue in the UpdateAbility reply for ability index 7; the check reads the
			// stored ability directly rather than relying on the screen.
			Assert.Equal((short)20, Managers.FamilyData.child.ability.GetAbility(7));
			// 45 is the nRubyCount from the contribution's reply.
			Shows(game, "\"45\"");

			game.Do("click listenerScreen", "wait 1.1", "click btnHospital/go", "click listenerScreen");
			// The cure's reply brings rubies from 45 down to 39, which matches this 6-ruby fee.
			Assert.Contains("치료비는 6루비예요.", game.Screen);
			game.Do("click gridAnswer/0");
			// The "3 → 0" text takes its starting level from the byDisease=3 set at character
			// select.
			Shows(game, "아픈 곳이 다 나았어요! (질병 3 → 0)");
			Assert.Equal(0, Managers.FamilyData.child.Disease);

			game.Do("click listenerScreen", "wait 1.1", "click btnRoyalPalace/go", "click listenerScreen");
			// The palace greeting's wording is not pinned down; any label containing 왕궁 inside its
			// quotes passes.
			Assert.Matches("labelTalk: label \"[^\"]*왕궁[^\"]*\"", game.Screen);
			game.Do("click gridAnswer/0");
			Assert.Contains("Olive와 함께 왕궁에 인사를 드리러 갑니다.", game.Screen);
			game.Do("click listenerScreen");
			Assert.True(game.Sent(29, 13));
			// This line follows the EnterManConnection reply with byPrince=0.
			Shows(game, "아빠를 만나서 정말 기뻤어요.");
		}
	}

	[Fact]
	public void TheRestaurantServesAMealAndTheMansionOpens()
	{
		// The buy reply leaves 1380 gold with byResult=1, so the purchase succeeds and the meal is
		// served.
		using (var game = new Game(@"
on Character Select
reply MyInfo State revPck_MyInfoState
on StoreTran Buy
reply Item OwnedMoney revPck_ItemMoney nMoney=1380 byType=0
reply StoreTran Buy revdPck_StoreBuyResult byResult=1
"))
		{
			game.Do("click menuTown/go", "wait 1.1", "click btnRestaurent/go", "click listenerScreen", "click 00 2400001");
			Assert.Contains("labelNeme: label \"비프스테이크\"", game.Screen);
			game.Do("click _info/listenerBuy");
			Assert.True(game.Sent(99, 2));
			// The 1380 from the money reply is shown with a thousands separator.
			Shows(game, "1,380");
			game.Do("click MessageBox(Clone)/listenerOK", "wait 1", "click colliderAnswer");
			Assert.Contains("잘 먹었습니다!", game.Screen);

			game.Do("click listenerScreen", "click btnToHome/go");
			Shows(game, "menuHouse");
			game.Do("click menuHouse/go");
			Assert.Contains("labelHouseName: label \"Rosewood\"", game.Screen);
			game.Do("click btnEnter", "wait 1");
			// Entering the mansion switches the procedure to the GameHouse state and loads the
			// MyHouse_03 scene.
			Assert.Equal(typeof(GameHouse), Managers.Procedure.CurrentStateType);
			Assert.Equal("MyHouse_03", Application.loadedLevelName);
		}
	}

	/// <summary>
	/// Shared by both quest tests. Quest 101 is current in state 1, and MainQuestComplete returns
	/// main quest slot 0 at 1 of 3 with a reward of 200. Tests append their own lines; a "reply"
	/// appended without a new "on" lands under MainQuestComplete.
	/// </summary>
	internal const string Quests = @"
on Character Select
reply Quest CurrQuest revPck_CurrQuest byType=1 dwQuestIdx=101 byState=1 byState1=1
on Quest MainQuestComplete
reply Quest MainQuestStat revPck_MainQuestInfo bySlot=0 byState=99 byType=1 dwCurCnt=1 dwTargetCnt=3 dwTargetIndex=10101 byRewordType=2 dwRewordCnt=200
";

	[Fact]
	public void TheQuestPanelListsTheMonthsGoalsAndCompletedQuestsPay()
	{
		// The first appended reply falls under MainQuestComplete and sets quest 101 to state 3,
		// which brings up the completion popup. The immediate completion then reports 3 of 3 and
		// one quest completed this month.
		using (var game = new Game(Quests + @"
reply Quest CurrQuest revPck_CurrQuest byType=3 dwQuestIdx=101 byState=3 byState1=3 dwValue1=1
on Quest ConfirmReward
reply Item OwnedMoney revPck_ItemMoney nMoney=1800 byType=0
on Quest MainQuestImmediateComplete
reply Item Ruby revPck_ItemRuby nRubyCount=47
reply Quest MainQuestStat revPck_MainQuestInfo bySlot=0 byState=3 byType=1 dwCurCnt=3 dwTargetCnt=3 dwTargetIndex=10101 byRewordType=2 dwRewordCnt=200 byCompleteQuestCont=1
"))
		{
			game.Do("wait 1", "click menuQuest/go");
			Shows(game, "퀘스트를 완료했습니다!");
			Shows(game, "labelValue: label \"300\"");
			// The quest's completion request goes out from the popup, before any click on the
			// reward.
			Assert.True(game.Sent(101, 9));
			Shows(game, "1,800");

			game.Do("click listenerReward", "wait 1");
			// Confirming the reward also writes a yellow line into the chat.
			Assert.Contains("label: label \"[ffff00]보상: 골드 300 증가\"", game.Screen);	// the chat's line for the reward
			game.Do("click menuQuest/go");
			// "(1/3)" comes from dwCurCnt=1 and dwTargetCnt=3 in the main quest's state.
			Assert.Contains("labelTitle: label \"집안일 스케줄 하기 (1/3)\"", game.Screen);
			Assert.Contains("labelSubinfo: label \"체력 [0000ff](증가)[ffffff]\"", game.Screen);
			// Completing immediately costs rubies; the reply leaves 47 and the panel's count comes
			// from byCompleteQuestCont=1.
			game.Do("click MQ_0/toggleSelect", "click listenerImmediateCompleted");
			Assert.True(game.Sent(101, 6));
			Shows(game, "이번 달 완료한 퀘스트 1개");
			Assert.Contains("labelValue: label \"200\"", game.Screen);
			Shows(game, "\"47\"");
		}
	}

	[Fact]
	public void ImmediateCompletionNeedsTheRuby()
	{
		// The appended block sets only 2 rubies, too few to pay for an immediate completion.
		using (var game = new Game(Quests + "on Character Select\nreply Item Ruby revPck_ItemRuby nRubyCount=2\n"))
		{
			game.Do("wait 1", "click menuQuest/go");
			Shows(game, "MQ_0");
			game.Do("click MQ_0/toggleSelect", "click listenerImmediateCompleted");
			Assert.Contains("루비가 부족합니다.", game.Screen);
			// The predicate is never true, so this only lets the game run for 0.3 seconds; without
			// it the check below could pass just because the request had not gone out yet.
			Game.RunUntil(() => false, 0.3);
			Assert.False(Asked(game, 101, 6));
		}
	}

	[Fact]
	public void AServerEventPlaysItsDialogAndAttendanceAsksForItsReward()
	{
		// At character select, attendance is on its third day and unrewarded, event 101 has start
		// and end fields, and an event with NPC 0 starts.
		using (var game = new Game(@"
on Character Select
reply System AttendInfo revPck_EventAttendInfo UCID=1001 attendCount=3 isReward=0 todayAttend=1
reply Quest EventList revPck_SystemEventList systemEventInfoDate[0].dwIndex=101
	systemEventInfoDate[0].startYear=2014 systemEventInfoDate[0].startMonth=5 systemEventInfoDate[0].startDay=1
	systemEventInfoDate[0].endYear=2014 systemEventInfoDate[0].endMonth=5 systemEventInfoDate[0].endDay=31
	systemEventInfoDate[1].dwIndex=102
reply 17 8 revPck_EventStart dwEventIndex=1 dwNPCID=0
"))
		{
			// "3일째" comes from attendCount=3.
			Shows(game, "출석 3일째! 오늘의 출석 보상을 받으세요.");
			Assert.Contains("손님이 찾아왔어요. 떠돌이 점술가래요.", game.Screen);
			Assert.True(game.Sent(17, 8));
			game.Do("click btnOk");
			Assert.True(game.Sent(114, 2));
			// The year, month and day fields of event 101 come back zero-padded and joined as
			// year.month.day ~ year.month.day.
			Assert.Contains("루비 상품을 할인 가격에 살 수 있어요!\\n2014.05.01 ~ 2014.05.31", game.Screen);
			game.Do("click btnClose");
			Assert.Contains("labelTitle: label \"이벤트\"", game.Screen);
			game.Do("click btnClose");

			// Answering the event's question sends 17 10 and finishing its dialog sends 17 9.
			// After that, event mode is off.
			game.Do("click listenerScreen", "click gridAnswer/0");
			Assert.True(game.Sent(17, 10));
			Assert.Contains("올해는 좋은 일이 생길 거래요!", game.Screen);
			game.Do("click listenerScreen");
			Assert.True(game.Sent(17, 9));
			Assert.False(Managers.eventMgr.IsEventMode());
		}
	}

	[Fact]
	public void AchievementsCountTheMenusTheirTableNames()
	{
		using (var game = new Game())
		{
			// The check is made at startup, before any menu is opened.
			Assert.Equal(1, NGAchievement.achieveLevelComplete[2]);
			// Opening storage must not send 17 25; opening the town must.
			game.Do("click menuStorage/go", "wait 0.3");
			Assert.False(Asked(game, 17, 25));
			game.Do("click menuTown/go");
			Assert.True(game.Sent(17, 25));
		}
	}

	[Fact]
	public void TheAlbumAndPetTutorialsShowTheWayOnTheFirstVisit()
	{
		// Album entry 103 belongs to Lily, and the single-ending lookup returns her 520-point
		// record. The album tutorial appears only on the first visit, and so does the pet
		// tutorial.
		using (var game = new Game(@"
on EndingBrowse ReadAlbum
reply EndingBrowse ReadAlbum revPck_EndingReadAlbum listAlbumInfo[0].endingId=103 listAlbumInfo[0].daughterName=Lily
on EndingBrowse ReadSingleEnding
reply EndingBrowse ReadBrowse revPck_EndingHighScores szAccount=player1 topRankList[0].familyName=Rosewood topRankList[0].name=Lily topRankList[0].endingIdex=103 topRankList[0].jobScore=520
"))
		{
			game.Do("click menuAlbum/go");
			Shows(game, "앨범에서는 지금까지의 딸들을 볼 수 있어요.");
			game.Do("click listenerScreen");
			// The tutorial's pointer is the ButtonCollider00 button, and the next step waits for
			// it to be clicked.
			Assert.True(game.Screen.Contains("ButtonCollider00: sprite, button"), game.Screen);
			game.Do("click ButtonCollider00");
			Shows(game, "labelDaughterName: label \"Lily\"");
			Assert.Contains("엔딩을 맞은 딸을 고르면", game.Screen);
			// Ending 103 is shown as 귀부인 with texture EndingAtlas_20.
			Assert.Contains("labelTitle: label \"귀부인\"", game.Screen);
			Shows(game, "texture: texture EndingAtlas_20");
			game.Do("click listenerScreen", "click baseAlbumCardItem(Clone)", "click btnCloseSlot");
			Assert.Contains("labelText: label \"Lily을(를) 앨범에서 내리시겠습니까?\"", game.Screen);
			// Cancelling the message keeps Lily's card; the result button then opens her stored
			// result.
			game.Do("click MessageBox(Clone)/listenerCancel", "click btnResult");
			Shows(game, "uiLabelEstimate: label \"귀부인\"");
			// The score of 520 is drawn with grade mark 03.
			Shows(game, "uiLabelScore: label \"520\"\n        uiSpriteGrade: sprite MUI_grademark03");
			game.Do("click EndingResult_Panel(Clone)/btnClose", "click btnClose", "wait 1", "click menuAlbum/go");
			// On the second visit to the album no tutorial dialog opens.
			Assert.False(Managers.uiDialog.active);

			// On the pet tutorial's last pointer, the click closes the pet panel itself and ends
			// the tutorial.
			game.Do("click btnClose", "wait 1", "click menuPet/go", "click listenerScreen", "click listenerScreen");
			Assert.Contains("ButtonCollider03: sprite, button", game.Screen);
			game.Do("click ButtonCollider03");
			Assert.False(UIManager.Inst.ngPetPanel.gameObject.activeSelf);
			Assert.DoesNotContain("tutorialPet", game.Screen);
		}
	}

	[Fact]
	public void TutorialQuestsPointTheWayToTheFieldTheMonthEndAndTheHopeGuide()
	{
		// Builds one CurrQuest reply for each of tutorial quests 7, 8 and 9, all in state 1,
		// placed under the character select.
		string quests = string.Concat(new[] { 7, 8, 9 }.Select(i => "reply Quest CurrQuest revPck_CurrQuest byType=1 dwQuestIdx=" + i + " byState=1 byState1=1\n"));
		using (var game = new Game("on Character Select\nreply MyInfo State revPck_MyInfoState\n" + quests))
		{
			Shows(game, "Olive도 이제 무사수행을 떠날 수 있어요.");
			game.Do("click listenerScreen");
			Assert.Contains("tutorialStep07", game.Screen);
			// Steps 7 and 8 are each ended by their own control: ButtonCollider03 for step 7,
			// objClose for step 8. The dialog lines between them move on with a screen tap.
			game.Do("click tutorialStep07/ButtonCollider03");
			Shows(game, "스케줄에서 무사수행을 고르고");
			game.Do("click listenerScreen");
			Shows(game, "월말 결과에서 Olive가 얼마나 자랐는지");
			game.Do("click listenerScreen");
			Assert.Contains("tutorialStep08", game.Screen);
			game.Do("click tutorialStep08/objClose");
			Shows(game, "다음 달 스케줄도 잘 짜 보세요!");
			game.Do("click listenerScreen");
			Shows(game, "Olive의 희망 직업을 확인해 볼까요?");
			game.Do("click listenerScreen");
			Assert.Contains("objHopeGuide: sprite, button", game.Screen);
			game.Do("click objHopeGuide");
			// The hope guide panel opens on the click; the tap after its line leaves no step 9
			// overlay.
			Assert.True(UIManager.Inst.ngHopeGuide.gameObject.activeSelf);
			Assert.Contains("희망 직업에 맞게 스케줄을 짜면 꿈에 가까워져요.", game.Screen);
			game.Do("click listenerScreen");
			Assert.DoesNotContain("tutorialStep09", game.Screen);
			Shows(game, "어떤 어른이 될지 볼 수 있어요.");	// then her ending, for a family at step 9 (next test)
		}
	}

	[Fact]
	public void AtTutorialStep9TheGuideLeadsFromTheHopeGuideThroughHerEnding()
	{
		// Starts from the new-player script with the child aged 18 and the tutorial at step 9.
		// Replace changes nothing if its target text is missing, so these keys must stay in
		// NewPlayer. The replies cover her pet and egg, a temporary ending 75 with a total of 850,
		// her rank, the collection and the tutorial step.
		string family = Game.NewPlayer.Replace("childAge=10", "childAge=18").Replace("byTutorialStep=11", "byTutorialStep=9");
		using (var game = new Game(family + @"
on Character Load
reply Item PetInventory revPck_PetInventory EquipList[0].sSlot=0 EquipList[0].dwItemID=50001 EquipList[0].sItemCount=1 EquipList[0].byLevel=1
reply Item Egg revPck_ItemEgg byLevel=1 dwExp=20
on Character Select
reply Quest CurrQuest revPck_CurrQuest byType=1 dwQuestIdx=9 byState=1 byState1=1
on Ending TempEnding_Start
reply Ending TempEnding_Start revPck_Ending wEndingId=75 nDaughterScore=280 nJobScore=300 nTotalScore=850
on EndingBrowse ReadSingleEnding
reply EndingBrowse ReadBrowse revPck_EndingHighScores szAccount=player1 topRankList[0].familyName=Rosewood topRankList[0].name=Olive topRankList[0].endingIdex=75
on Rank RankdSubID.EndingRank
reply Rank RankdSubID.EndingRank revPck_EndingRank byLast=1 listEndingRank[0].szAccount=player1 listEndingRank[0].dwScore=850
on Ending Start
reply Ending Start revPck_Cure
on EndingBrowse ReadCollection
reply EndingBrowse ReadCollection revPck_ReadCollection listCollection[0].dwEndingIndex=75 listCollection[0].szName=Olive
on Quest TutorialStep
reply Quest TutorialStep revPck_TutorialStepResult
on Ending Scene
reply Ending Scene revPck_Cure
", true, false))
		{
			Shows(game, "objHopeGuide: sprite, button");
			// each object the guide points at, then the line it leads to: a tap elsewhere does nothing, a tap on it goes on
			foreach (var (obj, next) in new[] { ("objHopeGuide", "어떤 어른이 될지 볼 수 있어요."), ("objEnding", "친구들 사이에서 몇 등인지도"),
				("objRank", "결과를 닫아 볼까요?"), ("objResult", "엔딩 카드는 컬렉션에 모여요."), ("objCard", "앨범에서 다시 만날 수 있어요."),
				("objAlbum", "확인을 눌러 볼까요?"), ("objOkBtn", "펫을 데려가 볼까요?"), ("objPet", "새로운 딸을 맞이하러 가요."), ("objClosePetWnd", null) })
			{
				// The dialog index must stay put: a tap on the overlay's collider, away from the
				// pointed object, must not advance the guide.
				int line = Managers.uiDialog.curIndex;
				game.Do("click tutorialStep09/collider");
				Assert.Equal(line, Managers.uiDialog.curIndex);
				Assert.Contains(obj + ": sprite, button", game.Screen);
				game.Do("click " + obj);
				// The hope guide opens its own dialog, which takes one more tap before the guide's
				// next line.
				if (obj == "objHopeGuide")
					game.Do("click listenerScreen");
				if (obj == "objEnding")
					Shows(game, "labelTitle: label \"[ffc000]간호사 [ffff00]친구 랭킹\"");
				if (obj == "objResult")
				{
					// Closing the result reports tutorial step 9 complete.
					Assert.True(game.Sent(101, 18));	// CompleteTutorialStep(9)
					Shows(game, "labelCollectionCount: label \"1 / 6\"");
				}
				if (obj == "objAlbum")
					Assert.Contains("labelText: label \"딸의 엔딩 점수만큼 가문의 알이 자랍니다.\"", game.Screen);
				if (obj == "objOkBtn")
					Assert.True(UIManager.Inst.ngPetPanel.ngPetHatching.gameObject.activeInHierarchy);
				// objClosePetWnd has no line after it, so the loop ends before waiting for text.
				if (next == null)
					break;
				Shows(game, next);
				game.Do("click listenerScreen");
			}
			Assert.True(game.Sent(89, 17));	// her puppy is summoned
			Assert.False(UIManager.Inst.ngPetPanel.gameObject.activeSelf);
			Assert.True(game.Sent(30, 2));	// the ending ends
		}
	}

	[Fact]
	public void TheEndingShowsTheResultSavesTheCardAndOpensItsCollection()
	{
		// The temporary ending is 203 with wedding 1. Its part scores are 320 for the daughter,
		// 450 for the job and 210 for the wedding, and the total is 1130. Friend amy01 (Ashford)
		// ranks above the player with 1500.
		using (var game = new Game(@"
on Character Select
reply Ending Schedule revPck_Cure
reply Friend FriendList revPck_FriendList FriendInfoList[0].strAccount=amy01 FriendInfoList[0].strFamilyName=Ashford
on Ending TempEnding_Start
reply Ending TempEnding_Start revPck_Ending wEndingId=203 wWeddingId=1 nDaughterScore=320 nJobScore=450 nWeddingScore=210 nItemScore=150 nTotalScore=1130
on EndingBrowse ReadSingleEnding
reply EndingBrowse ReadBrowse revPck_EndingHighScores szAccount=player1 topRankList[0].familyName=Rosewood topRankList[0].name=Olive topRankList[0].endingIdex=203
on Ending Start
reply Ending Start revPck_Cure
on EndingBrowse ReadCollection
reply EndingBrowse ReadCollection revPck_ReadCollection listCollection[0].dwEndingIndex=203 listCollection[0].szName=Olive
on Rank RankdSubID.EndingRank
reply Rank RankdSubID.EndingRank revPck_EndingRank byLast=1 listEndingRank[0].szAccount=amy01 listEndingRank[0].dwScore=1500 listEndingRank[1].szAccount=player1 listEndingRank[1].dwScore=1130
"))
		{
			// The ending button appears only after the ending script has arrived, so the test
			// waits up to 10 seconds for it.
			Assert.True(Game.RunUntil(() => UIManager.Inst.ngStatus.EndingButtonObj.activeInHierarchy, 10));
			Assert.True(Managers.FamilyData.bEndingMode);
			game.Do("click menuFriend/go");	// no visits while the ending runs
			Assert.Contains("labelText: label \"엔딩 중에는 이용할 수 없습니다.\"", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK", "click EndingButtonObj");
			Assert.True(game.Sent(30, 5));
			Shows(game, "uiLabelScore: label \"1130\"");
			string screen = game.Screen;
			foreach (string text in new[] { "\"왕비\"", "\"왕자님\"", "\"사교계의 꽃인 딸\"", "\"320\"", "\"450\"", "\"210\"" })
				Assert.Contains(text, screen);
			// 320 for the daughter is drawn with grade mark 02, while 450 for the job gets 04
			// below.
			Assert.Contains("uiLabelScore: label \"320\"\n        uiSpriteGrade: sprite MUI_grademark02", screen);
			// her friends' ranking for this ending, over the result; closing it tells of the new collection
			Assert.Contains("labelTitle: label \"[ffc000]왕비 [ffff00]친구 랭킹\"", screen);
			// Rows are read in screen order: the player's row, rank 2 with Rosewood and 1,130,
			// comes before amy01's rank 1 with Ashford and 1,500. Each (.*\n){n} skips n lines
			// inside a row.
			Assert.Matches("rankmark02\n(.*\n){5}.*\"Rosewood\"\n.*\"1,130\"\n(.*\n){2}.*rankmark01\n(.*\n){5}.*\"Ashford\"\n.*\"1,500\"", screen);
			game.Do("click EndingRank(Clone)/CloseBtn[0]");
			Assert.DoesNotContain("EndingRank(Clone)", game.Screen);
			Assert.Contains("새 컬렉션 왕비을(를) 얻었습니다!", game.Screen);
			// Checked against the screen captured before the ranking closed.
			Assert.Contains("uiLabelScore: label \"450\"\n        uiSpriteGrade: sprite MUI_grademark04", screen);
			// The result screen is saved as an image in the Persistent folder of the game's data.
			Assert.True(File.Exists(Path.Combine(game.Data, "Persistent", "capture_for_post_story.png")));
			// the details: the daughter's own sheet, then the total measures each part on its own scale
			game.Do("click btHelp[0]");
			Assert.Contains("labelTitle: label \"딸 평가\"", game.Screen);
			Assert.Contains("labelProgressTotalScore: label \"320/500\"", game.Screen);
			game.Do("click btnDetailClose", "click btHelp[4]");
			// The bar shows the daughter's share on her own scale: 320 of a 500 maximum gives 320
			// / 500 = 0.64.
			Assert.Contains("labelDesc1: label \"딸 평가\"\n              labelDesc2: label \"\"\n              progressBar: slider 0.64", game.Screen);
			game.Do("click btnDetailClose", "click btHelp[2]");
			Assert.Contains("labelJobName: label \"왕비\"\n            labelJobRank: label \"B등급\"", game.Screen);
			game.Do("click btnDetailClose");

			game.Do("click EndingResult_Panel(Clone)/btnClose");
			// Closing the result sends 30 1 and opens the collection, which counts her ending as 1
			// of 6.
			Assert.True(game.Sent(30, 1));
			Shows(game, "labelCollectionCount: label \"1 / 6\"");
			Assert.Contains("jobRanks[1]", game.Screen);
			// her line of jobs, from the lady's C grade up to the queen's S
			screen = game.Screen;
			foreach (var (grade, job) in new[] { (4, "귀부인"), (3, "왕비"), (1, "여왕") })
				Assert.Contains("spriteGrade: sprite MUI_grademark0" + grade + "\n              labelTitle: label \"" + job + "\"", screen);

			// on the album tab (her card left open in the collection) one close closes the album: her score feeds the family's
			// egg, it hatches, she says goodbye and the ending ends
			game.Do("click btnAlbumTab", "click NGAlbum(Clone)/btnClose");
			Assert.Contains("labelText: label \"딸의 엔딩 점수만큼 가문의 알이 자랍니다.\"", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			Assert.True(UIManager.Inst.ngPetPanel.ngPetHatching.gameObject.activeInHierarchy);
			// The goodbye line comes only after the egg has hatched.
			Shows(game, "labelName: label \"Olive\"\n      labelTalk: label \"아빠, 저는 이제 제 길을 찾아 떠나요.\"");
			game.Do("click listenerScreen", "click listenerScreen");
			// Two taps finish her farewell, and the ending's close request follows.
			Assert.True(game.Sent(30, 2));
		}
	}

	[Fact]
	public void TheOptionsReplayThePrologueAndRollTheCredits()
	{
		// Options button 3 replays the prologue over three pages. After the last page the prologue
		// manager is destroyed, so the reference reads null. Button 6 rolls the credits, and one
		// click on them hides them.
		using (var game = new Game())
		{
			game.Do("click System", "click goButton3");
			Assert.True(UIManager.Inst.ngPrologueManager.goPrologue_1.activeInHierarchy);
			game.Do("click uiEventListener_1", "click uiEventListener_2");
			Assert.True(UIManager.Inst.ngPrologueManager.goPrologue_3.activeInHierarchy);
			game.Do("click uiEventListener_3");
			Assert.Null(UIManager.Inst.ngPrologueManager);

			game.Do("click goButton6", "wait 0.5");
			string screen = game.Screen;
			Assert.Contains("label \"Princess Maker\"", screen);
			Assert.Contains("label \"Thank you for playing\"", screen);
			game.Do("click NGCredit(Clone)");
			Assert.False(UIManager.Inst.ngCredit.gameObject.activeSelf);
		}
	}
}
