using UnityEngine;
using Xunit;

// The adventure field (job 38), its turn battle (job 39) and the fighters' effect scripts (job 40), from the room:
// a planned adventure starts on the calendar tap, the minimap walks the daughter, a slime meets her and they fight.
public class FieldTests
{
	// A daughter with the adventure "east forest" planned: the calendar goes on with it, the server readies it and starts it in zone 10001.
	static string ToField(int days) => @"
on Character Select
reply Schedule MonthlyScheduleInfo revPck_MonthlySchedule dwSchedule1=50001
on Schedule DoNextSchedule
reply Schedule DoNextSchedule revPck_DoNextSchedule byIndex=1 dwScheduleBefore=50001 dwScheduleAfter=50001
reply Schedule BattleTrainingReady revPck_BattleTrainingReady
on Schedule BattleTrainingStart
reply Schedule BattleTrainingStart revPck_BattleTrainingStart dwZoneID=10001 fX=10 fZ=12 byRemainDate=" + days + "\n";

	// The slime the daughter meets agrees (one byte, its level; the parser reads it raw) and the battle starts.
	const string Meet = @"
on Schedule MeetMonster
reply Schedule MeetMonster revPck_BattleEnd byResult=1
";
	const string Battle = Meet + @"
reply Battle NewState revPck_BattleNewState byBattleType=1 byBattleState=1 battleArr[0].dwCurHP=80 battleArr[0].dwCurMP=30 battleArr[1].dwCurHP=50 battleArr[1].dwCurMP=10
";

	// Her attack answered by the slime's blow that fells her: the battle is lost.
	const string Lost = @"
on Battle UserAttack
reply Battle NpcAttack revPck_BattleAction byHit=1 nDamage=80 battleArr[0].dwCurHP=0 battleArr[0].dwCurMP=14 battleArr[1].dwCurHP=50
reply Battle End revPck_BattleEnd byResult=0
";

