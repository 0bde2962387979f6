using System;
using Xunit;

/// <summary>
/// The menu's jobs (panes, shop, achievements, promo packs, popups, a map unlock) played
/// through the Player's Host, then the rules they rest on.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// A purchase reported as the billing service would.
	/// </summary>
	static void AdPay(FreshGame game, string item)
	{
		// Reports through the callback's static instance, then runs a short step so that the
		// granted items and window are shown before the assertions.
		game.Static("AdPayCallback", "Instance").ReportPurchase(item);
		game.Step(0.1f);
	}

	static dynamic Find(FreshGame game, string name)
	{
		foreach (dynamic go in game.Call("UnityEngine.Engine", "AllObjects"))
			if (go.name == name)
				return go;
		return null;
	}

	/// <summary>
	/// Enum types belong to the game's load context, so the value is parsed against the type found
	/// by name there.
	/// </summary>
	static object Enum(FreshGame game, string type, string value)
	{
		return System.Enum.Parse(game.Type(type), value);
	}

	[Fact]
	public void PanesOpenFromTheMainPaneAndBackReturnsOnlyWhileInputIsOn()
	{
		FreshGame game = Start();
		dynamic sound = game.Static("SFXManager", "Instance").buttonSound;

		// The button sound shows whether a tap was taken: it plays for the shop button, but not
		// for a tap while the main pane is still hiding.
		sound.Stop();
		game.Tap("ShowShopAction");
		Assert.True(sound.isPlaying);
		sound.Stop();
		game.Tap("ShowSingleAction");	// the main pane is still hiding: input is off
		Assert.False(sound.isPlaying);
		game.Step(2);
		Assert.Contains("shopPane/topBar/label: Shop", game.Screen());
		Assert.DoesNotContain("Chapters", game.Screen());
		game.Back();
		game.Step(2);
		Assert.Contains("Main menu", game.Screen());

		Go(game, "SettingsAction");
		Assert.Contains("optionsPane/topBar/label: Options", game.Screen());
		Go(game, "BackAction");
		Go(game, "ShowAchievsAction");
		Assert.Contains("achievPane/topBar/label: Achievements", game.Screen());
		game.Back();
		game.Step(2);
		Assert.Contains("Main menu", game.Screen());
		// No pane's top bar remains once the main pane is back.
		Assert.DoesNotContain("topBar", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void TheShopsFreePackGivesThreeVipAndTheWindowForAVideoAndAPaidPackStaysUnpaid()
	{
		FreshGame game = Start();
		Go(game, "ShowShopAction");
		Assert.Contains("VipPack1/priceDisplay: $9.99", game.Screen());
		Assert.Contains("GoldPackFree/rewardAmount/display: 3", game.Screen());

		// The free pack adds 3 VIP to the starting 5, logs a toast and shows the purchased window.
		string log = Log(() => { game.Tap("GoldPackFree"); game.Step(1); });
		Assert.Equal(8, game.Static("PlayerData", "Vip"));
		Assert.Contains("toast: Get 3 Free VIP Cards!", log);
		Assert.Contains("purchasedWindow/amountDisplay: +3 VIP", game.Screen());
		game.Tap("CloseAction");

		log = Log(() => { game.Tap("VipPack1"); game.Step(1); });
		Assert.Contains("pay vip1: not paid", log);
		Assert.Equal(8, game.Static("PlayerData", "Vip"));
		Assert.False(game.Static("MenuControl", "instance").shopPane.purchasedWindow.IsActive());

		// Once the purchase is reported, vip1 grants 10 VIP: 8 + 10 = 18.
		AdPay(game, "vip1");
		Assert.Equal(18, game.Static("PlayerData", "Vip"));
		Assert.Contains("purchasedWindow/amountDisplay: +10 VIP", game.Screen());
		game.Back();
		game.Step(2);
		Assert.Contains("Shop", game.Screen());		// the open window keeps the shop
		// The window is closed first so that Back can leave the shop.
		game.Tap("CloseAction");
		game.Back();
		game.Step(2);
		Assert.Contains("Main menu", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void AReachedAchievementMakesItsButtonGlowAndClaimAllPaysIt()
	{
		FreshGame game = Start();
		dynamic glow = Find(game, "ShowAchievsAction").GetComponent(game.Type("AchievementsButton")).mat;
		// The achievements button's shader speed is -1 with nothing to claim and 2 while a reached
		// achievement is unclaimed.
		Assert.Equal(-1f, glow.GetFloat("_Speed"));

		game.Static("DataManager", "Instance").achievementManager.IncrementNoDamageRaces();	// as a clean race's results do
		Assert.Equal(2f, glow.GetFloat("_Speed"));
		Go(game, "ShowAchievsAction");
		Assert.Contains("progressDisplay: 1/1", game.Screen());
		dynamic pane = game.Static("MenuControl", "instance").achievPane;
		Assert.True(pane.claimGroup.activeSelf);

		// Claiming pays the reached achievement, 1 000 gold on the starting 1 000 and 50 XP, and
		// turns off both the claim group and the glow.
		game.Tap("ClaimAllRewards");
		Assert.Equal(2000, game.Static("PlayerData", "Gold"));
		Assert.Equal(50, game.Static("PlayerData", "Xp"));
		Assert.False(pane.claimGroup.activeSelf);
		Assert.Equal(-1f, glow.GetFloat("_Speed"));
		Assert.Equal(0, game.ExceptionCount);
		game.Quit();

		// Claimed stays claimed on the next start; the next of the kind pays from the saved count.
		dynamic manager = Start().Static("DataManager", "Instance").achievementManager;
		Assert.False(manager.HasAnyUnclaimed());
		// The saved count of 1 plus four more reaches 5, the next achievement of the kind, which
		// pays 5 000 gold.
		for (int i = 0; i < 4; i++)
			manager.IncrementNoDamageRaces();
		Assert.Equal(5000, manager.GetTotalUnclaimedReward().Gold);
	}

	[Fact]
	public void APromoPackShowsOnTheMainPaneAndAReportedPurchaseGrantsIt()
	{
		FreshGame game = Start();
		dynamic mainButton = game.Static("MenuControl", "instance").mainPane.promoDisplay.button;
		Go(game, "ShowSingleAction", "ClickedAction");		// a chapter chosen, as by a race
		game.Static("DataManager", "Instance").promoPackManager.StartNewPack();	// as its results do
		game.Back();
		game.Step(2);
		Assert.Contains("promoDisplay/button/label: Special pack", game.Screen());
		Go(game, "SpecialPackAction");
		string screen = game.Screen();
		Assert.Contains("carDetailsPane/carNameDisplay: Comet", screen);
		Assert.Contains("specialOfferVipDisplay:  + 20", screen);
		Assert.Contains("specialOfferGoldDisplay:  + 20000", screen);

		int gold = game.Static("PlayerData", "Gold"), vip = game.Static("PlayerData", "Vip");
		// Tapping buy only logs an unpaid attempt; the reported purchase grants the car, 20 000
		// gold and 20 VIP, and ends the promotion.
		Assert.Contains("pay pack1: not paid", Log(() => game.Tap("BuyPromoAction")));
		AdPay(game, "pack1");
		Assert.True(game.Static("DataManager", "Instance").carDataManager.datas[2].IsOwned);
		Assert.Equal(gold + 20000, game.Static("PlayerData", "Gold"));
		Assert.Equal(vip + 20, game.Static("PlayerData", "Vip"));
		Assert.False(game.Static("MenuControl", "instance").carDetailsPane.specialOffer.activeSelf);
		Assert.False(game.Static("DataManager", "Instance").promoPackManager.IsPromoOngoing);
		game.Step(1);
		Go(game, "Showcase", "BackAction");		// out of the new car's showcase mode, then back
		Assert.Contains("Main menu", game.Screen());
		// The main pane's promo button is gone now that the pack is bought.
		Assert.False(mainButton.activeSelf);
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void TheMapUnlockPopupClosesOrConfirmUnlocksTheMapForGood()
	{
		FreshGame game = Start();
		Go(game, "ShowSingleAction", "ClickedAction", "ClickedAction");
		Assert.Contains("Locked: 2 VIP", game.Screen());

		// The map costs 2 VIP: Close dismisses the popup without paying, and Confirm pays, 5 − 2 =
		// 3.
		game.Tap("ClickedAction", 3);
		Assert.Contains("Are you sure you want to unlock?", game.Screen());
		game.Tap("CloseAction");
		Assert.DoesNotContain("Are you sure", game.Screen());
		game.Tap("ClickedAction", 3);
		game.Tap("ConfirmAction");
		Assert.Equal(3, game.Static("PlayerData", "Vip"));
		Assert.DoesNotContain("Locked: 2 VIP", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
		game.Quit();

		// The unlock is saved, so the next start on the same file finds the map unlocked.
		Assert.True(Start().Static("DataManager", "Instance").chapterDataManager[0].gameModes[0].maps[2].isUnlocked);
	}

	[Fact]
	public void ListsScrollWithinTheirBoundsAndATapOpensAnItemButADragDoesNot()
	{
		FreshGame game = Start();
		Go(game, "ShowGarageAction");
		dynamic cars = game.Static("MenuControl", "instance").garagePane.scrollList.tf;
		Assert.Equal(-3.5f, (float)cars.localPosition.x, 3);	// ten cars 3 wide from the left edge
		// Dragging right from the first car is clamped at the left edge; the same drag leftwards
		// moves the list by 5 units.
		game.Drag("PressedAction", 640, 0);
		game.Release();
		Assert.Equal(-3.5f, (float)cars.localPosition.x, 3);
		game.Drag("PressedAction", -640, 0);
		game.Release();
		Assert.Equal(-8.5f, (float)cars.localPosition.x, 3);
		// A drag opens no car, so the garage is still shown.
		Assert.Contains("garagePane/topBar", game.Screen());
		game.Drag("PressedAction", -64000, 0);
		game.Release();
		Assert.Equal(-23.5f, (float)cars.localPosition.x, 3);	// the last car at the right edge
		// A tap without a drag opens the car under it.
		Go(game, "PressedAction");
		Assert.Contains("carDetailsPane/carNameDisplay: Rookie", game.Screen());
		game.Back();
		game.Step(2);
		game.Back();
		game.Step(2);

		Go(game, "ShowAchievsAction");
		dynamic rows = game.Static("MenuControl", "instance").achievPane.scrollList.tf;
		float top = rows.localPosition.y;
		// Very large drags each way are clamped: the rows scroll at most 2 up and come back
		// exactly to the top.
		game.Drag("scrollArea", 0, 64000);
		game.Release();
		Assert.Equal(top + 2, (float)rows.localPosition.y, 3);	// six rows of 1 in a view of 4
		game.Drag("scrollArea", 0, -64000);
		game.Release();
		Assert.Equal(top, (float)rows.localPosition.y, 3);
	}

	[Fact]
	public void BackGoesToTheLastPopupOpenedAndRunsOnlyItsCloseAction()
	{
		FreshGame game = Start();
		string done = "";
		// Two confirm popups are opened, B last; each close action appends its name to done.
		foreach (string name in new[] { "A", "B" })
		{
			game.Call("PopupManager", "CreatePopup", Enum(game, "PopupType", "Confirm"),
				new Action(() => done += "confirm" + name), new Action(() => done += "close" + name), name, "body " + name);
		}
		game.Step(0.1f);

		// Back closes only the last popup opened and runs its close action, never its confirm
		// action.
		game.Back();
		game.Step(0.1f);
		Assert.Equal("closeB", done);
		Assert.Contains("body A", game.Screen());
		Assert.DoesNotContain("body B", game.Screen());
		game.Back();
		game.Step(0.1f);
		Assert.Equal("closeBcloseA", done);
		Assert.DoesNotContain("Quit the game?", game.Screen());
		// With no popup left, Back reaches the menu, which opens its exit window.
		game.Back();
		Assert.Contains("Quit the game?", game.Screen());	// then the menu has the key again
	}

	[Fact]
	public void AchievementsOfAKindShareTheirCount()
	{
		FreshGame game = Start();
		dynamic manager = game.Static("DataManager", "Instance").achievementManager;
		// Five no-damage races reach the first two achievements of the kind, which read the same
		// count.
		for (int i = 0; i < 5; i++)
			manager.IncrementNoDamageRaces();
		dynamic reward = manager.GetTotalUnclaimedReward();
		Assert.Equal(new[] { 6000, 3, 300 }, new int[] { reward.Gold, reward.Vip, reward.Exp });	// the first two
		Assert.Equal(5, manager.achievements[4].progress);
		Assert.Equal(0, manager.achievements[0].progress);		// trophies count apart
	}

	[Fact]
	public void APromoPackEndsAtItsEndTimeAndEachIsOfferedOnceForACarNotOwned()
	{
		FreshGame game = Start();
		dynamic packs = game.Static("DataManager", "Instance").promoPackManager;
		dynamic mainButton = game.Static("MenuControl", "instance").mainPane.promoDisplay.button;
		packs.StartNewPack();
		Go(game, "ShowShopAction", "BackAction");
		Assert.True(mainButton.activeSelf);

		// The middle field is the pack's end time in UTC ticks, here one second ago, so the pack
		// is over as soon as it loads.
		packs.LoadFromString("0," + DateTime.UtcNow.AddSeconds(-1).Ticks + ",100");
		Assert.False(packs.IsPromoOngoing);
		// The main pane takes the button down on its next update.
		game.Step(0.1f);
		Assert.False(mainButton.activeSelf);		// taken down on the main pane itself

		dynamic cars = game.Static("DataManager", "Instance").carDataManager;
		game.Call("StoreManager", "ForcePurchaseItem", Enum(game, "StoreItemID", "Pack2"));
		Assert.False(cars.datas[5].IsOwned);	// not the pack offered
		cars.datas[5].Buy();		// the second pack's car
		// With the second pack's car owned, the next pack offered is for Car9, and after it no new
		// pack can be offered.
		packs.StartNewPack();
		Assert.Equal(Enum(game, "CarModel", "Car9"), packs.CurrentPack.carModel);
		Assert.False(packs.CanShowAnyNewPromoPack());
	}
}
