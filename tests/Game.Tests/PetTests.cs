/*
 * Each test starts a Game with Pets plus its own rules. The login therefore gives the client egg
 * tonics and a pet stone in the bag, two pets and the egg, and the test then clicks through the
 * pet panel or the room. Requests the client sends are checked on the server log with Game.Sent
 * ("<- ID SubID"), and the server's replies with Answered ("-> ID SubID"). Replies are parsed on
 * the socket's thread, so the screen and the managers' data are polled with RunUntil or See
 * instead of being read once.
 */
using System;
using UnityEngine;
using Xunit;

// Pets (job 37) from the room: the pet panel, summoning, the egg's tonics, enchanting, merging, selling, the tooltip.
public class PetTests
{
	// At login: egg tonics and a pet stone in the bag, a white puppy (Lv.3 +1) and a bluebird, and the egg (Lv.1).
	const string Pets = @"
on Character Load
reply Item Inventory revPck_Inventory dwGold=1500
	EquipList[0].sSlot=0 EquipList[0].dwItemID=2005002 EquipList[0].sItemCount=3
	EquipList[1].sSlot=1 EquipList[1].dwItemID=2005003 EquipList[1].sItemCount=2
reply Item PetInventory revPck_PetInventory
	EquipList[0].sSlot=0 EquipList[0].dwItemID=50001 EquipList[0].sItemCount=1 EquipList[0].byLevel=3 EquipList[0].dwExp=300 EquipList[0].dwPosEnchant=1
	EquipList[1].sSlot=1 EquipList[1].dwItemID=50002 EquipList[1].sItemCount=1 EquipList[1].byLevel=1 EquipList[1].dwExp=40
reply Item Egg revPck_ItemEgg byLevel=1 dwExp=20
";

	/// <summary>
	/// The helper waits up to ten seconds for the reply line "-&gt; ID SubID" and fails with the
	/// log if it never comes. It then does "run 2" so the client has handled the reply before the
	/// test looks at the screen.
	/// </summary>
	static void Answered(Game game, int id, int subId)
	{
		Assert.True(Game.RunUntil(() => game.Log.ToString().Contains("-> " + id + " " + subId + " "), 10), game.Log.ToString());
		game.Do("run 2");
	}

	/// <summary>
	/// Returns the screen from the first occurrence of from onward, so a check applies to that node
	/// and what follows it. If from is absent, IndexOf gives -1 and Substring throws.
	/// </summary>
	static string Part(string screen, string from) => screen.Substring(screen.IndexOf(from));

	// The screen comes to show the text (replies are read on the socket's thread).
	static void See(Game game, string text) => Assert.True(Game.RunUntil(() => game.Screen.Contains(text), 5), game.Screen);

	// Opens the pet panel once the login's pets and egg are in.
	static void OpenPets(Game game)
	{
		// The panel holds three entries only once both pets and the egg (under
		// NGPetPanel.EGG_SLOT) have arrived. Clicking before then would show a partial list.
		Assert.True(Game.RunUntil(() => UIManager.Inst.ngPetPanel.dicPetData.Count == 3 && UIManager.Inst.ngPetPanel.dicPetData[NGPetPanel.EGG_SLOT] != null), game.Log.ToString());
		game.Do("click menuPet/go");
	}

