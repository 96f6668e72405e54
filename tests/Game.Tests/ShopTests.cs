/*
 * Drives the game client through scripted server conversations to check storage, the shop,
 * real-money purchases, the roulette, gacha boxes and mail. Each Game takes a script in which the
 * "reply" lines under an "on" line are sent back when that request arrives. The Bag text supplies
 * the login replies that most tests build on. Tests click UI objects by name with game.Do and
 * assert on the text dump in game.Screen. They wait with Until or Shows, count outgoing requests
 * with Asked, and read the live inventory through Inventory to check client state as well as the
 * screen.
 */
using System;
using UnityEngine;
using Xunit;

// Items and money (jobs 25-29) from the room: storage, shop, real-money purchase and VIP, roulette, mail.
public class ShopTests
{
	// What the server sends at login (a test's own "reply" lines right after it add to it): the daughter's abilities
	// (the shop's discount reads them) and the bag, a dress (slot 0) and three strength tonics (slot 1).
	const string Bag = @"
on Item FirstPayIndex
on Character Select
reply MyInfo State revPck_MyInfoState arState[1]=30
reply Item Inventory revPck_Inventory dwGold=1500
	EquipList[0].sSlot=0 EquipList[0].dwItemID=1080101 EquipList[0].sItemCount=1
	EquipList[1].sSlot=1 EquipList[1].dwItemID=2035001 EquipList[1].sItemCount=3
";

	// Runs frames until the client has taken in the server's replies, and one more (a tap comes a frame later at the earliest).
	static void Until(Game game, Func<bool> done)
	{
		// On a timeout the assertion message is the screen dump plus the log, so a failure shows
		// where the client stopped.
		Assert.True(Game.RunUntil(done, 10), game.Screen + game.Log);
		game.Do("run 1");
	}

	static void Shows(Game game, string text)
	{
		// Waits until the screen dump contains the text, plus the extra frame that Until adds.
		Until(game, () => game.Screen.Contains(text));
	}

	// How often the client has sent the request "<- ID SubID".
	static int Asked(Game game, int id, int subId) => game.Log.ToString().Split("<- " + id + " " + subId + " ").Length - 1;

	/// <summary>
	/// Reads the singleton each time, so it reflects every reply the client has processed up to
	/// that moment.
	/// </summary>
	static PlayerItemContainer Inventory => EntityMgr.Instance.playerInventory;