	static Game InField(string rules, int days = 5)
	{
		var game = new Game(ToField(days) + rules);
		game.Do("click CalendarObj");
		Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameField) && EntityMgr.Instance.ObjectMgr.Count == 2), game.Log.ToString());
		game.Do("wait 0.5");
		return game;
	}

	static EntityFSM Fighter(int index) => index == 0 ? EntityMgr.Instance.GetEntityMySelf().m_OwnerFSM : EntityMgr.Instance.TargetEntity.m_OwnerFSM;

	// Into the battle and one command sent: the battle panel open once both fighters stand ready.
	static Game InBattle(string rules, string command = "click btnAttack", int days = 5)
	{
		var game = InField(Battle + rules, days);
		game.Do("click goMenus[4]", "click Warp_19");
		Assert.True(Game.RunUntil(() => Player.Find("btnAttack", typeof(UIButton)) != null && Player.Find("btnAttack", null).GetComponent<UIButton>().isEnabled), game.Screen);
		game.Do(command);
		return game;
	}

	[Fact]
	public void TheMinimapWalksTheDaughterIntoASlimeThatComesToFight()
	{
		using (var game = InField(Meet))
		{
			string screen = game.Screen;
			Assert.True(screen.Contains("FieldMenu") && screen.Contains("무사수행 남은 날짜 5일") && screen.Contains("uiLabel[14]: label \"동부 지방\""), screen);
			// she sets out with the HP and MP her stamina and strength give, before any battle
			Assert.Contains("label: label \"HP\"\n            value: label \"40\"\n            bar: slider 1", screen);
			Assert.Contains("label: label \"MP\"\n            value: label \"35\"\n            bar: slider 1", screen);
			Assert.Equal(new Vector3(10, 0, 12), EntityMgr.Instance.GetEntityMySelf().entityGO.transform.position);
			// the scene card that came before the adventure had its name and its two lines
			NGEventFade card = UIManager.Inst.ngEventFade;
			Assert.Equal(("무사수행 동쪽 숲", "생각했던 것보다 일이 힘들어요...", "몬스터를 물리치면 아이템을 얻을 수 있어요."), (card.labelTop.text, card.labelNotice[0].text, card.labelNotice[1].text));
			game.Do("click goMenus[6]");
			Assert.Contains("동쪽 숲: 미니맵에서 갈 곳을 고르면", game.Screen);
			game.Do("click NGHelper(Clone)/goClose");
			Assert.DoesNotContain("동쪽 숲: 미니맵에서", game.Screen);

			game.Do("click goMenus[4]", "click Warp_19");
			Assert.True(game.Sent(29, 61), game.Log.ToString());
			Entity slime = null;
			Assert.True(Game.RunUntil(() => (slime = EntityMgr.Instance.TargetEntity) != null && slime.m_OwnerFSM.IsState(MonsterBasic.Instance), 5));
			Vector3 daughter = EntityMgr.Instance.GetEntityMySelf().entityGO.transform.position;
			Assert.Equal("슬라임", slime.m_strName);
			Assert.True((slime.entityGO.transform.position - daughter - new Vector3(2.1f, 0, 0)).magnitude < 0.01f);
			Assert.Equal(EntityMyself.ControllerState.eventMode, EntityMgr.Instance.GetEntityMySelf().MySelfState);
		}
	}

	// The field's storage: the healing potion is drunk there, the bomb is kept for battle, the bed for home.
	[Fact]
	public void TheFieldsStorageUsesAPotionAndKeepsTheBombForBattleAndTheBedForHome()
	{
		using (var game = InField("reply Item Update revPck_ItemUpdate byType=0 sSlot=2 dwItemID=3130001 sItemCount=1\non Item Use\n"))
		{
			game.Do("click goMenus[2]", "click Slot_002");
			Assert.Contains("btnEquip: sprite, button off", game.Screen);
			game.Do("click Slot_000", "click btnEquip");
			Assert.True(game.Sent(89, 4));
			game.Do("click Slot_001", "click btnEquip");
			Assert.Contains("이곳에서는 사용할 수 없는 아이템입니다.", game.Screen);
			Game.RunUntil(() => false, 0.3);
			Assert.Equal(2, game.Log.ToString().Split("<- 89 4 ").Length);
		}
	}

	// A day's adventure planned from the field tab before two lessons: the days run out while the minimap's walk is on, and the
	// day-end's dialog ends the training (its scene command trainingend): she stops, the training's and the schedule's ends go
	// out and the next period, a lesson, is asked for and runs without a tap.
	[Fact]
	public void TheLastDayEndsTheTrainingStopsHerWalkAndRunsTheNextPeriod()
	{
		const string Month = @"
on Character Select
reply Schedule ActingPower revPck_ScheduleActPower wActingPower=5 wMaxActingPower=5
reply Schedule BattleTrainingFlag raw BYTE=1 BYTE=0 BYTE=0 BYTE=0 BYTE=0 BYTE=1
on Schedule MonthlySchedule
reply Schedule DoNextSchedule revPck_DoNextSchedule byIndex=1 dwScheduleBefore=50001 dwScheduleAfter=50001
reply Schedule BattleTrainingReady revPck_BattleTrainingReady
on Schedule BattleTrainingStart
reply Schedule BattleTrainingStart revPck_BattleTrainingStart dwZoneID=10001 fX=10 fZ=12 byRemainDate=1
on Schedule DoNextSchedule
reply Schedule DoNextSchedule revPck_DoNextSchedule byIndex=2 dwScheduleBefore=20141 dwScheduleAfter=20141
reply Schedule ProgressCheck revPck_ScheduleProgressCheck byResult=1 byType=2 byKind=1 byKind2=41
";
		using (var game = new Game(Month))
		{
			game.Do("click CalendarObj", "click btnField", "click Field1", "click uiBtnBack", "click btnEdu", "click Edu2", "click Edu2", "click uiBtnConfirm", "click uiBtnStart");
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameField) && EntityMgr.Instance.ObjectMgr.Count == 2), game.Log.ToString());
			game.Do("wait 0.5", "click goMenus[4]", "click Warp_19");
			Assert.True(EntityMyself.bAutoSchedule);
			Assert.True(Game.RunUntil(() => UIManager.Inst.ngDialog.labelTalk.text == "무사수행이 끝났습니다.", 60), game.Screen);
			Assert.True(game.Sent(29, 80) && game.Sent(29, 42), game.Log.ToString());
			Assert.False(EntityMyself.bAutoSchedule);
			Vector3 stood = EntityMgr.Instance.GetEntityMySelf().entityGO.transform.position;
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameSchedule)), game.Log.ToString());
			Assert.Equal(20141, Managers.FamilyData.dwCurSchedule);
			Assert.True(game.Sent(29, 24));
			Assert.Equal(stood, EntityMgr.Instance.GetEntityMySelf().entityGO.transform.position);
			Assert.DoesNotContain("<- 20 0 ", game.Log.ToString());
		}
	}

	// Two adventure periods in the east forest, the first lost to a slime met on the minimap's walk: the second enters the field
	// that is still up as the first did, with her at the start, the slimes standing and the full menu, so her walk meets one again.
	[Fact]
	public void TheNextPeriodInTheSameFieldStartsAsTheFirstAfterABattle()
	{
		using (var game = InBattle(Lost, days: 1))
		{
			Assert.True(Game.RunUntil(() => game.Log.ToString().Contains("<- 29 80 ") && Managers.evnMgr.RemainDate > 0 && ((GameField)Managers.Procedure.CurrentComponent).GetState() == GameField.State.None, 60), game.Log.ToString());
			Assert.Equal(new Vector3(10, 0, 12), EntityMgr.Instance.GetEntityMySelf().entityGO.transform.position);
			Assert.Equal(2, EntityMgr.Instance.ObjectMgr.Count);
			Assert.All(EntityMgr.Instance.ObjectMgr.Values, slime => Assert.True(slime.entityGO != null));
			Assert.True(Game.RunUntil(() => Player.Find("goMenus[4]", null) != null, 5), game.Screen);
			game.Do("click goMenus[4]", "click Warp_19");
			Assert.True(Game.RunUntil(() => game.Log.ToString().Split("<- 29 61 ").Length == 3, 10), game.Screen);
		}
	}

	[Fact]
	public void TheTentRestsTheDayOnlyWhileMoreThanADayRemains()
	{
		using (var game = InField("on Schedule Tent\nreply Schedule Tent revPck_Tent\n", 2))
		{
			game.Do("click goMenus[0]");
			Assert.Contains(StringDefine.Get(3002), game.Screen);
			game.Do("click listenerOK");
			Assert.True(game.Sent(29, 26));
			Assert.True(Game.RunUntil(() => GameField.IsTentActive && Player.Find("goMenus[1]", null) != null, 5));
			game.Do("wait 0.5");
			Assert.Contains("무사수행 남은 날짜 1일", game.Screen);
			Assert.Equal(16, Managers.FamilyData.child.curDate.Day);
			Assert.False(Player.Find("goMenus[1]", null).GetComponent<UIButton>().isEnabled);

			game.Do("click goMenus[3]", "click goMenus[0]");
			Assert.Contains(StringDefine.Get(3003), game.Screen);
			Game.RunUntil(() => false, 0.3);
			Assert.Single(game.Log.ToString().Split('\n'), l => l.Contains("<- 29 26 "));
		}
	}

	[Fact]
	public void AnAttackRunsTheDaughterAndTheSlimeAndTheHitsLandOnTheirHitEvents()
	{
		const string Exchange = @"
on Battle UserAttack
reply Battle UserAttack revPck_BattleAction byHit=1 byCritical=1 nDamage=20 battleArr[0].dwCurHP=80 battleArr[0].dwCurMP=30 battleArr[1].dwCurHP=30 battleArr[1].dwCurMP=10
reply Battle NpcAttack revPck_BattleAction byHit=1 nDamage=7 battleArr[0].dwCurHP=73 battleArr[0].dwCurMP=30 battleArr[1].dwCurHP=30 battleArr[1].dwCurMP=10
";
		using (var game = InBattle(Exchange))
		{
			Assert.True(game.Sent(168, 1));
			Assert.True(Game.RunUntil(() => Fighter(0).IsState(PlayerAttk1.Instance), 3));
			Assert.Equal(50, Fighter(1).HP);
			Assert.True(Game.RunUntil(() => Fighter(1).IsState(MonsterDamage.Instance), 2));
			Assert.Equal(30, Fighter(1).HP);
			Assert.NotNull(GameObject.Find("Damage_20"));
			Assert.Contains(string.Format(StringDefine.Get(11013), 20), game.Screen);
			Assert.True(Game.RunUntil(() => GameObject.Find("FX_Hit01(Clone)") != null, 1));
			Assert.True(Game.RunUntil(() => GameObject.Find("FX_Hit01(Clone)") == null, 1));

			Assert.True(Game.RunUntil(() => Fighter(0).IsState(PlayerDamage.Instance), 4));
			Assert.Equal(73, Fighter(0).HP);
			Assert.True(Game.RunUntil(() => Fighter(0).IsState(PlayerIdle.Instance) && Fighter(1).IsState(MonsterIdle.Instance), 3));
			game.Do("wait 1");
			string screen = game.Screen;
			Assert.True(screen.Contains("\"73\"") && screen.Contains("\"30\"") && screen.Contains(string.Format(StringDefine.Get(11018), "슬라임", 7)), screen);
			Assert.True(Player.Find("btnAttack", null).GetComponent<UIButton>().isEnabled);
		}
	}

	// The login's bag holds healing potions and bombs, chosen in the battle panel by their type: a potion heals her at once, a
	// thrown bomb hurts the slime as it lands, and the slime's turn follows each; with none in the bag there is nothing to use.
	[Fact]
	public void APotionHealsTheDaughterAndAThrownBombHurtsTheSlime()
	{
		const string Potion = @"
on Battle ItemUse
reply Battle ItemUse revPck_BattleItemUse battleArr[0].dwCurHP=95 battleArr[0].dwCurMP=30 battleArr[1].dwCurHP=50 battleArr[1].dwCurMP=10
reply Battle NpcAttack revPck_BattleAction byHit=1 nDamage=7 battleArr[0].dwCurHP=88 battleArr[0].dwCurMP=30 battleArr[1].dwCurHP=50 battleArr[1].dwCurMP=10
";
		using (var game = InBattle(Potion, "click btnPotion"))
		{
			Assert.True(game.Sent(168, 3));
			Assert.True(Game.RunUntil(() => Fighter(0).IsState(PlayerItem.Instance), 3));
			Assert.Equal(2033001, PlayerItem.Instance.dwItemId);
			Assert.Equal(95, Fighter(0).HP);
			Assert.True(Game.RunUntil(() => GameObject.Find("FX_Item_HP(Clone)") != null, 1));
			Assert.True(Game.RunUntil(() => Fighter(0).IsState(PlayerDamage.Instance), 5));
			Assert.Equal(88, Fighter(0).HP);
		}

		// A bag of one bomb, used up by the throw.
		const string Bomb = @"
on Character Select
reply Item Inventory revPck_Inventory dwGold=1500 EquipList[0].sSlot=4 EquipList[0].dwItemID=2034001 EquipList[0].sItemCount=1
on Battle ItemUse
reply Battle ItemUse revPck_BattleItemUse battleArr[0].dwCurHP=80 battleArr[0].dwCurMP=30 battleArr[1].dwCurHP=30 battleArr[1].dwCurMP=10
reply Item Update revPck_ItemUpdate byType=0 sSlot=4 dwItemID=0 sItemCount=0
reply Battle NpcAttack revPck_BattleAction byHit=1 nDamage=7 battleArr[0].dwCurHP=73 battleArr[0].dwCurMP=30 battleArr[1].dwCurHP=30 battleArr[1].dwCurMP=10
";
		using (var game = InBattle(Bomb, "click btnPotion"))
		{
			Game.RunUntil(() => false, 0.3);
			Assert.DoesNotContain("<- 168 3 ", game.Log.ToString());
			game.Do("click btnBomb");
			Assert.True(game.Sent(168, 3));
			Assert.True(Game.RunUntil(() => Fighter(0).IsState(PlayerUseBomb.Instance), 3));
			Assert.Equal(2034001, PlayerUseBomb.Instance.dwItemId);
			Assert.True(Game.RunUntil(() => GameObject.Find("FX_Item_ThrowBomb(Clone)") != null, 1));
			Assert.Equal(50, Fighter(1).HP);
			Assert.True(Game.RunUntil(() => Fighter(1).IsState(MonsterDamage.Instance), 3));
			Assert.Equal(30, Fighter(1).HP);
			Assert.True(Game.RunUntil(() => GameObject.Find("Damage_20") != null, 1));
			Assert.True(Game.RunUntil(() => Fighter(0).IsState(PlayerDamage.Instance), 5));
			Assert.True(Game.RunUntil(() => Player.Find("btnAttack", null).GetComponent<UIButton>().isEnabled, 5));
			Assert.False(Player.Find("btnBomb", null).GetComponent<UIButton>().isEnabled);
		}
	}

	// With a sword: the swing sounds and leaves the blade's trail; the fireball flies to the slime and its hit lands the damage.
	[Fact]
	public void TheSwingAndTheFireballPlayTheirSoundsTrailAndMissile()
	{
		const string Sword = @"
on Character Select
reply Item Update revPck_ItemUpdate byType=20 sSlot=1 dwItemID=1010501 sItemCount=1
on Battle UserAttack
reply Battle UserAttack revPck_BattleAction byHit=1 nDamage=20 battleArr[0].dwCurHP=80 battleArr[0].dwCurMP=30 battleArr[1].dwCurHP=30 battleArr[1].dwCurMP=10
on Battle UserMagicAttack
reply Battle UserMagicAttack revPck_BattleAction byHit=1 nDamage=15 battleArr[0].dwCurHP=80 battleArr[0].dwCurMP=20 battleArr[1].dwCurHP=15 battleArr[1].dwCurMP=10
";
		using (var game = InBattle(Sword))
		{
			WeaponTrail trail = null;
			Assert.True(Game.RunUntil(() => (trail = Object.FindObjectOfType<WeaponTrail>()) != null, 4), game.Screen);
			Assert.Equal("Equip_1", trail.transform.parent.name);
			Assert.Equal(0.85f, trail.height);
			Assert.True(Game.RunUntil(() => GameObject.Find("Audio: Swing_Sword")?.GetComponent<AudioSource>().isPlaying == true, 1));
			Assert.True(Game.RunUntil(() => Fighter(0).IsState(PlayerIdle.Instance) && Fighter(1).IsState(MonsterIdle.Instance), 4));
			Assert.Null(Object.FindObjectOfType<WeaponTrail>());

			game.Do("wait 0.5", "click btnMagic");
			Assert.True(Game.RunUntil(() => GameObject.Find("FX_Fireball(Clone)") != null, 3), game.Screen);
			Assert.True(Game.RunUntil(() => GameObject.Find("Audio: Skill_Fireball_Cast")?.GetComponent<AudioSource>().isPlaying == true, 1));
			Assert.Equal(30, Fighter(1).HP);
			Assert.True(Game.RunUntil(() => Fighter(1).IsState(MonsterDamage.Instance), 2));
			Assert.Equal(15, Fighter(1).HP);
			Assert.Null(GameObject.Find("FX_Fireball(Clone)"));
			Assert.True(Game.RunUntil(() => GameObject.Find("FX_Fireball_hit(Clone)") != null, 1));
		}
	}

	[Fact]
	public void BackInTheFieldTheBarsMeasureHPAndMPAgainstTheDaughtersStaminaAndStrength()
	{
		// The login's state: stamina 40 and strength 35, her most HP and MP.
		using (var game = InBattle(Lost))
		{
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameField), 8));
			game.Do("wait 2");
			Assert.Matches("\"HP\"\n.*\"0\"\n(.*delta.*\n)?.*bar: slider 0\n", game.Screen);
			Assert.Matches("\"MP\"\n.*\"14\"\n(.*delta.*\n)?.*bar: slider 0.4\n", game.Screen);
		}
	}

	[Fact]
	public void TheBattleEndsAfterTheFallWithTheRewardBoxOnAWinAndBackInTheFieldOnALoss()
	{
		const string Win = @"
on Battle AutoAct
reply Battle UserAttack revPck_BattleAction byHit=1 nDamage=50 battleArr[0].dwCurHP=80 battleArr[1].dwCurHP=0
reply Battle End revPck_BattleEnd byResult=1
";
		using (var game = InBattle(Win, "click btnAuto"))
		{
			Assert.True(Game.RunUntil(() => Fighter(1).IsState(MonsterDeath.Instance), 3));
			Assert.DoesNotContain("<- 89 53 ", game.Log.ToString());
			Assert.True(game.Sent(89, 53), game.Log.ToString());
			Assert.True(Fighter(0).IsState(PlayerWin.Instance));
			Assert.Single(EntityMgr.Instance.ObjectMgr);
			Assert.DoesNotContain("btnAttack", game.Screen);
		}

		const string Loss = @"
on Battle UserAttack
reply Battle UserAttack revPck_BattleAction byHit=0 battleArr[0].dwCurHP=80 battleArr[1].dwCurHP=50
reply Battle NpcAttack revPck_BattleAction byHit=1 nDamage=80 battleArr[0].dwCurHP=0 battleArr[1].dwCurHP=50
reply Battle End revPck_BattleEnd byResult=0
";
		using (var game = InBattle(Loss))
		{
			// no command until the slime's blow, queued behind her miss, has played
			Assert.True(Game.RunUntil(() => Fighter(0).IsState(PlayerLose.Instance) || Player.Find("btnAttack", null).GetComponent<UIButton>().isEnabled, 5));
			Assert.True(Fighter(0).IsState(PlayerLose.Instance), "a button is on inside the turn");
			Vector3 fallen = EntityMgr.Instance.GetEntityMySelf().entityGO.transform.position;
			Assert.Equal(typeof(GameFieldBattle), Managers.Procedure.CurrentStateType);
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameField), 3));
			game.Do("run 2");
			Assert.Single(EntityMgr.Instance.ObjectMgr);
			Assert.True((EntityMgr.Instance.GetEntityMySelf().entityGO.transform.position - fallen).magnitude < 1f);
			Assert.DoesNotContain("<- 89 53 ", game.Log.ToString());
			Assert.Contains("FieldMenu", game.Screen);
		}

		// The connection lost with the slime's meeting unanswered, or with her attack unanswered: no battle panel outlasts it, and
		// the next login's adventure is as new: she stands at the start, the tent answers, and the slime she walks to meets her.
		void NextLogin(Game game)
		{
			int port = game.Server.Port;
			game.Server.Stop();
			game.Do("wait 6", "click objBtnClick", "wait 5");
			Assert.DoesNotContain("Panel_Battle", game.Screen);
			game.Server.Start(Game.NewPlayer + ToField(5) + Battle.Replace("=80", "=40").Replace("=30", "=35").Replace("=50", "=45") + Win.Replace("AutoAct", "UserAttack"), port);
			game.Do("type id guest01", "click OK");
			Assert.True(Game.RunUntil(() => game.Screen.Contains("RoomMenu(Clone)")), game.Screen);
			game.Do("wait 1", "click CalendarObj");
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameField) && EntityMgr.Instance.ObjectMgr.Count == 2), game.Log.ToString());
			game.Do("wait 2");
			Assert.Equal(new Vector3(10, 0, 12), EntityMgr.Instance.GetEntityMySelf().entityGO.transform.position);
			game.Do("click goMenus[0]");
			Assert.Contains(StringDefine.Get(3002), game.Screen);
			game.Do("click listenerCancel");
			Assert.True(Game.RunUntil(() => Player.Find("goMenus[4]", null) != null, 5), game.Screen);
			game.Do("click goMenus[4]", "click Warp_19");
			Assert.True(Game.RunUntil(() => Player.Find("btnAttack", null)?.GetComponent<UIButton>().isEnabled == true && game.Screen.Contains("label: label \"HP\"\n            value: label \"45\""), 10), game.Log.ToString());
			game.Do("click btnAttack");
			Assert.True(Game.RunUntil(() => Fighter(0).IsState(PlayerWin.Instance), 5), game.Screen);
		}
		using (var game = InField(""))
		{
			game.Do("click goMenus[4]", "click Warp_19");
			Assert.True(game.Sent(29, 61));
			NextLogin(game);
		}
		using (var game = InBattle(""))
		{
			Assert.True(game.Sent(168, 1));
			NextLogin(game);
		}
	}
}
