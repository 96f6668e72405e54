/*
 * Tests drive a running game through a scripted server and simulated input, then check the screen
 * dump, the static managers' state and the message log. Each script is a set of "on X" and "reply
 * Y" lines that tell the server how to answer a request. Helpers build these scripts:
 * WithAbilities fills three values into Abilities, and NewAccount puts NoFamily in place of
 * Game.NewPlayer's character load and then logs in as far as the family creation screen.
 * ChangeTheFamily walks through the ticket flow that two tests share. Each test disposes its Game
 * with using, and its assertions read singletons such as Managers, EntityMgr and EnvHouseCommon
 * directly.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The room and the daughter (jobs 6 to 13): states and zones, family creation, the room's HUD and menus, the status
// sheet, the hope guide, appearance and decoration, customizing and the family change, run from the program's start.
public class RoomTests
{
	// A new account: the character load has no family, the server takes the names and makes the family (a name check's
	// answer is one byte, 0 free, borrowed from revPck_BattleEnd's layout).
	const string NoFamily = @"on Character Load
reply Character Load revPck_Characterload sError=0 byIsFamily=0
on Character FamilyDupCheck
reply Character FamilyDupCheck revPck_BattleEnd byResult={0}
on Character CharacterDupcheck
reply Character CharacterDupcheck revPck_BattleEnd byResult=0
on Character Create
reply Character Create revPck_CharacterCreate nUID=1001 strFamilyName=Maple strName=Mina
";

	// The daughter's abilities, sent with the character (a court mage in the making: intelligence 150 of the 300 her hope asks).
	const string Abilities = @"on Character Select
reply MyInfo State revPck_MyInfoState arState[1]=120 arState[2]=80 arState[3]={0} arState[4]=60 arState[5]=90 arState[6]=70 arState[7]=40 arState[8]=30 arState[9]=55 arState[10]=20
	arState[11]=15 arState[12]=25 arState[13]=18 arState[14]={1} arState[15]={2} arState[16]=10 arState[17]=58 arState[18]=44 arState[19]=92 arState[20]=129
	arState[21]=33 arState[22]=28 arState[23]=31 arState[24]=50 arState[25]=42 arState[26]=37 arState[28]=150
	arState2[0]=6800 arState2[1]=7000 arState2[2]=14250 arState2[3]=36000
";

	/// <summary>
	/// The defaults give the daughter the intelligence of 150 that Abilities' comment describes. A
	/// test that passes (320, 210, 160) raises all three values at once.
	/// </summary>
	static string WithAbilities(int intelligence = 150, int magicSkill = 12, int magicPower = 22)
	{
		// The three arguments fill {0}, {1} and {2}, which are arState[3], arState[14] and
		// arState[15]. For example, WithAbilities(320) sends arState[3]=320, arState[14]=12 and
		// arState[15]=22. Removing "\r" leaves only "\n" line ends, whatever line ends the source
		// file is saved with.
		return string.Format(Abilities.Replace("\r", ""), intelligence, magicSkill, magicPower);
	}

	// A colour to three places, as the colour picker's results are compared.
	static (float, float, float) Rgb(Color c) => ((float)System.Math.Round(c.r, 3), (float)System.Math.Round(c.g, 3), (float)System.Math.Round(c.b, 3));

	/// <summary>
	/// familyNameTaken becomes the byte in the family name check's answer, where 0 is free.
	/// NewAccount(1) therefore makes the server refuse every family name.
	/// </summary>
	static Game NewAccount(int familyNameTaken = 0)
	{
		// The lazy pattern matches whole lines from "on Character Load" up to the first "on
		// Character Select", and NoFamily takes their place. If Game.NewPlayer lacks either marker
		// or uses "\r\n" line ends, nothing is replaced. The two Replace calls make the script's
		// names agree with the Maple and Mina that the tests type.
		string script = Regex.Replace(Game.NewPlayer, @"on Character Load\n(.*\n)+?(?=on Character Select)", string.Format(NoFamily.Replace("\r", ""), familyNameTaken))
			.Replace("childName=Olive", "childName=Mina").Replace("szCFamilyName=Rosewood", "szCFamilyName=Maple");
		var game = new Game(script, false, false);
		// Logging in with this script reaches family creation, because the character load answers
		// byIsFamily=0.
		game.Do("type id guest01", "click OK");
		// The log is the failure message, so a login that never reaches creation shows what was
		// exchanged.
		Assert.True(Game.RunUntil(() => game.Screen.Contains("NGPrefer")), game.Log.ToString());
		return game;
	}

	[Fact]
	public void TheRoomGoesToTheHouseAndBackThroughTheZoneChange()
	{
		using (var game = new Game())
		{
			// The entity is kept so that, after the round trip, Assert.Same can show it is the
			// same object and not a rebuilt one.
			EntityMyself daughter = EntityMgr.Instance.GetEntityMySelf();
			game.Do("click menuHouse/go", "click btnEnter");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("HouseMenu")));
			Assert.Equal(typeof(GameHouse), Managers.Procedure.CurrentStateType);
			// The house is zone 0 and the room is zone 1, as the later tuple check shows. The
			// scene name and the zone are checked together.
			Assert.Equal(0, Managers.Procedure.sCurZoneID);
			Assert.DoesNotContain("RoomMenu", game.Screen);
			game.Do("click btnHome");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("RoomMenu")));
			Assert.Equal(typeof(GameRoom), Managers.Procedure.CurrentStateType);
			Assert.Equal(("MyRoom", 1), (game.Player.Scene, (int)Managers.Procedure.sCurZoneID));
			Assert.DoesNotContain("HouseMenu", game.Screen);
			Assert.Same(daughter, EntityMgr.Instance.GetEntityMySelf());
			// Waiting is needed because the NPCs reappear after the state change. The condition
			// also needs at least one NPC, so an empty ObjectMgr does not pass.
			Assert.True(Game.RunUntil(() => EntityMgr.Instance.ObjectMgr.Count > 0 && EntityMgr.Instance.ObjectMgr.Values.All(npc => npc.entityGO != null)), "the room's NPCs stand again");
		}
	}

	[Fact]
	public void ANewAccountCreatesItsFamilyAndEntersTheRoom()
	{
		using (var game = NewAccount())
		{
			// The flow of clicks mirrors the creation screens in order: preference, family name,
			// birthday and daughter's name, star sign, hope, then confirmation.
			game.Do("click Texture2", "click button[4]");
			Assert.Contains("사자(으)로 정했습니다.", game.Screen);
			game.Do("click listenerOK", "type inputFamilyName Maple", "click FamilyNext");
			// The choice clicked before the family name is stored as 3 by the time the family step
			// passes.
			Assert.Equal((byte)3, Managers.FamilyData.Prefer);
			Assert.True(Game.RunUntil(() => game.Screen.Contains("labelMonth")));
			game.Do("click MonthDown", "click DayUp", "click BirthNext", "type inputDaughterName Mina", "click DaughterNext");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("labelStarName")));
			// Clicking StarBtn[1] twice leaves the star sign whose date range is checked next.
			game.Do("click StarBtn[1]", "click StarBtn[1]");
			Assert.Contains("2월 19일 ~ 3월 20일", game.Screen);
			game.Do("click StarNext", "click 002궁정 마법사");
			Assert.Contains("궁정 마법사의 길", game.Screen);
			Assert.Contains("지능 300 이상", game.Screen);
			game.Do("click objOk", "click listenerScreen");
			// Confirming sends the request with the pair 1, 3. The server answers it with the
			// script's Create reply, which names the family Maple and the daughter Mina.
			Assert.True(game.Sent(1, 3));
			// Both conditions must hold: the room state, and the daughter's name in quotes on the
			// screen. The state alone could pass before the HUD shows her.
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && game.Screen.Contains("\"Mina\"")), game.Screen);
			Assert.Equal("Maple", Managers.FamilyData.FamilyName);
			string screen = game.Screen;
			// Neither the login nor the creation screens may remain once the room is up.
			Assert.DoesNotContain("NGLogin", screen);
			Assert.DoesNotContain("NGCreate", screen);
		}
	}

	[Fact]
	public void AShortOrTakenFamilyNameIsRefused()
	{
		// The family name check answers 1, so every name sent to the server is taken.
		using (var game = NewAccount(1))
		{
			// A one-letter name is refused by the client before anything is sent. The check that
			// follows confirms that no "<- 1 32 " entry is in the log.
			game.Do("click button[4]", "click listenerOK", "type inputFamilyName M", "click FamilyNext");
			Assert.Contains("2자 이상 입력해 주세요.", game.Screen);
			Assert.DoesNotContain("<- 1 32 ", game.Log.ToString());
			game.Do("click listenerOK", "type inputFamilyName Maple", "click FamilyNext");
			// With a name long enough, the pair 1, 32 is sent, and the refusal comes from the
			// server's answer.
			Assert.True(game.Sent(1, 32));
			Assert.True(Game.RunUntil(() => game.Screen.Contains("이미 사용 중인 이름입니다.")));
			// The birthday screen never opens, so a taken name keeps the player on the family
			// step.
			Assert.DoesNotContain("labelMonth", game.Screen);
		}
	}

	// A blessing the server gives shows its icon and its count beside the HUD's equipment.
	[Fact]
	public void ABuffFromTheServerShowsItsIconAndCountOnTheHUD()
	{
		using (var game = new Game("on Character Select\nreply MyInfo Buff revPck_MyInfoBuff byType=1 dwBuffID=3 byCnt=2\n"))
		{
			// dwBuffID=3 picks sprite MUI_buff03, and byCnt=2 becomes the label "2". The label is
			// expected as the image's child, on the next, deeper-indented line of the dump.
			Assert.True(Game.RunUntil(() => game.Screen.Contains("image: sprite MUI_buff03\n          label: label \"2\"")), game.Screen);
		}
	}

	[Fact]
	public void TheStatusSheetAndTheFamilySheetShowTheDaughterAndTheFamily()
	{
		// WithAbilities() sends intelligence 150, which the sheet shows against its target of 300.
		using (var game = new Game(WithAbilities()))
		{
			game.Do("click Detail");
			string screen = game.Screen;
			foreach (string shown in new[] { "labelName: label \"Olive\"", "labelJob: label \"궁정 마법사\"", "labelBirthday: label \"3월 8일\"", "labelBodyType: label \"표준\"" })
				Assert.Contains(shown, screen);
			// The title and value lines must be adjacent in the dump, so the 150/300 belongs to
			// that ability's row and no other.
			Assert.Contains("labelTitle: label \"지능\"\n        labelValue: label \"[FFFFFF]150/[FFFFFF]300\"", screen);
			Assert.Contains("labelTitle: label \"키\"\n        labelValue: label \"142\"", screen);
			// Closing the status sheet must remove its clone before the family sheet opens from
			// uiGrade.
			game.Do("click StatusDetail(Clone)/listenerClose", "click uiGrade");
			screen = game.Screen;
			Assert.DoesNotContain("StatusDetail(Clone)", screen);
			// The family sheet shows the rank followed by the family name from Game.NewPlayer.
			Assert.Contains("labelFamilyRank: label \"자작 [FFFFFF]Rosewood\"", screen);
			Assert.Contains("labelSliderFamilyPoint: label \"200 / 1000\"", screen);
		}
	}

	[Fact]
	public void TheEndingAtOnceNeedsTheHopesTargetsAndTheRuby()
	{
		// There are three cases in turn. Default abilities fall short of the hope. Raised
		// abilities with dwRuby cut from 50 to 10 lack ruby. Raised abilities with 50 ruby
		// succeed. A null expected message marks the success case.
		foreach (var (rules, expected) in new[] {
			(Game.NewPlayer + WithAbilities(), "아직 희망 직업의 조건을 모두 채우지 못했습니다."),
			(Game.NewPlayer.Replace("dwRuby=50", "dwRuby=10") + WithAbilities(320, 210, 160), "루비가 부족합니다. 상점으로 가시겠습니까?"),
			(Game.NewPlayer + WithAbilities(320, 210, 160), null) })
			using (var game = new Game(rules, true, false))
			{
				game.Do("click menuHopeGuide/go");
				Assert.Contains("지능 300 이상", game.Screen);
				// The first click on the item shows its help line. The second click, before the
				// ending button, is part of the sequence every case replays.
				game.Do("click grid[1]/AbilityItem(Clone)");
				Assert.Contains("labelhelpInfo: label \"마법 수업을 들으면 마법기술이 올라요.\"", game.Screen);
				game.Do("click grid[1]/AbilityItem(Clone)");
				// The short wait gives the refusal or the request time to happen before the
				// checks.
				game.Do("click immEnding", "click listenerOK", "wait 0.3");
				if (expected != null)
				{
					Assert.Contains(expected, game.Screen);
					// A refused case must not send the pair 30, 4 that the success case sends.
					Assert.DoesNotContain("<- 30 4 ", game.Log.ToString());
				}
				else
					Assert.True(game.Sent(30, 4));
			}
	}

	[Fact]
	public void TheDaughtersBubbleAsksForPocketMoneyAndTheFatherGivesIt()
	{
		// The server answers the request with an empty PocketMoney reply, then sets the money to
		// 1460.
		const string pocketMoney = "on Schedule PocketMoney\nreply Schedule PocketMoney revPck_PocketMoney\nreply Item OwnedMoney revPck_ItemMoney nMoney=1460 byType=0\n";
		// The only change from WithAbilities() is arState[10] at 60 instead of 20.
		using (var game = new Game(WithAbilities().Replace("arState[10]=20", "arState[10]=60") + pocketMoney))
		{
			Assert.True(Game.RunUntil(() => game.Screen.Contains("labelBubble: label \"용돈\"")), game.Screen);
			// The family point slider and the rank label stay on the HUD while the bubble is up.
			Assert.Contains("labelSliderFamilyPoint: label \"200 / 1000\"", game.Screen);
			Assert.Contains("labelFamilyRank: label \"자작\"", game.Screen);
			game.Do("click conversationBubble");
			Assert.Contains("아빠, 용돈 주세요!", game.Screen);
			// The first answer in gridAnswer gives the money and sends the pair 29, 19.
			game.Do("click gridAnswer/0");
			Assert.True(game.Sent(29, 19));
			// The thanks line and the new money must both show. 1460 appears with a thousands
			// separator as "1,460".
			Assert.True(Game.RunUntil(() => game.Screen.Contains("고마워요, 아빠! 소중히 쓸게요.") && game.Screen.Contains("\"1,460\"")), game.Screen);
		}
	}

	[Fact]
	public void TheButlersFirstWordsAndTheMeetingTheDaughterAsksForPlayTheirDialogs()
	{
		// This script only adds to the default player's login: day index 32, a first talk from NPC
		// 10000, and a meeting answer with byPrince=1.
		using (var game = new Game(@"
on Character Select
reply Schedule DayIndex revPck_DayIndex dwDayIndex=32
reply Schedule FirstTalk revPck_First_Talk dwNpcID=10000
on Schedule EnterManConnection
reply Schedule EnterManConnection revPck_EnterManConnection byPrince=1
"))
		{
			Assert.Contains("처음 뵙겠습니다. 이 집의 집사 큐브입니다.", game.Screen);
			// Two taps on the screen step through the butler's greeting before the meeting bubble
			// can appear.
			game.Do("click listenerScreen", "click listenerScreen");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("labelBubble: label \"만남\"")), game.Screen);
			game.Do("click conversationBubble");
			// Tapping the bubble sends the pair 29, 13, and the meeting line comes from the reply
			// to it.
			Assert.True(game.Sent(29, 13));
			Assert.True(Game.RunUntil(() => game.Screen.Contains("아빠! 오늘 왕자님을 만났어요!")), game.Screen);
		}
	}

	// A friend's daughter, Rose, invited into the room.
	internal const string Invited = @"on Friend2 InviteRoomList
reply Friend2 InviteRoomList revPck_InviteDaughterList InviteList[0].byInviteNum=10 InviteList[0].strAccount=friend1 InviteList[0].strFamilyName=Lilac InviteList[0].strDaughter=Rose InviteList[0].fPoint1=33.5 InviteList[0].fPoint2=32.5
reply Friend2 InviteRoomListFeature revPck_InviteDaughterFeature InviteList[0].byInviteNum=10 InviteList[0].strAccount=friend1 InviteList[0].strName=Rose InviteList[0].dwHeight=14800 InviteList[0].dwWeight=38000
";

	[Fact]
	public void TheInvitedDaughtersComeIntoTheRoomAndATappedOneIsSentHome()
	{
		using (var game = new Game(Invited))
		{
			// byInviteNum=10 is the key of dicInviteChar.
			Assert.True(Game.RunUntil(() => EntityMgr.Instance.dicInviteChar.ContainsKey(10)));
			EntityMyself rose = EntityMgr.Instance.dicInviteChar[10];
			// The object's name comes from the invite list's strDaughter, and the account and
			// family name come from strAccount and strFamilyName.
			Assert.Equal(("Rose", "friend1", "Lilac"), (rose.entityGO.name, rose.m_strAccount, rose.m_strFamilyName));
			// fPoint1 and fPoint2 become x and z, with y at 0, giving (33.5, 0, 32.5).
			Assert.Equal(new Vector3(33.5f, 0, 32.5f), rose.entityGO.transform.position);

			// the house's scene takes her object with it; back in the room the list asked again brings her back
			game.Do("click menuHouse/go", "click btnEnter");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("HouseMenu")));
			game.Do("click btnHome");
			// TryGetValue writes into rose again, because the object made on returning is not the
			// one read before the house.
			Assert.True(Game.RunUntil(() => EntityMgr.Instance.dicInviteChar.TryGetValue(10, out rose) && rose.entityGO != null && game.Screen.Contains("RoomMenu")));

			// tapped, she gets the send buttons; sent home, she leaves the room
			const string buttons = "SendButton(Clone)\n      toggle_Active: sprite, toggle off\n      bt_Release: sprite, button\n      bt_Send: sprite, button";
			// The send buttons must be absent before the tap, or the later check would pass
			// without the tap.
			Assert.DoesNotContain("SendButton(Clone)", game.Screen);
			game.Do("click Detail", "click StatusDetail(Clone)/listenerClose", "tap Rose");
			// The second argument to RunUntil is 5 here, as in other waits for the send buttons.
			Assert.True(Game.RunUntil(() => game.Screen.Contains(buttons), 5), game.Screen);
			// customizing takes them away; back in the room a tap brings them again
			game.Do("click Center", "click goCustomizing");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("NGCharCustom")));
			Assert.DoesNotContain("SendButton(Clone)", game.Screen);
			// button[8] and OK leave customizing without buying, the same way as the first trip in
			// the customizing test.
			game.Do("click button[8]", "click listenerOK");
			Assert.True(Game.RunUntil(() => EntityMgr.Instance.dicInviteChar.TryGetValue(10, out rose) && rose.entityGO != null && game.Screen.Contains("RoomMenu")));
			game.Do("tap Rose");
			Assert.True(Game.RunUntil(() => game.Screen.Contains(buttons), 5), game.Screen);
			game.Do("click bt_Send");
			Assert.Contains("labelText: label \"초대한 딸을 집으로 돌려보내시겠습니까?\"", game.Screen);
			game.Do("click listenerOK");
			// The key is gone right after OK, with no waiting, so sending her home takes effect at
			// once.
			Assert.False(EntityMgr.Instance.dicInviteChar.ContainsKey(10));
			Assert.DoesNotContain("SendButton(Clone)", game.Screen);
		}
	}

	[Fact]
	public void TheDaughterIsCustomizedForRubyAndComesBackToTheRoom()
	{
		// The server's answer to the face change sets hair type 2 and face 1, which the room later
		// shows as the daughter's look.
		const string changeFace = "on Item ChangeFace\nreply Item ChangeFace revPck_ItemChangeFace byResult=1 byHairType=2 nFaceType=1\n";
		// A bed item with ID 3130001 goes in slot 13, so the room has a bed to place again on
		// return.
		string bed = Game.NewPlayer.Replace("byEquipPetSlot=100", "byEquipPetSlot=100 EquipList[0].sSlot=13 EquipList[0].dwItemID=3130001 EquipList[0].sItemCount=1");
		using (var game = new Game(bed + WithAbilities() + changeFace, true, false))
		{
			// left by Back: the room comes back with its scene and the bed placed in it, nothing asked, nothing paid
			game.Do("click Center", "click goCustomizing");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("NGCharCustom")));
			game.Do("click button[8]", "click listenerOK");
			// The bed slot of EquipHouseItems is filled again, which shows the room's furniture is
			// rebuilt after customizing.
			Assert.True(Game.RunUntil(() => game.Screen.Contains("RoomMenu") && EnvHouseCommon.EquipHouseItems[(int)EnvHouseCommon.HouseSlot.BedSlot] != null));
			Assert.Equal("MyRoom", AssetBundleManager.Instance.curScene);
			Assert.NotNull(Camera.main);
			// Leaving by Back must not send the pair 89, 7 that a paid change sends.
			Assert.DoesNotContain("<- 89 7 ", game.Log.ToString());

			game.Do("click Center", "click goCustomizing");
			// The state type and the screen are both awaited, because the second entry must reach
			// the CharacterCustomizing state too.
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(CharacterCustomizing) && game.Screen.Contains("NGCharCustom")));
			Assert.Contains("ruby: label \"x10\"", game.Screen);
			// Grid[0]/2 picks the hair whose name text[1] then shows.
			game.Do("click button[0]", "click Grid[0]/2");
			Assert.Contains("text[1]: label \"포니테일\"", game.Screen);
			game.Do("click button[10]");
			Assert.Contains("commentR: label \"눌러서 고르면 미리 볼 수 있어요.\"", game.Screen);
			game.Do("click button[11]");
			Assert.Contains("commentL: label \"얼굴형을 누르면 미리 볼 수 있어요.\"", game.Screen);
			game.Do("click Grid[9]/1");
			// Face 1 is previewed when an Animation component has the clip Gact_Basic_Face001.
			Assert.True(Game.RunUntil(() => Object.FindObjectsOfType<Animation>().Any(a => a.GetClip("Gact_Basic_Face001") != null)), "the round face shows");
			game.Do("click button[9]");
			Assert.Contains("이 모습으로 꾸미시겠습니까?", game.Screen);
			game.Do("click listenerOK");
			// Confirming sends the pair 89, 7. The changeFace reply is what sets the new look.
			Assert.True(game.Sent(89, 7));
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && game.Screen.Contains("RoomMenu")));
			// hairType 2 and nCustomFace 1 are the reply's byHairType and nFaceType, not the hair
			// clicked in the preview.
			Assert.Equal((2, 1), ((int)Managers.FamilyData.child.hairType, Managers.FamilyData.child.nCustomFace));
			// The daughter's entity and its object must exist again in the room after the state
			// change.
			Assert.True(Game.RunUntil(() => EntityMgr.Instance.GetEntityMySelf() != null && EntityMgr.Instance.GetEntityMySelf().entityGO != null));
			Assert.DoesNotContain("NGCharCustom", game.Screen);
		}
	}

	[Fact]
	public void CustomizingWithoutEnoughRubyOffersTheShopInstead()
	{
		// Ruby is cut from 50 to 5, too little to confirm a change.
		using (var game = new Game(Game.NewPlayer.Replace("dwRuby=50", "dwRuby=5"), true, false))
		{
			game.Do("click Center", "click goCustomizing");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("NGCharCustom")));
			game.Do("click button[9]");
			Assert.Contains("루비가 부족합니다. 루비를 구입하시겠습니까?", game.Screen);
			game.Do("click listenerOK");
			// OK on the ruby shortage opens the shop on its ruby tab.
			Assert.Contains("tabRuby: sprite, toggle on", game.Screen);
			Assert.True(Game.RunUntil(() => game.Screen.Contains("labelItemName: label \"루비 10개\""), 5), game.Screen);
			// the second time, the shop opens on the ruby list again
			game.Do("click Shop(Clone)/panelShop/listenerClose", "click button[9]", "click listenerOK");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("labelItemName: label \"루비 10개\""), 5), game.Screen);
			// No change is requested while ruby is short.
			Assert.DoesNotContain("<- 89 7 ", game.Log.ToString());
		}
	}

	// A family change ticket in the bag; the server answers the change with a result (1 done, 2 name taken).
	const string Ticket = @"on Character Select
reply Item Inventory revPck_Inventory dwGold=1500 EquipList[0].sSlot=0 EquipList[0].dwItemID=3010001 EquipList[0].sItemCount=1
on Item FamilyChange
reply Item FamilyChange revPck_FamilyChange byResult={0} szName=Maple byMonth=2 byDay=2 byEmblem=2 bySlot=0 dwItemID=3010001
";

	/// <summary>
	/// The ticket sits in inventory slot 0, so Slot_000 selects it. Each caller supplies a Ticket
	/// whose reply gives byResult 1 or 2.
	/// </summary>
	static void ChangeTheFamily(Game game)
	{
		game.Do("click menuStorage/go", "click panelInven/grid/Slot_000", "click btnEquip");
		Assert.Contains("가문 변경권을 쓰면", game.Screen);
		// The clicks go through the creation screens again with Maple as the name. MonthDown and
		// DayDown set the birthday that the label then shows.
		game.Do("click listenerOK", "click Texture1", "click button[4]", "click listenerOK", "type inputFamilyName Maple",
			"click Createpanel[0]/button[0]", "click MonthDown", "click DayDown", "click Createpanel[1]/button[2]");
		Assert.Contains("label[1]: label \"2월 2일\"", game.Screen);
		game.Do("click button[6]");
		// button[6] sends the change as the pair 89, 93. Each caller then waits for the reply's
		// message.
		Assert.True(game.Sent(89, 93));
	}

	[Fact]
	public void AFamilyChangeTicketRenamesTheFamily()
	{
		// she wears glasses, which the storage's preview of her puts on too
		using (var game = new Game(Game.NewPlayer.Replace("byEquipPetSlot=100", "byEquipPetSlot=100 EquipList[0].sSlot=4 EquipList[0].dwItemID=1040001") + string.Format(Ticket.Replace("\r", ""), 1), true, false))
		{
			ChangeTheFamily(game);
			Assert.True(Game.RunUntil(() => game.Screen.Contains("가문 정보를 변경하였습니다.")));
			// The name and the birthday's month and day match the reply's szName, byMonth and
			// byDay.
			Assert.Equal(("Maple", (byte)2, 2, 2), (Managers.FamilyData.FamilyName, Managers.FamilyData.Prefer, Managers.FamilyData.parent.birthday.Month, Managers.FamilyData.parent.birthday.Day));
			// The pair 89, 4 is sent only after a successful change; the taken name case checks it
			// is absent.
			Assert.True(game.Sent(89, 4));
			Assert.DoesNotContain("NGFamilyChange", game.Screen);
		}
	}

	[Fact]
	public void AFamilyChangeToATakenNameChangesNothing()
	{
		// With result 2, the family keeps the name Rosewood from Game.NewPlayer.
		using (var game = new Game(string.Format(Ticket.Replace("\r", ""), 2)))
		{
			ChangeTheFamily(game);
			Assert.True(Game.RunUntil(() => game.Screen.Contains("이미 사용 중인 이름입니다.")));
			Assert.Equal("Rosewood", Managers.FamilyData.FamilyName);
			// A refused change sends no follow-up with the pair 89, 4.
			Assert.DoesNotContain("<- 89 4 ", game.Log.ToString());
		}
	}

	[Fact]
	public void EachClothesButtonChangesThatPartsDesignForRuby()
	{
		// Four worn items go in slots 8, 3, 7 and 4, and the server accepts every appearance
		// change with byResult=1.
		string clothes = Game.NewPlayer.Replace("byEquipPetSlot=100", "byEquipPetSlot=100 EquipList[0].sSlot=8 EquipList[0].dwItemID=1080101 EquipList[1].sSlot=3 EquipList[1].dwItemID=1030001"
			+ " EquipList[2].sSlot=7 EquipList[2].dwItemID=1070001 EquipList[3].sSlot=4 EquipList[3].dwItemID=1040001")
			+ "on Item ChangeAppearance\nreply Item ChangeAppearance revPck_ChangeAppearance byResult=1\n";
		using (var game = new Game(clothes, true, false))
		{
			GameObject daughter = EntityMgr.Instance.GetEntityMySelf().entityGO;
			// Exactly two transforms named Equip_3 or Equip_4 must exist, one for the hat in slot
			// 3 and one for the glasses in slot 4.
			Assert.True(Game.RunUntil(() => daughter.GetComponentsInChildren<Transform>().Count(t => t.name == "Equip_3" || t.name == "Equip_4") == 2), "she wears her hat and glasses");
			int changes = 0;
			// Each tuple holds a button, the design clicked, and the part name that the
			// confirmation's title and text must show.
			foreach (var (button, design, part) in new[] { ("ChangeCloth01", "장미 드레스", "드레스"), ("ChangeCloth02", "리본 모자", "모자"), ("ChangeCloth03", "레이스 캐미솔", "속옷"), ("ChangeCloth04", "별 안경", "안경") })
			{
				game.Do("click Center", "click " + button, "click " + design, "click ChangeWnd/listenerOK", "run 5");
				Assert.True(game.Screen.Contains("labelTitle: label \"" + part + "\"") && game.Screen.Contains("labelText: label \"" + part + "의 모양을 루비"), game.Screen);
				game.Do("click MessageBox(Clone)/listenerOK");
				changes++;
				// Splitting on the marker gives one more piece than it has occurrences. After the
				// second change, for example, there are 3 pieces. So each pass must add exactly
				// one 89, 72 request.
				Assert.True(Game.RunUntil(() => game.Log.ToString().Split("<- 89 72 ").Length == changes + 1, 5), game.Screen);
				Assert.True(Game.RunUntil(() => game.Screen.Contains("labelText: label \"" + StringDefine.Get(1077) + "\"")), game.Screen);
				// Closing the message and clicking Center returns the menu to the state in which
				// the next pass starts.
				game.Do("click MessageBox(Clone)/listenerOK", "click Center");
			}
		}
	}

	[Fact]
	public void TheBedsDesignAndTheWallsColourAreChangedForRubyFromTheFurnitureLabels()
	{
		// The bed (item 3130002) goes in slot 13, and slot 11 holds item 3110001. The furniture
		// labels show the canopy bed and a fireplace still to buy.
		string bed = Game.NewPlayer.Replace("byEquipPetSlot=100", "byEquipPetSlot=100 EquipList[0].sSlot=13 EquipList[0].dwItemID=3130002 EquipList[0].sItemCount=1"
			+ " EquipList[1].sSlot=11 EquipList[1].dwItemID=3110001 EquipList[1].sItemCount=1")
			+ "on Item ChangeAppearance\nreply Item ChangeAppearance revPck_ChangeAppearance byResult=1\n";
		using (var game = new Game(bed, true, false))
		{
			game.Do("click Center", "click goFurniture");
			Assert.Contains("labelItemName: label \"캐노피 침대\"", game.Screen);
			Assert.Contains("labelBuy: label \"벽난로\\n(구입하기)\"", game.Screen);
			game.Do("click 침대");
			Assert.Contains("공주님 침대", game.Screen);
			game.Do("click 통나무 침대", "click ChangeWnd/listenerOK", "run 5");
			Assert.Contains("침대의 모양을 루비 5개로 바꾸시겠습니까?", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			// A bed change sends the pair 89, 72, like the clothes changes.
			Assert.True(game.Sent(89, 72));
			Assert.True(Game.RunUntil(() => game.Screen.Contains("labelText: label \"" + StringDefine.Get(1077) + "\"")));
			Assert.DoesNotContain("ChangeWnd", game.Screen);

			game.Do("click MessageBox(Clone)/listenerOK", "click 벽난로");
			Assert.Contains("벽돌 벽난로: button", game.Screen);
			game.Do("click ChangeWnd/listenerClose", "click 벽지");
			Assert.Contains("labelTitle: label \"벽지\"", game.Screen);
			Assert.Contains("MyRoom_Wall_02: button", game.Screen);
			Assert.Contains("MyRoom_Patt_19: button", game.Screen);
			Color wall = EnvHouseCommon.cColorWall;
			// Opening the colour picker changes cColorWall at once, so the value kept before it
			// must differ afterwards.
			game.Do("click toggle[0]", "click selColor");
			Assert.Contains("objColorWheel", game.Screen);
			Assert.DoesNotContain("MyRoom_Patt_19", game.Screen);
			Assert.NotEqual(wall, EnvHouseCommon.cColorWall);
			// a finger on the hue ring's thumb takes it round to the ring's top (the hue there), then one on the colour square to its lower right
			// corner picks that hue itself; a tap on the square's middle, halfway to grey
			Vector3 thumb = Player.Find("detailColor/goThumb", null).transform.localPosition;
			// Dragging by (-x, 135 - y) moves the thumb from its current position to (0, 135). The
			// colour square drag then goes 60 right and 60 down. Invariant formatting keeps '.' as
			// the decimal separator in any culture.
			game.Do(System.FormattableString.Invariant($"drag detailColor/goThumb {-thumb.x} {135 - thumb.y}"), "drag selColor 60 -60");
			// After both drags the wall is (0.429, 1, 0), compared through Rgb's rounding to three
			// places.
			Assert.Equal((0.429f, 1f, 0f), Rgb(EnvHouseCommon.cColorWall));
			game.Do("tap selColor");
			// A tap on the square's middle gives (0.572, 1, 0.25).
			Assert.Equal((0.572f, 1f, 0.25f), Rgb(EnvHouseCommon.cColorWall));
			wall = EnvHouseCommon.cColorWall;
			game.Do("drag ColorSlider -30 0");
			// Dragging the slider 30 to the left changes the colour again.
			Assert.NotEqual(wall, EnvHouseCommon.cColorWall);
			game.Do("click ChangeWnd/listenerOK", "run 5");
			Assert.Contains("벽지의 모양을 루비 5개로 바꾸시겠습니까?", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			// The wallpaper change is sent as the pair 89, 76, not the 89, 72 used for the bed.
			Assert.True(game.Sent(89, 76));
		}
	}
}