	[Fact]
	public void ThePetPanelListsThePetsSummonsOneAndPlacesAnother()
	{
		using (var game = new Game(Pets + @"
on Item PetSummon
reply Item PetSummon revPck_ItemPetSummon dwItem=50001 bySlot=0 byResult=1
"))
		{
			OpenPets(game);
			string screen = game.Screen;
			// Two of the six places are counted although the panel holds three entries, so the egg
			// is not counted as a pet.
			Assert.Contains("uiLabelPetCount: label \"2/6\"", screen);
			Assert.Contains("Pet0: sprite Mui_rankarea02, button", screen);
			// The puppy's dwExp=300 at Lv.3 shows as 50/200, not as its total.
			Assert.Contains("uiLabelName: label \"하얀 강아지\"\n            uiLabelLevel: label \"Lv.3\"\n            uiLabelEnchant: label \"+1\"\n            uiLabelExp: label \"50/200\"", screen);
			Assert.Contains("uiLabelName: label \"파랑새\"", screen);
			// Pet9999 is the egg's entry; its dwExp=20 at Lv.1 shows as 20/50.
			Assert.Contains("uiLabelExp: label \"20/50\"", Part(screen, "Pet9999"));

			game.Do("click Pet0", "click btnTooltip");
			screen = game.Screen;
			Assert.Contains("uiLabelTop_1: label \"근력\"\n          uiLabelTop_1_value: label \"+3\"", screen);
			Assert.Contains("uiLabelMid: label \"집안일을 도와 스트레스를 줄여 준다.\"", screen);

			// Toggling the puppy sends 89 17 and 89 15. The summon reply for slot 0 changes its
			// state label and sets byEquipPetSlot to 0.
			game.Do("click btnReturn", "click Pet0/uiToggle");
			Assert.True(game.Sent(89, 17) && game.Sent(89, 15));
			See(game, "uiLabelState: label \"데리고 다니는 중\"");
			Assert.Equal(0, Managers.FamilyData.byEquipPetSlot);
			// With the puppy summoned, the sell button shows off.
			Assert.Contains("uiButtonSell: sprite, button off", game.Screen);
			game.Do("click btnPetCount");
			Assert.Contains("루비 5개로 펫 자리를 하나 늘리시겠습니까?", game.Screen);
			game.Do("click MessageBox(Clone)/listenerCancel");

			// the bluebird, not yet in the room, is fed there only; then it is dragged into the room: its place is sent and it stays there
			game.Do("click Pet1", "click uiButtonEat");
			Assert.Contains("labelText: label \"펫을 방에 배치해야 먹이를 줄 수 있습니다.\"", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK", "click uiButtonPosition", "drag positionItem 8 0");
			// Dragging positionItem to 8 0 sends 89 15. After a second the placement overlay is
			// gone and the bluebird's slot 1 is in the room's pet container.
			Assert.True(game.Sent(89, 15));
			game.Do("wait 1");
			Assert.DoesNotContain("Pet_Position(Clone)", game.Screen);
			Assert.True(EntityMgr.Instance.petContainer.Contains(1));
		}
	}

	[Fact]
	public void AnEggTonicRaisesTheEgg()
	{
		using (var game = new Game(Pets + @"
on Item Use
reply Item Egg revPck_ItemEgg byLevel=2 dwExp=60
reply Item Breaks revPck_ItemBreak sSlot=0 nItemID=2005002 sItemCount=2 byType=0
"))
		{
			OpenPets(game);
			// Clicking the egg opens the select panel with tonic buttons in place of food. The
			// first button shows the three tonics of item 2005002, and the second is off.
			game.Do("click Pet9999");
			string select = Part(game.Screen, "ngSelectPanel");
			Assert.Contains("uiLabelEggPotion_1: label \"알 영양제 3개\"", select);
			Assert.Contains("uiButtonPotion_2: sprite, button off", select);
			Assert.DoesNotContain("uiButtonEat", select);	// the egg takes tonics, not food

			game.Do("click uiButtonPotion_1");
			// The use reply sets the egg to Lv.2 with dwExp=60, and the break reply leaves two
			// tonics in bag slot 0. Both the bag and the labels must show this.
			Answered(game, 89, 3);
			See(game, "uiLabelEggPotion_1: label \"알 영양제 2개\"");
			Assert.Equal(2, EntityMgr.Instance.playerInventory.InvenList[0].sItemCount);
			string screen = game.Screen;
			// dwExp=60 at Lv.2 now shows as 10/70 on the egg's entry.
			Assert.Contains("uiLabelLevel: label \"Lv.2\"\n            uiLabelEnchant: label \"+0\"\n            uiLabelExp: label \"10/70\"", Part(screen, "Pet9999"));
			select = Part(screen, "ngSelectPanel");
			Assert.Contains("uiLabelName: label \"\"\n        uiLabelLevel: label \"Lv.2\"", select);
			Assert.Contains("uiLabelEggPotion_1: label \"알 영양제 2개\"", select);
		}
	}

	[Fact]
	public void EnchantingAPetShowsTheResult()
	{
		using (var game = new Game(Pets + @"
on Item PetUpgrade
reply Item PetUpgrade revPck_ItemPetUpgrade byResult=1 bySuccess=1
reply Item Update revPck_ItemUpdate byType=1 sSlot=0 dwItemID=50001 sItemCount=1 byLevel=3 dwExp=300 dwPosEnchant=2
reply Item Breaks revPck_ItemBreak sSlot=1 nItemID=2005003 sItemCount=1 byType=0
"))
		{
			OpenPets(game);
			// The second click on Pet0, after the tooltip is closed, opens the select panel whose
			// enchant button leads to the enchant panel.
			game.Do("click Pet0", "click btnTooltip", "click btnReturn", "click Pet0", "click PetSelectObj/uiButtonEnchant");
			// At +1 the puppy's success rate reads 75%.
			Assert.True(game.Screen.Contains("uiLabelSuccessRate: label \"성공 확률 75% (+0%)\""), game.Screen);
			game.Do("click ngEnchantPanel/uiButtonEnchant");
			Assert.True(game.Sent(89, 13));
			// After 89 13 the update reply raises the puppy's dwPosEnchant to 2, and the break
			// reply leaves one pet stone in slot 1.
			Answered(game, 89, 3);
			See(game, "uiLabelEnchant: label \"+2\"");
			string result = Part(game.Screen, "ngSelectPanel");
			Assert.Contains("successObj", result);
			Assert.Contains("uiLabelName: label \"하얀 강아지\"\n        uiLabelLevel: label \"Lv.3\"\n        uiLabelEnchant: label \"+2\"", result);

			game.Do("click successObj/btnConfirm");
			// Confirming the result brings back the enchant panel, now at +2, where the rate reads
			// 60%.
			Assert.Contains("uiLabelSuccessRate: label \"성공 확률 60% (+0%)\"", game.Screen);
		}
	}

	// The bluebird's first enchanting costs its own row's 400 gold (the white puppy's is 500).
	[Fact]
	public void TheBluebirdIsEnchantedForItsOwnPrice()
	{
		// 450 gold lies between the bluebird's 400 and the puppy's 500, so 89 13 being sent shows
		// the bluebird's own price was checked.
		using (var game = new Game(Pets + "on Character Select\nreply Item OwnedMoney revPck_ItemMoney nMoney=450\n"))
		{
			OpenPets(game);
			game.Do("click Pet1", "click PetSelectObj/uiButtonEnchant", "click ngEnchantPanel/uiButtonEnchant");
			Assert.True(game.Sent(89, 13), game.Screen);
		}
	}

	[Fact]
	public void TwoFullyRaisedBluebirdsAreMergedForGold()
	{
		// Both pets become bluebirds (50002) at Lv.20 and +5, and 6000 gold covers the 5,000 merge
		// cost. Slot 1 had no dwPosEnchant, so its enchant is added beside byLevel. The
		// EquipList[1] prefix and the trailing space leave the egg's byLevel=1 untouched.
		string birds = Pets.Replace("dwItemID=50001", "dwItemID=50002").Replace("byLevel=3", "byLevel=20").Replace("dwPosEnchant=1", "dwPosEnchant=5")
			.Replace("EquipList[1].byLevel=1 ", "EquipList[1].byLevel=20 EquipList[1].dwPosEnchant=5 ") + "on Character Select\nreply Item OwnedMoney revPck_ItemMoney nMoney=6000\n";
		using (var game = new Game(birds))
		{
			OpenPets(game);
			game.Do("click Pet0", "click btnTooltip");
			string screen = game.Screen;
			// The tooltip's top stat now differs from the puppy's, although the description below
			// stays the same.
			Assert.Contains("uiLabelTop_1: label \"지능\"\n          uiLabelTop_1_value: label \"+3\"", screen);
			Assert.Contains("uiLabelMid: label \"집안일을 도와 스트레스를 줄여 준다.\"", screen);
			// Merge takes the second bluebird as material, and the panel names it and shows the
			// cost before anything is sent.
			game.Do("click btnReturn", "click Pet0", "click uiButtonMerge", "click Pet1");
			Assert.True(game.Screen.Contains("uiLabelMatName: label \"파랑새\"") && game.Screen.Contains("uiLabelBottomInfo: label \"합성 비용 5,000골드\""), game.Screen);
			game.Do("click ngEnchantPanel/uiButtonEnchant", "wait 1.5");
			Assert.True(game.Sent(89, 14));
		}
	}

	[Fact]
	public void WithoutAPetStoneThereIsNoEnchanting()
	{
		// Slot 1's pet stone is swapped for item 1080101, so the bag holds no stone. The bluebird
		// at +0 reads 90%.
		using (var game = new Game(Pets.Replace("EquipList[1].dwItemID=2005003", "EquipList[1].dwItemID=1080101") + @"
on StoreTran Buy
reply Item OwnedMoney revPck_ItemMoney nMoney=1000
reply Item Update revPck_ItemUpdate byType=0 sSlot=2 dwItemID=2005003 sItemCount=1
reply StoreTran Buy revdPck_StoreBuyResult byResult=1
"))
		{
			OpenPets(game);
			game.Do("click Pet1", "click PetSelectObj/uiButtonEnchant");
			Assert.Contains("uiLabelSuccessRate: label \"성공 확률 90% (+0%)\"", game.Screen);
			game.Do("click ngEnchantPanel/uiButtonEnchant");
			Assert.Contains("신석이 없습니다. 상점으로 가시겠습니까?", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK", "wait 1.5");
			// No 89 13 reaches the server: OK on the missing-stone box leads to the shop instead
			// of enchanting.
			Assert.DoesNotContain("<- 89 13 ", game.Log.ToString());

			// the shop opens on its consumables, where the stone is sold
			Assert.Contains("tabConsumption: sprite, toggle on", game.Screen);
			game.Do("click 01 2005003");
			Assert.Contains("labelPrice: label \"가격: 500골드\"", game.Screen);
			Assert.Contains("labelInfo: label \"[FFFFFF]펫을 강화할 때 쓰는 신비한 돌.\"", game.Screen);
			// Buying through the number box sends 99 2. The rules then set gold to 1000 and put
			// item 2005003 into bag slot 2, and only after that does the success text appear.
			game.Do("click listenerBuy", "click numberBox/listenerOK");
			Assert.True(game.Sent(99, 2));
			See(game, "구입했습니다.");
			Assert.Equal(2005003, EntityMgr.Instance.playerInventory.InvenList[2].dwItemID);
		}
	}

	[Fact]
	public void SellingAPetAsksFirstAndTakesItOff()
	{
		using (var game = new Game(Pets + @"
on StoreTran Sell
reply Item Update revPck_ItemUpdate byType=1 sSlot=1 dwItemID=0 sItemCount=0
reply Item OwnedMoney revPck_ItemMoney nMoney=1700
"))
		{
			OpenPets(game);
			game.Do("click Pet9999");
			// On the egg the sell button is off.
			Assert.Contains("uiButtonSell: sprite, button off", game.Screen);
			game.Do("click Pet1", "click uiButtonSell");
			Assert.Contains("파랑새을(를) 200골드에 파시겠습니까?", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			// The rules answer the sale by emptying pet slot 1 and setting gold to 1700. Pet1 then
			// leaves the list and the count drops from 2/6 to 1/6.
			Answered(game, 89, 1);
			Assert.True(Game.RunUntil(() => !EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(1), 5));
			Assert.DoesNotContain("Pet1:", game.Screen);
			Assert.True(Game.RunUntil(() => game.Screen.Contains("uiLabelPetCount: label \"1/6\"") && game.Screen.Contains("uiLabelGold: label \"1,700\""), 2), game.Screen);
		}
	}
	[Fact]
	public void APetPlacedInTheRoomEatsItsFood()
	{
		// The puppy gets dwPosEnchant=3200001, and slot 1 now holds two of item 2005004, which the
		// food menu lists.
		using (var game = new Game(Pets.Replace("dwPosEnchant=1", "dwPosEnchant=3200001").Replace("EquipList[1].dwItemID=2005003", "EquipList[1].dwItemID=2005004") + @"
on Friend2 6
reply Friend2 6 revPck_PetAddPetFood byResult=1 byPetSlot=0 dwItemID=2005004
reply Item Breaks revPck_ItemBreak sSlot=1 nItemID=2005004 sItemCount=1 byType=0
"))
		{
			// The pet panel is not opened here. Clicking the puppy in the room opens its menu,
			// where Lv.3 with 50 of 200 exp shows as (25%).
			game.Do("click Pet_SNG(Clone)(Clone)/uiSpriteBack");
			string screen = game.Screen;
			Assert.Contains("uiLabelLevel: label \"Lv.3\"\n      uiLabelExp: label \"(25%)\"", screen);
			Assert.Contains("listEventListener[0]: sprite, button\n        label: label \"일반 먹이 (2개)\"", screen);
			// Only the first food entry is usable; the second is off.
			Assert.Contains("listEventListener[1]: sprite, button off", screen);
			Assert.Contains("listEventListener[3]: sprite, button\n        label: label \"닫기\"", screen);

			game.Do("click listEventListener[0]");
			Assert.True(game.Sent(75, 6));
			// Feeding sends 75 6, and the reply for pet slot 0 starts a timer showing 00:59. The
			// menu closes and the pet's state becomes ePetState.Ing.
			See(game, "uiLabelRemain: label \"00:59\"");
			Assert.DoesNotContain("Pet_SNGMenu(Clone)", game.Screen);
			Assert.Equal(ePetState.Ing, EntityMgr.Instance.petContainer.GetPetSNG(0).GetState());
		}
	}
}