	[Fact]
	public void StorageEquipsSellsAndUsesTheBagsItems()
	{
		// The script adds a straw hat in slot 2 at login. Equipping moves the dress from bag slot
		// 0 to type 20 slot 8. A sale brings gold to 1550 and breaks slot 1 down to 1 tonic.
		// Sorting returns the bag with the tonic in slot 0, and using it breaks slot 0 to a count
		// of 0.
		using (var game = new Game(Bag + @"
reply Item Update revPck_ItemUpdate byType=0 sSlot=2 dwItemID=1030001 sItemCount=1
on Item Move
reply Item Move revPck_ItemMove fromType=0 fromSlot=0 fromItemID=1080101 toType=20 toSlot=8
on StoreTran Sell
reply StoreTran Sell revdPck_StoreBuyResult byResult=1
reply Item OwnedMoney revPck_ItemMoney nMoney=1550
reply Item Breaks revPck_ItemBreak sSlot=1 nItemID=2035001 sItemCount=1 byType=0
on Item InvenSort
reply Item Inventory revPck_Inventory dwGold=1550 EquipList[0].sSlot=0 EquipList[0].dwItemID=2035001 EquipList[0].sItemCount=1
on Item Use
reply Item Breaks revPck_ItemBreak sSlot=0 nItemID=2035001 sItemCount=0 byType=0
"))
		{
			game.Do("click menuStorage/go");
			// Opening storage starts the "Gact_Basic" animation on the customizing model, and the
			// equip button stays off until a slot is picked.
			Assert.True(UnityEngine.Object.FindObjectOfType<CharacterCustomizingEx>().GetComponentInChildren<Animation>().IsPlaying("Gact_Basic"));
			Assert.Contains("labelPreviewArmorDress: label \"갑옷\"", game.Screen);
			Assert.Contains("labelSellCheck: label \"일괄 판매\"", game.Screen);
			Assert.Contains("btnEquip: sprite, button off\n        labelBtnEquip: label \"장착\"", game.Screen);
			game.Do("click Slot_000");
			Assert.Contains("봄꽃 드레스", game.Screen);
			game.Do("click btnEquip");
			// The Move reply is what fills equipment slot 8 and empties bag slot 0, so both checks
			// wait on the server's answer.
			Until(game, () => Inventory.EquipItemList.ContainsKey(8));
			Assert.Equal(1080101, Inventory.EquipItemList[8].dwItemID);
			Assert.False(Inventory.InvenList.ContainsKey(0));

			// The number box ends at a count of 2, and 2 tonics confirm at 50 gold. The Breaks
			// reply leaves 1 of the 3, and the gold goes from 1500 to 1550, as the OwnedMoney
			// reply says.
			game.Do("click Slot_001", "click btnSell", "click numberBox/listenerLeft");
			Assert.Contains("labelPriceTitle: label \"판매 가격\"", game.Screen);
			Assert.Contains("input \"2\"", game.Screen);
			game.Do("click numberBox/listenerOK");
			Assert.Contains("labelTitle: label \"알림\"\n      labelText: label \"아이템을 판매하시겠습니까?\\n판매 가격: 50골드", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			Shows(game, "labelGold: label \"1,550\"");
			Until(game, () => Inventory.InvenList[1].sItemCount == 1);

			// The hat's count is 1, so no number box opens and its 25-gold price shows in the item
			// info. After this second sale, the request counted as 99 3 has gone out twice, once
			// per sale.
			game.Do("click Slot_002", "click btnSell");
			Assert.Contains("labelInfoInven: label \"밀짚모자\\n[FFFFFF]판매 가격: 25골드\"", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			Until(game, () => Asked(game, 99, 3) == 2);

			// Sorting moves the last tonic to slot 0. Using it there empties the bag, which the
			// label and the empty InvenList both show.
			game.Do("click objAlignItem");
			Until(game, () => Inventory.InvenList.ContainsKey(0));
			game.Do("click Slot_000", "click btnEquip");
			Shows(game, "labelBag: label \"0/41\"");
			Assert.Empty(Inventory.InvenList);
		}
	}

	// A daughter in her spring dress with a bag of each kind: a healing potion, shoes, a bed, a wallpaper, a package, bread, a hat, a cake.
	[Fact]
	public void StoragePutsOnPlacesAndOpensEachKindForItsOwnSlotOrUse()
	{
		// Splices the dress into equipment slot 8 of the new player's login data, right after the
		// byEquipPetSlot field.
		string dressed = Game.NewPlayer.Replace("byEquipPetSlot=100", "byEquipPetSlot=100 EquipList[0].sSlot=8 EquipList[0].dwItemID=1080101 EquipList[0].sItemCount=1");
		using (var game = new Game(dressed + @"
on Character Select
reply Item Inventory revPck_Inventory dwGold=1500
	EquipList[0].sSlot=0 EquipList[0].dwItemID=2033001 EquipList[0].sItemCount=3 EquipList[1].sSlot=1 EquipList[1].dwItemID=1160001 EquipList[1].sItemCount=1
	EquipList[2].sSlot=2 EquipList[2].dwItemID=3130001 EquipList[2].sItemCount=1 EquipList[3].sSlot=3 EquipList[3].dwItemID=3110002 EquipList[3].sItemCount=1
	EquipList[4].sSlot=4 EquipList[4].dwItemID=2040001 EquipList[4].sItemCount=1 EquipList[5].sSlot=5 EquipList[5].dwItemID=2030001 EquipList[5].sItemCount=1
	EquipList[6].sSlot=6 EquipList[6].dwItemID=1030002 EquipList[6].sItemCount=1 EquipList[7].sSlot=7 EquipList[7].dwItemID=2400002 EquipList[7].sItemCount=1
on Item Move
reply Item Move revPck_ItemMove fromType=0 fromSlot=2 fromItemID=3130001 toType=20 toSlot=13
on Item Use
reply Item Breaks revPck_ItemBreak sSlot=4 nItemID=2040001 sItemCount=0 byType=0
reply Item Update revPck_ItemUpdate byType=0 sSlot=4 dwItemID=2035001 sItemCount=3
", true, false))
		{
			// Only the healing potion in slot 0 leaves the equip button off. The loop checks that
			// each of slots 1 to 7 turns it on ("button" followed by a newline, with no "off").
			game.Do("click menuStorage/go", "click Slot_000");
			Assert.Contains("btnEquip: sprite, button off", game.Screen);
			for (int slot = 1; slot <= 7; slot++)
			{
				game.Do("click Slot_00" + slot);
				Assert.Contains("btnEquip: sprite, button\n", game.Screen);
			}
			// the shoes would take the dress's place
			game.Do("click Slot_001");
			Assert.Contains("labelInfoEquip: label \"봄꽃 드레스", game.Screen);
			// a bed after the dress: its own line, the family it needs
			game.Do("click Slot_002");
			Assert.Contains("labelInfoInvenAge: label \"[FFFFFF](평민 패밀리 필요)[-]\"", game.Screen);

			// The Move reply sends the bed to type 20 slot 13, and the house then holds a bed
			// prefab in its bed slot while bag slot 2 is emptied.
			game.Do("click Slot_002", "click btnEquip");
			Assert.True(Game.RunUntil(() => EnvHouseCommon.EquipHouseItems[(int)EnvHouseCommon.HouseSlot.BedSlot] != null), game.Screen);
			Assert.StartsWith("Prefab_Bed_3130_00", EnvHouseCommon.EquipHouseItems[(int)EnvHouseCommon.HouseSlot.BedSlot].name);
			Assert.False(Inventory.InvenList.ContainsKey(2));

			// Opening the package breaks it out of slot 4, and the Update reply fills slot 4 with
			// the 3 tonics that came out.
			game.Do("click Slot_004", "click btnEquip");
			Until(game, () => Inventory.InvenList.TryGetValue(4, out EquipItem tonic) && tonic.dwItemID == 2035001);
			// After the package and the bread, the request counted as 89 4 has gone out twice,
			// while the one counted as 89 2 went out once, for the bed.
			game.Do("click Slot_005", "click btnEquip");
			Until(game, () => Asked(game, 89, 4) == 2);
			Assert.Equal(1, Asked(game, 89, 2));
			// the strawberry cake lowers stress, which a new daughter has none of
			game.Do("click Slot_007", "click btnEquip");
			Assert.Contains("스트레스 수치가 이미 0이라 사용할 수 없습니다.", game.Screen);
			// The cake is refused before anything is sent, so the count stays at 2.
			Assert.Equal(2, Asked(game, 89, 4));
		}
	}

	[Fact]
	public void TheBagGrowsForRubyAndNotWithoutIt()
	{
		using (var game = new Game(Bag + @"
on Item BuyAddMaxInvenSlot
reply Item Ruby revPck_ItemRuby nRubyCount=3
reply Item MaxInven revPck_ItemMaxInven nMaxInvenCount=43
reply Item BuyAddMaxInvenSlot revPck_ItemAddMaxInvenSlot byResult=1
"))
		{
			// The bag-growth dialog shows its "x5" price before anything is paid.
			game.Do("click menuStorage/go", "click listenerBag");
			Assert.Contains("x5", game.Screen);
			game.Do("click btnOK");
			Shows(game, "구입했습니다.");
			Assert.Contains("labelBag: label \"2/44\"", game.Screen);

			// With 3 rubies left, the second attempt is refused and offers the ruby shop. The 0.3
			// wait leaves time for any stray request, and the request counted as 89 11 still
			// stands at 1.
			game.Do("click MessageBox(Clone)/listenerOK", "click listenerBag", "click btnOK");
			Assert.Contains("루비가 부족합니다. 루비를 구입하시겠습니까?", game.Screen);
			Game.RunUntil(() => false, 0.3);
			Assert.Equal(1, Asked(game, 89, 11));
		}
	}

	// A bag at its largest (180 slots) says so on OK, and OK closes the notice with nothing asked.
	[Fact]
	public void AFullBagSaysSo()
	{
		using (var game = new Game(Bag + "reply Item MaxInven revPck_ItemMaxInven nMaxInvenCount=179\n"))
		{
			game.Do("click menuStorage/go", "click listenerBag", "click btnOK");
			Assert.Contains("더 이상 늘릴 수 없습니다.", game.Screen);
			// A second OK closes the notice, and no request counted as 89 11 is ever sent.
			game.Do("click btnOK");
			Assert.DoesNotContain("더 이상 늘릴 수 없습니다.", game.Screen);
			Assert.Equal(0, Asked(game, 89, 11));
		}
	}

	// The server sells the item (the gold left, the bag's slot 2) and, on "equip now", moves it to the equipment slot given.
	static string SellsAndPutsOn(int item, int gold, int slot) => Bag + $@"
on StoreTran Buy
reply Item OwnedMoney revPck_ItemMoney nMoney={gold}
reply Item Update revPck_ItemUpdate byType=0 sSlot=2 dwItemID={item} sItemCount=1
reply StoreTran Buy revdPck_StoreBuyResult byResult=1
on Item Move
reply Item Move revPck_ItemMove fromType=0 fromSlot=2 fromItemID={item} toType=20 toSlot={slot}
";

	[Fact]
	public void TheShopSellsADressAndPutsItOn()
	{
		// The dress costs 1200 gold, so 1500 at login leaves the 300 that the reply sets. Slot 8
		// is the dress's equipment slot, the same one the storage test fills.
		using (var game = new Game(SellsAndPutsOn(1080101, 300, 8)))
		{
			game.Do("click menuShop/go", "click 01 1080101");
			Assert.Contains("가격: 1200골드", game.Screen);
			game.Do("click listenerBuy");
			Shows(game, "구입했습니다. 바로 장착하시겠습니까?");
			Assert.Contains("labelGold: label \"300\"", game.Screen);
			Assert.Equal(1080101, Inventory.InvenList[2].dwItemID);
			game.Do("click MessageBox(Clone)/listenerOK");
			Until(game, () => Inventory.EquipItemList.ContainsKey(8));
			Assert.False(Inventory.InvenList.ContainsKey(2));
		}
	}

	// A wallpaper bought from the room's empty wall slot and put up by "equip now" has the wall's default pattern, so the still
	// open window takes a change of its colour alone at once; the slot's list keeps the shop's family lock (a 평민 family).
	[Fact]
	public void AWallpaperBoughtFromTheEmptyWallSlotTakesAColourOnlyChangeAndTheLockHolds()
	{
		// Dropping the family ranking to 1 is what makes the princess bed refused further on,
		// while the white wallpaper can still be bought and lands in equipment slot 11.
		using (var game = new Game(Game.NewPlayer.Replace("byFamilyRanking=5", "byFamilyRanking=1") + SellsAndPutsOn(3110001, 500, 11), true, false))
		{
			// The bed is refused with a notice before any shop panel opens.
			game.Do("click Center", "click goFurniture", "click 침대", "click 공주님 침대", "click ChangeWnd/listenerOK");
			Assert.Contains("패밀리 등급이 낮아 아직 살 수 없습니다.", game.Screen);
			Assert.DoesNotContain("panelShop", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK", "click ChangeWnd/listenerClose", "click 벽지", "click 하얀 벽지", "click ChangeWnd/listenerOK", "click listenerBuy");
			Shows(game, "구입했습니다. 바로 장착하시겠습니까?");
			game.Do("click MessageBox(Clone)/listenerOK");
			Until(game, () => Inventory.EquipItemList.ContainsKey(11));
			// After the shop closes, the colour change is picked and confirmed, and "run 5" gives
			// the client frames to react. Only the one purchase request (99 2) has gone out, so
			// the colour step sends none by itself.
			game.Do("click panelShop/listenerClose", "click toggle[0]", "click selColor", "click ChangeWnd/listenerOK", "run 5");
			Assert.Contains("벽지의 모양을 루비 5개로 바꾸시겠습니까?", game.Screen);
			Assert.Equal(1, Asked(game, 99, 2));
		}
	}

	[Fact]
	public void TheFurnitureTabSellsAFloorForGold()
	{
		using (var game = new Game(Bag))
		{
			// a tonic's count is asked first, beside its price
			game.Do("click menuShop/go", "click tabConsumption", "click 00 2035001", "click listenerBuy");
			Assert.Contains("labelPriceTitle: label \"가격\"\n        labelPrice: label \"100\"", game.Screen);
			game.Do("click numberBox/listenerCancel", "click tabFurniture");
			game.Do("click 06 3120001");
			Assert.Contains("따뜻한 느낌의 나무 바닥.", game.Screen);
			Assert.Contains("labelAge: label \"[FFFFFF]패밀리: 평민 이상\"", game.Screen);
			game.Do("click listenerBuy");
			Until(game, () => Asked(game, 99, 2) == 1);
		}
	}

	[Fact]
	public void TheShopRefusesWhatTheMoneyTheBagOrTheEventLimitCannotCover()
	{
		// Each refusal comes from one reply. Gold is 100 against a 1200 dress. The bag allows 1
		// slot and already holds 2 items. Rubies are 2. The event item's private limit is 1 and 1
		// has been bought. ActingPower is 5 of 5, matching the maximum of 5 named in the tiara
		// refusal.
		using (var game = new Game(Bag + @"
reply Item OwnedMoney revPck_ItemMoney nMoney=100
reply Item Ruby revPck_ItemRuby nRubyCount=2
reply Item MaxInven revPck_ItemMaxInven nMaxInvenCount=1
reply Schedule ActingPower revPck_ScheduleActPower wActingPower=5 wMaxActingPower=5
on StoreTran Open
reply StoreTran PrivateLimitCount revdPck_StoreOpen byType=0 byCount=1  # limit index, bought
reply StoreTran Open revPck_StoreTranOpen
	eventItemList[0].dwItemID=2038001 eventItemList[0].bCostType=1 eventItemList[0].dwBuyPrice=80 eventItemList[0].sSeverLimitCount=50 eventItemList[0].sPrivateLimitMax=1
"))
		{
			game.Do("click menuShop/go", "click 01 1080101", "click listenerBuy");
			Assert.Contains("골드가 부족합니다. 골드를 구입하시겠습니까?", game.Screen);
			game.Do("click MessageBox(Clone)/listenerCancel", "click tabConsumption", "click 00 2035001", "click listenerBuy");
			Assert.Contains("가방이 가득 찼습니다. 가방을 늘리시겠습니까?", game.Screen);
			game.Do("click MessageBox(Clone)/listenerCancel", "click tabGold", "click 00 5010101", "click listenerBuy");
			Assert.Contains("루비가 부족합니다.", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK", "click tabLimitedEvent");
			// PrivateLimitCount byCount=1 reaching sPrivateLimitMax=1 shows the sold-out sprite
			// before the item is even picked.
			Shows(game, "sprite MUI_SoldOut01");
			game.Do("click 00 2038001", "click listenerBuy");
			Assert.Contains("판매가 끝난 상품입니다.", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK", "click tabTiara", "click 00 5020101", "click listenerBuy");
			Assert.Contains("티아라가 이미 최대(5개)라 더 살 수 없습니다.", game.Screen);
			// All five refusals are made by the client, so no purchase request reaches the server.
			Assert.Equal(0, Asked(game, 99, 2));
		}
	}

	[Fact]
	public void TheFirstPurchaseOfferFailsAtTheUnpaidStoreAndReachesTheServerOnlyWhenTheTestPays()
	{
		using (var game = new Game(Bag + @"
on Item Purchase
reply Item Ruby revPck_ItemRuby nRubyCount=80
reply MyInfo RubyPayment revPck_ItemRuby nRubyCount=30
reply Item Purchase revPck_PetFoodGet byResult=1 bySlot=2  # the result, the pay id
reply MyInfo VIPLevel revPck_EventPicture byValue=1
"))
		{
			// The Android platform sends purchases through GoogleIAB, which fails by default here,
			// so the first offer's buy sends nothing and the rubies stay at 50.
			Runtime.Platform = RuntimePlatform.Android;
			game.Do("click menuShop/go");
			Shows(game, "objPurchase");
			game.Do("click objPurchase");
			Assert.Contains("첫 결제 때만 살 수 있는 루비 꾸러미.", game.Screen);
			game.Do("click listenerBuy", "run 5");
			Assert.Equal(0, Asked(game, 89, 52));
			Assert.Equal(50, Managers.FamilyData.ruby);
			try
			{
				// The finally block resets the store to failing, so a failed assertion cannot
				// leave later tests with a store that pays.
				GoogleIAB.TestSetPurchaseSucceeds(true);
				game.Do("click 01 5000031", "click listenerBuy");
				Shows(game, "VIP 1이(가) 되었습니다!");
			}
			finally { GoogleIAB.TestSetPurchaseSucceeds(false); }
			// Once the store pays, one request counted as 89 52 goes out. The Ruby reply sets 80
			// rubies, the VIPLevel reply triggers the VIP 1 message, and the RubyPayment reply of
			// 30 appears on the VIP screen.
			Assert.Equal(1, Asked(game, 89, 52));
			Assert.Equal(80, Managers.FamilyData.ruby);
			Assert.Contains("구입했습니다.", game.Screen);
			game.Do("click goVIPMsgBox/listenerOK", "click goVIP");
			Assert.Contains("지금까지 결제한 루비: 30개", game.Screen);
		}
	}

	[Fact]
	public void TheRouletteSpinsToTheServersResultAndBuysCoinsWithRuby()
	{
		using (var game = new Game(Bag + @"
reply Item RulletCoin revPck_ItemRulletCoin nCoin=1
on Item RulletStart
reply Item RulletCoin revPck_ItemRulletCoin nCoin=0
reply Item RulletStart revPck_ItemRullet byResult=12
on Item BuyRulletCoin
reply Item Ruby revPck_ItemRuby nRubyCount=47
reply Item RulletCoin revPck_ItemRulletCoin nCoin=1
reply Item BuyRulletCoin revPck_ItemBuyRulletCoin bySuccess=1
"))
		{
			game.Do("click menuTown/go", "wait 1.2", "click btnRoulette/go");
			Assert.Contains("itemName[4]: label \"골드 300\"", game.Screen);
			// Starting a spin spends the only coin (the reply sets 0) and turns the start button
			// off. Result 12 lands on a 3-ruby reward, so the rubies go from 50 to 53 on the
			// client.
			game.Do("click uiButtonStart");
			Shows(game, "labelRouletteCoin: label \"0\"");
			Assert.Contains("uiButtonStart: sprite, button off", game.Screen);
			Shows(game, "룰렛 보상");
			Assert.Equal(53, Managers.FamilyData.ruby);
			Assert.Contains("labelTitle: label \"루비\"\n            labelValue: label \"3\"", game.Screen);

			// Buying a coin with rubies applies the replies that set the coin count to 1 and the
			// rubies to 47.
			game.Do("click listenerReward", "click btnRouletteCoin", "click uiChargeType1", "click btnChargeOk");
			Shows(game, "labelRouletteCoin: label \"1\"");
			Assert.Contains("labelRuby: label \"47\"", game.Screen);
		}
	}

	[Fact]
	public void AGachaBoxOpensBehindItsFlashAndShowsWhatCameOut()
	{
		using (var game = new Game(Bag + @"
reply Item Update revPck_ItemUpdate byType=0 sSlot=2 dwItemID=2038001 sItemCount=2
reply Item MaxInven revPck_ItemMaxInven nMaxInvenCount=2
on Item BuyAddMaxInvenSlot
reply Item MaxInven revPck_ItemMaxInven nMaxInvenCount=3
reply Item BuyAddMaxInvenSlot revPck_ItemAddMaxInvenSlot byResult=1
on Item Gacha
reply Item Breaks revPck_ItemBreak sSlot=2 nItemID=2038001 sItemCount=1 byType=0
reply Item Update revPck_ItemUpdate byType=0 sSlot=3 dwItemID=1080101 sItemCount=1
reply Item Gacha revPck_ItemGacha wSlot=2 gachaItemList[0].dwItemID=1080101
"))
		{
			// The box cannot open with only 2 bag slots. Buying one more slot (max 3) lets it
			// open.
			game.Do("click menuStorage/go", "click Slot_002", "click btnEquip");
			Assert.Contains("가방에 빈 칸이 1개 더 필요합니다.", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			Shows(game, "btnOK");
			game.Do("click btnOK");
			Until(game, () => Managers.FamilyData.maxInvenSlot == 3);
			// The box's texture flash shows first, then the result screen. The Breaks reply leaves
			// 1 box in slot 2, and the dress that came out is in slot 3.
			game.Do("click Slot_002", "click btnEquip");
			Shows(game, "gui [texture]");
			Shows(game, "가챠 결과");
			Assert.Contains("labelTitle: label \"봄꽃 드레스\"", game.Screen);
			Assert.Equal(1080101, Inventory.InvenList[3].dwItemID);
			Assert.Equal(1, Inventory.InvenList[2].sItemCount);
		}
	}

	[Fact]
	public void MailBringsAGiftAndAMessageThatIsAnsweredForRuby()
	{
		// byType=1 loads the gift list (3 rubies, and 2 tonics) and byType=2 loads the messages.
		// Taking the tonic gift updates slot 1 to 5, the 3 from login plus 2. Deleting the letter
		// removes it from the screen.
		using (var game = new Game(Bag + @"
reply Game 13 revPck_LoadLetter byType=1
	LetterList[0].dwID=6 LetterList[0].strSenderAccount=friend02 LetterList[0].strSenderName=Daisy LetterList[0].wType=4 LetterList[0].dwRuby=3 LetterList[0].dwExpireTime=4380
	LetterList[1].dwID=7 LetterList[1].strSenderAccount=friend02 LetterList[1].strSenderName=Daisy LetterList[1].wType=1
	LetterList[1].dwItem1=2035001 LetterList[1].wItem1Count=2 LetterList[1].dwExpireTime=4380
reply Game 13 revPck_LoadLetter byType=2
	LetterList[0].dwID=9 LetterList[0].strSenderAccount=friend02 LetterList[0].strSenderName=Daisy LetterList[0].wType=100
	LetterList[0].byNotice=1 LetterList[0].strMsg=""내일 놀러 갈게!"" LetterList[0].dwExpireTime=600
on Game 3
reply Item Update revPck_ItemUpdate byType=0 sSlot=1 dwItemID=2035001 sItemCount=5
reply Game 3 sendPck_DeleteLetter dwID=7
on Game 15
reply Item Ruby revPck_ItemRuby nRubyCount=49
reply Game 15 revPck_SendLetter byResult=0
"))
		{
			game.Do("click goMail");
			Assert.Contains("Daisy님이 보낸 선물", game.Screen);
			Assert.Contains("Daisy님이 루비 3개를 보냈습니다.", game.Screen);
			game.Do("click baseMailItem(Clone)");
			Until(game, () => !game.Screen.Contains("Daisy님이 보낸 선물"));
			Assert.Equal(5, Inventory.InvenList[1].sItemCount);

			game.Do("click uiTab[1]", "click baseMailItem(Clone)");
			Assert.Contains("From. Daisy", game.Screen);
			// The first listenerSend opens the reply input, and the second sends the typed text.
			// That costs 1 ruby after the prompt, so the rubies go from 50 to 49, and a single
			// Game 15 request, counted as 70 15, goes out.
			game.Do("click listenerSend", "type inputMessage 좋아, 기다릴게", "click listenerSend");
			Assert.Contains("편지를 보내려면 루비 1개가 필요합니다. 보내시겠습니까?", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			Assert.Contains("Daisy님에게 편지를 보냈습니다.", game.Screen);
			Until(game, () => Managers.FamilyData.ruby == 49);
			Assert.Equal(1, Asked(game, 70, 15));
		}
	}
}
