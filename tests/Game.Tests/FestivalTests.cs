/*
 * Plays harvest festival and Kingdom Festival scenes through a Game built from a save text plus a
 * script of server replies: each "on" line names a sent message, and the "reply" lines under it
 * are sent back. Tests act with game.Do commands (click, key, wait) and poll UI state with
 * Game.RunUntil and Player.Find. They check label texts, sprites, the procedure state, and sent
 * packets through game.Sent and game.Log. The festival tests share FestivalMonth and the Picture
 * script, which string replacements turn into the other subjects. The lobby tests share EnterLobby
 * and reply snippets for acting power, friends and the game request.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Festivals and mini-games (jobs 41-44): the harvest festival from the calendar, the Kingdom Festival lobby, PangPang and SeSeSe.
public class FestivalTests
{
	// October 1st at eleven: the month of the harvest festival.
	static readonly string FestivalMonth = Game.NewPlayer.Replace("childAge=10", "childAge=11").Replace("dwDayIndex=15", "dwDayIndex=274");

	// The subject's answer is TgCheck (result, subject) and TgRivalType (subject, rival id): two-field replies borrowed by their layout.
	const string Picture = @"
on Festival selEvent
reply Festival TgCheck revPck_ItemPetUpgrade byResult=1 bySuccess=2
on Festival TgRivalType
reply Festival TgRivalType revPck_ItemEgg byLevel=2 dwExp=30001
reply Festival matchList revPck_FestivalMatchList festivalMatchList[0].dwSid=1 festivalMatchList[1].dwSid=30001 festivalMatchList[2].dwSid=30002 festivalMatchList[3].dwSid=30003 festivalMatchList[4].dwSid=30004
on Festival artStart
reply Festival rank revPck_FestivalRank bySelEvent=2 festivalRankList[0].dwSid=30001 festivalRankList[0].nFinalScore=95 festivalRankList[1].dwSid=1 festivalRankList[1].nFinalScore=90
	festivalRankList[2].dwSid=30002 festivalRankList[2].nFinalScore=80 festivalRankList[3].dwSid=30003 festivalRankList[3].nFinalScore=70 festivalRankList[4].dwSid=30004 festivalRankList[4].nFinalScore=60
on Festival end
reply Festival TgReward revPck_TgReward dwMoney=500
reply Item OwnedMoney revPck_ItemMoney nMoney=2000 byType=0
";

	/// <summary>
	/// Acting power of 3 out of 5 at character select; without this reply, starting a lobby game
	/// shows the shortage message (see WithoutTiaraNoKingdomFestivalGameStarts).
	/// </summary>
	const string Tiara = "on Character Select\nreply Schedule ActingPower revPck_ScheduleActPower wMaxActingPower=5 wActingPower=3 wRemainSec=0\n";
	// Estimates that give PangPang reward level 3 (stage time and combo bonus, xml/PMMBene).
	const string RewardLevel = "on Character Select\nreply MyInfo State revPck_MyInfoState arState[17]=120 arState[18]=90 arState[19]=60 arState[20]=50\n";
	/// <summary>
	/// One friend, friend01 of family Maple, with a stored score of 5000; the Sesese tab shows it
	/// as "5,000", and the Sesese test meets this friend as the opponent.
	/// </summary>
	const string Friend = @"
on Character Select
reply Friend FriendList revPck_FriendList FriendInfoList[0].strAccount=friend01 FriendInfoList[0].strFamilyName=Maple FriendInfoList[0].dwKFGame2_Score=5000 FriendInfoList[0].strKFGame2DaughterName=Ivy
";
	// KFGameReq's reply is the game type (DWORD) and the result (BYTE).
	static string GameReq(int type) => "on Friend KFGameReq\nreply Friend KFGameReq revPck_BuyItemPay dwIndex=" + type + " byResult=1\n";

	/// <summary>
	/// Counts how many of the 25 board cubes show the marked sprite cube20; throws if any cube is
	/// missing from the scene.
	/// </summary>
	static int Marked() => Enumerable.Range(0, 25).Count(i => Player.Find("goGamePanel/Cube" + i, null).GetComponent<UISprite>().spriteName == "cube20");

	/// <summary>
	/// Null when no such label is found, so a comparison just fails instead of throwing.
	/// </summary>
	static string Text(string name) => Player.Find(name, typeof(UILabel))?.GetComponent<UILabel>().text;

	static void EnterLobby(Game game)
	{
		game.Do("click menuTown/go", "click btnKF_Lobby/go");
		// The lobby counts as entered when either its start button or last week's results popup
		// shows, whichever comes first.
		Assert.True(Game.RunUntil(() => Player.Find("bt_Start", null) != null || Player.Find("btLastOk", null) != null), game.Screen);
		game.Do("wait 0.5");
	}

	[Fact]
	public void TheHarvestFestivalPictureContestRanksTheDaughterAndPaysTheReward()
	{
		using (var game = new Game(FestivalMonth + Picture, true, false))
		{
			game.Do("click CalendarObj", "click gridAnswer/0", "click listenerScreen", "click btnPicture");
			Assert.True(Game.RunUntil(() => Player.Find("goRanking", null) != null), game.Screen);
			string screen = game.Screen;
			// The contest title and the rival's name come from the subject and the TgRivalType
			// reply.
			Assert.Contains("label \"미술 대회\"", screen);
			Assert.Contains("labelRival: label \"엘레나\"", screen);
			// The daughter, Olive, is dwSid 1 and sits in the fifth slot of the match list; the
			// rank reply puts her second.
			Assert.True(Text("athleteItems[0]/labelName") == "엘레나" && Text("athleteItems[4]/labelName") == "Olive" && Text("athleteItems[4]/labelRank") == "2", screen);
			Assert.True(Game.RunUntil(() => Text("NGDialog(Clone)/labelTalk") == "수확제 상을 받았어요!"), game.Screen);
			// The reward packet must have gone out before the closing dialog is dismissed.
			Assert.True(game.Sent(169, 11));
			game.Do("click listenerScreen");
			// Back in the room, gold equals nMoney 2000 from the OwnedMoney reply, not the 500 of
			// TgReward; the limit is raised to 5.
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Managers.FamilyData.gold == 2000, 5), game.Screen);
		}
	}

	[Fact]
	public void TheDanceAndCookingJudgesSpeakAboutTheDaughtersPlace()
	{
		foreach (var (subject, type, start, judge) in new[] { ("Dance", 3, "danceStart", "아깝게 2등이네요. 다음엔 우승할 수 있어요."), ("Cooking", 4, "cookStart", "맛은 훌륭했지만 조금 아쉬웠어요.") })
		{
			// Writes the subject's number (3 for dance, 4 for cooking) into the four Picture
			// fields and renames the start message, so each subject gets its own judges' lines.
			string rules = Picture.Replace("bySuccess=2", "bySuccess=" + type).Replace("byLevel=2", "byLevel=" + type).Replace("artStart", start).Replace("bySelEvent=2", "bySelEvent=" + type);
			using (var game = new Game(FestivalMonth + rules, true, false))
			{
				game.Do("click CalendarObj", "click gridAnswer/0", "click listenerScreen", "click btn" + subject);
				Assert.True(Game.RunUntil(() => Player.Find("goRanking", null) != null), game.Screen);
				// The first judge speaks about second place because the rank reply still puts the
				// daughter second.
				Assert.Equal(judge, Text("appraiserItems[0]/tweenAlpha/labelTalk"));
				// each judge's words fade in after her delay, the first one's at once
				Assert.True(Game.RunUntil(() => Enumerable.Range(0, 3).All(i => Player.Find("appraiserItems[" + i + "]/tweenAlpha/labelTalk", null).GetComponent<UILabel>().alpha == 1f), 5), game.Screen);
			}
		}
	}

	// The battle subject: two commands, the second fells her rival; the battle's end and the rank come in either order.
	[Fact]
	public void TheHarvestFestivalBattleIsWonAndItsWinnerNamed()
	{
		// She has 40 HP and 35 MP, the rival 50 HP and 10 MP; the attack takes the rival to 10 HP,
		// and the spell takes the rival to 0 HP and her MP to 20.
		const string fight = @"
on Festival fightRun
reply Battle Start revPck_BattleStart
reply Battle NewState revPck_BattleNewState byBattleType=2 byBattleState=1 battleArr[0].dwCurHP=40 battleArr[0].dwCurMP=35 battleArr[1].dwCurHP=50 battleArr[1].dwCurMP=10
on Battle UserAttack
reply Battle UserAttack revPck_BattleAction byHit=1 nDamage=40 battleArr[0].dwCurHP=40 battleArr[0].dwCurMP=35 battleArr[1].dwCurHP=10 battleArr[1].dwCurMP=10
on Battle UserMagicAttack
reply Battle UserMagicAttack revPck_BattleAction byHit=1 nDamage=10 battleArr[0].dwCurHP=40 battleArr[0].dwCurMP=20 battleArr[1].dwCurHP=0 battleArr[1].dwCurMP=10
";
		const string end = "reply Battle End revPck_BattleEnd byResult=1\n";
		// Battle subject 1, with the first two rank entries swapped so that the daughter (dwSid 1)
		// wins with 95.
		string battle = Picture.Replace("bySuccess=2", "bySuccess=1").Replace("byLevel=2", "byLevel=1").Replace("bySelEvent=2", "bySelEvent=1")
			.Replace("dwSid=30001 festivalRankList[0].nFinalScore=95 festivalRankList[1].dwSid=1", "dwSid=1 festivalRankList[0].nFinalScore=95 festivalRankList[1].dwSid=30001");
		// The first script sends End right after the spell's reply and before the rank reply; the
		// second sends the rank reply first and End after it, so both orders are covered.
		foreach (string rules in new[] { battle.Replace("on Festival artStart\n", fight + end), battle.Replace("on Festival artStart\n", fight).Replace("on Festival end", end + "on Festival end") })
			using (var game = new Game(FestivalMonth + rules, true, false))
			{
				game.Do("click CalendarObj", "click gridAnswer/0", "click listenerScreen", "click btnBattle");
				Assert.True(Game.RunUntil(() => Player.Find("goEntry", null) != null), game.Screen);
				game.Do("click listenerScreen");
				// the status panel shows her HP and MP and her rival's from the battle's state, the rival's HP going down with the blow
				foreach (var (command, rivalHP) in new[] { ("btnAttack", "50"), ("btnMagic", "10") })
				{
					// Wait until the command button is enabled and the rival's HP shows the value
					// before the blow: 50 before the attack, 10 before the spell.
					Assert.True(Game.RunUntil(() => Player.Find(command, typeof(UIButton)) != null && Player.Find(command, null).GetComponent<UIButton>().isEnabled && Text("otherData[4]/go/value") == rivalHP), game.Screen);
					// Her HP 40 and MP 35 and the rival's MP 10 stay unchanged until the spell's
					// reply.
					Assert.True(Text("otherData[0]/go/value") == "40" && Text("otherData[1]/go/value") == "35" && Text("otherData[5]/go/value") == "10", game.Screen);
					game.Do("click " + command);
				}
				Assert.True(Game.RunUntil(() => Text("NGDialog(Clone)/labelTalk") == "우승은 Olive! "), game.Screen);
				Assert.True(Game.RunUntil(() => Text("otherData[4]/go/value") == "0", 3), game.Screen);	// the last blow, come with the end
				// the battle is over: its panel closed, her MP from the spell (the festival's battle stands no fighters)
				Assert.True(Player.Find("btnAttack", null) == null && Managers.FamilyData.child.dwMP == 20, game.Screen);
				Assert.True(Text("athleteItems[0]/labelName") == "Olive" && Text("athleteItems[0]/labelRank") == "1", game.Screen);
				Assert.Null(Player.Find("appraiserItems[0]", null));	// ranked by its fights: no judges
				Assert.True(Game.RunUntil(() => Text("NGDialog(Clone)/labelTalk") == "수확제 상을 받았어요!"), game.Screen);
				game.Do("click listenerScreen");
				Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Managers.FamilyData.gold == 2000, 5), game.Screen);
			}
	}

	[Fact]
	public void AFestivalEntryTheServerRefusesStaysInTheRoom()
	{
		// byResult=0 refuses the entry at once.
		using (var game = new Game(FestivalMonth + "on Festival selEvent\nreply Festival TgCheck revPck_ItemPetUpgrade byResult=0 bySuccess=2\n", true, false))
		{
			game.Do("click CalendarObj", "click gridAnswer/0", "click listenerScreen", "click btnDance");
			Assert.True(game.Sent(169, 5));
			Assert.True(Game.RunUntil(() => Player.Find("labelTalk", null) != null && Text("labelTalk") == "지금은 수확제에 나갈 수 없어요."), game.Screen);
			Assert.Equal(typeof(GameRoom), Managers.Procedure.CurrentStateType);
			// No 169 19 message is logged, so the refused entry goes no further.
			Assert.DoesNotContain("<- 169 19", game.Log.ToString());
		}
	}

	[Fact]
	public void TheKingdomFestivalLobbyShowsLastWeekFriendsAndTheWholeRanking()
	{
		// Last week's list holds the player's own family and the friend; each total rank request
		// answers with a different family, so each tab's rows show whose reply reached it.
		const string ranks = Friend + @"
reply Friend KFLastRankList revPck_KFLastRank KFLastRankingList[0].strKakaoId=player1 KFLastRankingList[0].strFamilyName=Rosewood KFLastRankingList[0].strNameGirl1=Olive KFLastRankingList[0].dwScore1=3000
	KFLastRankingList[1].strKakaoId=friend01 KFLastRankingList[1].strFamilyName=Maple KFLastRankingList[1].strNameGirl2=Ivy KFLastRankingList[1].dwScore2=2000
on Friend KFGameLastTotalRank
reply Friend KFGameLastTotalRank revPck_KFGameTotalRank KFTotalRankingList[0].dwRealRank=1 KFTotalRankingList[0].strKakaoId=player1 KFTotalRankingList[0].strFamilyName=Rosewood KFTotalRankingList[0].strNameGirl1=Olive KFTotalRankingList[0].dwScore1=3000 KFTotalRankingList[0].dwTotalScore=3000
on Friend KFGameTotalRank
reply Friend KFGameTotalRank revPck_KFGameTotalRank KFTotalRankingList[0].dwRealRank=1 KFTotalRankingList[0].strKakaoId=stranger KFTotalRankingList[0].strFamilyName=Oak KFTotalRankingList[0].strNameGirl1=Rose KFTotalRankingList[0].dwScore1=9000 KFTotalRankingList[0].dwTotalScore=9000
";
		using (var game = new Game(ranks))
		{
			EnterLobby(game);
			// Rows are named by index, 00000 being the first row.
			Assert.True(Game.RunUntil(() => Player.Find("LastWeek/Total/totalRanking/00000", null) != null), game.Screen);
			Assert.Equal("Rosewood", Text("LastWeek/Total/totalRanking/00000/txtKakaoName"));
			Assert.Equal("Olive의 지난주 랭킹 보상을 보냈습니다.", Text("txt_RewardMessage"));
			Assert.True(game.Sent(74, 113));
			// Closing the results popup lets the tabs respond; the Sesese tab lists friends by
			// their stored Sesese score.
			game.Do("click btLastOk", "wait 0.5", "click tabSesese");
			Assert.Equal("Maple", Text("sorterSesese/uiScrollControler/00000/txtKakaoName"));
			Assert.Equal("5,000", Text("sorterSesese/uiScrollControler/00000/txtScore"));
			game.Do("click tabTotal");
			// The Total tab asks for KFGameTotalRank, whose reply names Oak with 9000.
			Assert.True(Game.RunUntil(() => game.Screen.Contains("txtKakaoName: label \"Oak\"")), game.Screen);
			Assert.Contains("txtScore: label \"9,000\"", game.Screen);
		}
	}

	[Fact]
	public void WithoutTiaraNoKingdomFestivalGameStarts()
	{
		// No Tiara reply, so acting power is never set before the start is pressed.
		using (var game = new Game(GameReq(1)))
		{
			EnterLobby(game);
			game.Do("click bt_Start", "click bt_PangPang");
			Assert.Equal("티아라가 부족합니다.", Text("MessagePopup/text"));
			// The condition never holds: this only lets 0.3 s pass, and the result is ignored, so
			// the check below has time to catch a late request.
			Game.RunUntil(() => false, 0.3);
			Assert.DoesNotContain("<- 74 106", game.Log.ToString());
			Assert.Equal("PMO_KF_Lobby", game.Player.Scene);
		}
	}

	[Fact]
	public void PangPangScoresHitClaysAndRecordsTheBestScore()
	{
		using (var game = new Game(Tiara + RewardLevel + GameReq(1)))
		{
			EnterLobby(game);
			game.Do("click tabPangPang", "click bt_Start");
			Assert.True(Game.RunUntil(() => Player.Find("uiTutorial", null) != null), game.Screen);
			// Two clicks pass both tutorial pages, and the 4 s wait lets the game get under way.
			game.Do("click uiTutorial", "click uiTutorial", "wait 4");
			// paused, the game's time stands still; the program's own wait (in real time) still returns
			game.Do("click bt_Pause");
			game.Player.RealTime = true;
			game.Do("wait 0.5");
			game.Player.RealTime = false;
			Assert.Contains("label: label \"계속하기\"", game.Screen);
			game.Do("click Pause/bt_Cancel");
			// both bows shoot without pause until the bombs hit have used up the hearts
			for (int i = 0; i < 600 && Player.Find("Result", null) == null; i++) game.Do("key LeftArrow", "key RightArrow");
			int score = int.Parse(Text("Main/txt_Score"));
			// The game ended because the hearts ran out: the last heart sprite is gone and some
			// score was earned.
			Assert.True(score > 0 && Player.Find("spr_Hp1", null) == null, game.Screen);
			Assert.True(Game.RunUntil(() => Player.Find("Result/bt_Quit", null).GetComponent<UIButton>().isEnabled), game.Screen);
			Assert.True(game.Screen.Contains("sprite iconCombo10") && game.Screen.Contains("sprite iconStage5"), game.Screen);
			// N0 formats with the current culture's group separator, the same call the game's
			// label is compared against, e.g. 12345 gives "12,345".
			Assert.Equal(score.ToString("N0"), Text("Result/txt_TotalScore"));
			Assert.True(game.Sent(74, 107));
			game.Do("click Result/bt_Quit");
			// Back in the lobby, the PangPang list shows the new score as the best one.
			Assert.True(Game.RunUntil(() => game.Screen.Contains("txtScore: label \"" + score.ToString("N0") + "\"")), game.Screen);
		}
	}

	[Fact]
	public void SeseseAgainstAFriendMarksTheGoalPictureAndSavesTheRecord()
	{
		const string feature = "on Friend KFFriendFeature\nreply Friend KFFriendFeature revPck_KFFriendFeature strAccount=friend01 strName=Ivy nWarrior=100 nMagic=50 nSocial=80 nHousework=60\n";
		// her recorded games (cube, second, hundredths): from 10 s on she marks her top row over and over, a line each 3 s
		string record = "WORD=450 " + string.Join(" ", Enumerable.Range(0, 150).Select(k => "BYTE=" + k % 5 + " BYTE=" + (100 + 6 * k) / 10 + " BYTE=" + 6 * k % 10 * 10));
		// BYTE=3 must match the three repeated games, each led by its DWORD.
		string history = "on Rank RankdSubID.SeseseHistory\nreply Rank RankdSubID.SeseseHistory raw BYTE=3" + string.Concat(Enumerable.Repeat(" DWORD=9000 " + record, 3)) + "\n";
		using (var game = new Game(Tiara + Friend + feature + history + GameReq(2)))
		{
			EnterLobby(game);
			game.Do("click tabSesese", "click bt_Start");
			Assert.True(Game.RunUntil(() => Player.Find("VS1/txt_Name", null) != null && Text("VS1/txt_Name") == "Maple"), game.Screen);
			game.Do("wait 3.5", "click bt_Battle");
			Assert.True(Game.RunUntil(() => Player.Find("bt_Tutorial", null) != null), game.Screen);
			Assert.Equal("Maple", Text("txtEnemyName"));
			game.Do("click bt_Tutorial", "click bt_Tutorial");
			// The tap must hit a cube that shows the current goal picture; First throws if no cube
			// shows it.
			string goal = Player.Find("sprGoal[0]", null).GetComponent<UISprite>().spriteName;
			GameObject cube = Enumerable.Range(0, 25).Select(i => Player.Find("goGamePanel/Cube" + i, null)).First(c => c.GetComponent<UISprite>().spriteName == goal);
			game.Do("click goGamePanel/" + cube.name);
			// The first tap of a combo scores 176.
			Assert.Equal("176", Text("Game/txtScore"));
			Assert.Equal("cube20", cube.GetComponent<UISprite>().spriteName);
			// more goal pictures until a line is done: that tap scores its combo (176 for taps 1-5, 344 for 6-10...) and the line bonus
			int taps = 1, score, marked;
			// Before each tap, note the score and the marked count; the loop stops after the first
			// tap that does not raise the count, taken as the tap that completed a line, or after
			// 25 taps.
			do
			{
				string[] goals = { Player.Find("sprGoal[0]", null).GetComponent<UISprite>().spriteName, Player.Find("sprGoal[1]", null).GetComponent<UISprite>().spriteName };
				cube = Enumerable.Range(0, 25).Select(i => Player.Find("goGamePanel/Cube" + i, null)).First(c => goals.Contains(c.GetComponent<UISprite>().spriteName));
				(score, marked) = (int.Parse(Text("Game/txtScore").Replace(",", "")), Marked());
				game.Do("click goGamePanel/" + cube.name);
			} while (++taps < 25 && Marked() > marked);
			// the line sends the player's missile at the opponent
			Assert.NotNull(Player.Find("fxUser_Missile(Clone)", null));
			// The score gain minus that tap's combo score must be a line bonus of 5600 or 17600.
			// The combo band is (taps-1)/5: for example, tap 5 gives band 0 (176) and tap 6 gives
			// band 1 (344).
			Assert.Contains(int.Parse(Text("Game/txtScore").Replace(",", "")) - score - new[] { 176, 344, 776, 1456, 2453 }[(taps - 1) / 5], new[] { 5600, 17600 });
			string final = Text("Game/txtScore");
			// the opponent's line sends a missile at the player's board: the aim shows, the missile lands and the aim leaves
			Assert.True(Game.RunUntil(() => Player.Find("Game/sprTarget", null) != null, 60), game.Screen);
			Assert.NotNull(Player.Find("fxEnemy_Missile(Clone)", null));
			game.Do("wait 1.5");
			Assert.Null(Player.Find("Game/sprTarget", null));
			// the opponent's lines go on landing as ice, oil, a scratch or smoke; oil, scratch and smoke cover the board
			Assert.True(Game.RunUntil(() => new[] { "Oil", "Scratch", "Smoke" }.Any(a => Player.Find("fxAttack_" + a + "(Clone)", null) != null)), game.Screen);
			// After 61 s the match is over; the player's score has not changed since the line.
			game.Do("wait 61");
			Assert.Equal(final, Text("panelResult/txtMyScore"));
			Assert.True(game.Sent(74, 107) && game.Sent(94, 32));
		}
	}
}
