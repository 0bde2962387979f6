using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// The menu's jobs (panes, shop, insufficient funds, achievements, promo packs, popups) played
/// through the Player's Host, then the rules they rest on.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// What the stand-ins log (billing, toasts) while the action runs.
	/// </summary>
	static string Log(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return log.ToString();
	}

	/// <summary>
	/// A purchase reported as the billing service would.
	/// </summary>
	static void AdPay(FreshGame game, string item)
	{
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
	/// A static method of the game picked by its parameter types (for overloads of one count).
	/// </summary>
	static object Invoke(FreshGame game, string type, string method, params object[] args)
	{
		Type t = ((object)game.Static("MenuControl", "instance")).GetType().Assembly.GetType(type);
		return t.GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);
	}

	static object Enum(FreshGame game, string type, string value)
	{
		return System.Enum.Parse(((object)game.Static("MenuControl", "instance")).GetType().Assembly.GetType(type), value);
	}

	[Fact]
	public void PanesOpenFromTheMainPaneAndBackReturnsOnlyWhileInputIsOn()
	{
		FreshGame game = Start();
		dynamic sound = game.Static("SFXManager", "Instance").buttonSound;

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
		Assert.DoesNotContain("topBar", game.Screen());

		game.Back();
		game.Tap("HideExitWindow");
		Assert.DoesNotContain("Quit the game?", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void TheShopsFreePackGivesThreeVipAndTheWindowForAVideoAndAPaidPackStaysUnpaid()
	{
		FreshGame game = Start();
		Go(game, "ShowShopAction");
		Assert.Contains("VipPack1/priceDisplay: $9.99", game.Screen());
		Assert.Contains("GoldPackFree/rewardAmount/display: 3", game.Screen());

		string log = Log(() => { game.Tap("GoldPackFree"); game.Step(1); });
		Assert.Equal(8, game.Static("PlayerData", "Vip"));
		Assert.Contains("toast: Get 3 Free VIP Cards!", log);
		Assert.Contains("purchasedWindow/amountDisplay: +3 VIP", game.Screen());
		game.Tap("CloseAction");

		log = Log(() => { game.Tap("VipPack1"); game.Step(1); });
		Assert.Contains("pay vip1: not paid", log);
		Assert.Equal(8, game.Static("PlayerData", "Vip"));
		Assert.False(game.Static("MenuControl", "instance").shopPane.purchasedWindow.IsActive());

		AdPay(game, "vip1");
		Assert.Equal(18, game.Static("PlayerData", "Vip"));
		Assert.Contains("purchasedWindow/amountDisplay: +10 VIP", game.Screen());
		game.Back();
		game.Step(2);
		Assert.Contains("Shop", game.Screen());		// the open window keeps the shop
		game.Tap("CloseAction");
		game.Back();
		game.Step(2);
		Assert.Contains("Main menu", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void ACostThePlayerCannotPayOffersTheBiggestPackOfItsCurrency()
	{
		FreshGame game = Start();
		Go(game, "ShowGarageAction", "PressedAction", "CycleCarNextAction");
		Assert.Contains("priceDisplay: 10 VIP", game.Screen());	// 5 VIP held

		game.Tap("UnlockAction");
		Assert.Contains("PopupInsufficientFunds(Clone)/vipGroup: Not enough VIP", game.Screen());
		Assert.DoesNotContain("Not enough gold", game.Screen());
		string log = Log(() => game.Tap("ConfirmAction"));
		Assert.Contains("pay vip3: not paid", log);
		Assert.DoesNotContain("PopupInsufficientFunds", game.Screen());
		Assert.Equal(5, game.Static("PlayerData", "Vip"));

		// A price with gold asks for gold even when it has VIP too.
		Invoke(game, "PopupManager", "CreateInsufficientFundsPopup", game.New("Price", 400, 2));
		game.Step(0.1f);
		Assert.Contains("goldGroup: Not enough gold", game.Screen());
		Assert.Contains("pay gold3", Log(() => game.Tap("ConfirmAction")));
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void AReachedAchievementMakesItsButtonGlowAndClaimAllPaysIt()
	{
		FreshGame game = Start();
		dynamic glow = Find(game, "ShowAchievsAction").GetComponent(
			((object)game.Static("MenuControl", "instance")).GetType().Assembly.GetType("AchievementsButton")).mat;
		Assert.Equal(-1f, glow.GetFloat("_Speed"));

		game.Static("DataManager", "Instance").achievementManager.IncrementNoDamageRaces();	// as a clean race's results do
		Assert.Equal(2f, glow.GetFloat("_Speed"));
		Go(game, "ShowAchievsAction");
		Assert.Contains("progressDisplay: 1/1", game.Screen());
		dynamic pane = game.Static("MenuControl", "instance").achievPane;
		Assert.True(pane.claimGroup.activeSelf);

		game.Tap("ClaimAllRewards");
		Assert.Equal(2000, game.Static("PlayerData", "Gold"));
		Assert.Equal(50, game.Static("PlayerData", "Xp"));
		Assert.False(pane.claimGroup.activeSelf);
		Assert.Equal(-1f, glow.GetFloat("_Speed"));
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void APromoPackStartsAfterARaceShowsAndAReportedPurchaseGrantsIt()
	{
		FreshGame game = Start();
		Go(game, "ShowSingleAction", "ClickedAction", "ClickedAction", "ClickedAction", "PlayAction", "ButtonPressed");
		game.Step(50);
		Go(game, "ContinueAction");
		string screen = game.Screen();
		Assert.Contains("carDetailsPane/carNameDisplay: Comet", screen);
		Assert.Contains("specialOfferVipDisplay:  + 20", screen);
		Assert.Contains("specialOfferGoldDisplay:  + 20000", screen);

		game.Back();
		game.Step(2);
		game.Back();
		game.Step(2);
		Assert.Contains("promoDisplay/button/label: Special pack", game.Screen());
		Go(game, "SpecialPackAction");
		Assert.Contains("specialOfferGoldDisplay", game.Screen());

		int gold = game.Static("PlayerData", "Gold"), vip = game.Static("PlayerData", "Vip");
		Assert.Contains("pay pack1: not paid", Log(() => game.Tap("BuyPromoAction")));
		AdPay(game, "pack1");
		Assert.True(game.Static("DataManager", "Instance").carDataManager.datas[2].IsOwned);
		Assert.Equal(gold + 20000, game.Static("PlayerData", "Gold"));
		Assert.Equal(vip + 20, game.Static("PlayerData", "Vip"));
		Assert.DoesNotContain("specialOffer", game.Screen());
		Assert.False(game.Static("DataManager", "Instance").promoPackManager.IsPromoOngoing);
		game.Back();
		game.Step(2);
		Assert.DoesNotContain("Special pack", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void BackClosesTheTopPopupAndConfirmSpends()
	{
		FreshGame game = Start();
		Go(game, "ShowSingleAction", "ClickedAction", "ClickedAction");
		Assert.Contains("Locked: 2 VIP", game.Screen());

		game.Tap("ClickedAction", 3);
		Assert.Contains("Are you sure you want to unlock?", game.Screen());
		game.Back();
		Assert.DoesNotContain("Are you sure", game.Screen());
		Assert.Contains("mapPane/topBar/label: Maps", game.Screen());

		game.Tap("ClickedAction", 3);
		game.Tap("CloseAction");
		Assert.DoesNotContain("Are you sure", game.Screen());
		game.Tap("ClickedAction", 3);
		game.Tap("ConfirmAction");
		Assert.Equal(3, game.Static("PlayerData", "Vip"));
		Assert.DoesNotContain("Locked: 2 VIP", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void ListsScrollWithinTheirBoundsAndATapOpensAnItemButADragDoesNot()
	{
		FreshGame game = Start();
		Go(game, "ShowGarageAction");
		dynamic cars = game.Static("MenuControl", "instance").garagePane.scrollList.tf;
		Assert.Equal(-3.5f, (float)cars.localPosition.x, 3);	// ten cars 3 wide from the left edge
		game.Drag("PressedAction", 640, 0);
		game.Release();
		Assert.Equal(-3.5f, (float)cars.localPosition.x, 3);
		game.Drag("PressedAction", -640, 0);
		game.Release();
		Assert.Equal(-8.5f, (float)cars.localPosition.x, 3);
		Assert.Contains("garagePane/topBar", game.Screen());
		game.Drag("PressedAction", -64000, 0);
		game.Release();
		Assert.Equal(-23.5f, (float)cars.localPosition.x, 3);	// the last car at the right edge
		Go(game, "PressedAction");
		Assert.Contains("carDetailsPane/carNameDisplay: Rookie", game.Screen());
		game.Back();
		game.Step(2);
		game.Back();
		game.Step(2);

		Go(game, "ShowAchievsAction");
		dynamic rows = game.Static("MenuControl", "instance").achievPane.scrollList.tf;
		float top = rows.localPosition.y;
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
		foreach (string name in new[] { "A", "B" })
		{
			game.Call("PopupManager", "CreatePopup", Enum(game, "PopupType", "Confirm"),
				new Action(() => done += "confirm" + name), new Action(() => done += "close" + name), name, "body " + name);
		}
		game.Step(0.1f);

		game.Back();
		game.Step(0.1f);
		Assert.Equal("closeB", done);
		Assert.Contains("body A", game.Screen());
		Assert.DoesNotContain("body B", game.Screen());
		game.Back();
		game.Step(0.1f);
		Assert.Equal("closeBcloseA", done);
		Assert.DoesNotContain("Quit the game?", game.Screen());
		game.Back();
		Assert.Contains("Quit the game?", game.Screen());	// then the menu has the key again
	}

	[Fact]
	public void AchievementsOfAKindShareTheirCountAndClaimedOnesStayClaimed()
	{
		FreshGame game = Start();
		dynamic manager = game.Static("DataManager", "Instance").achievementManager;
		for (int i = 0; i < 5; i++)
			manager.IncrementNoDamageRaces();
		dynamic reward = manager.GetTotalUnclaimedReward();
		Assert.Equal(new[] { 6000, 3, 300 }, new int[] { reward.Gold, reward.Vip, reward.Exp });	// the first two
		Assert.Equal(0, manager.achievements[0].progress);		// trophies count apart
		manager.MarkRewardsClaimed();
		Assert.False(manager.HasAnyUnclaimed());
		game.Quit();

		manager = Start().Static("DataManager", "Instance").achievementManager;
		Assert.Equal(5, manager.achievements[4].progress);
		Assert.False(manager.HasAnyUnclaimed());
		for (int i = 0; i < 15; i++)
			manager.IncrementNoDamageRaces();
		Assert.Equal(20000, manager.GetTotalUnclaimedReward().Gold);
	}

	[Fact]
	public void APromoPackEndsAtItsEndTimeAndEachIsOfferedOnceForACarNotOwned()
	{
		FreshGame game = Start();
		dynamic packs = game.Static("DataManager", "Instance").promoPackManager;
		dynamic mainButton = game.Static("MenuControl", "instance").mainPane.promoDisplay.button;
		Go(game, "ShowSingleAction", "ClickedAction");		// a chapter chosen, as by a race
		packs.StartNewPack();
		game.Back();
		game.Step(2);
		Assert.True(mainButton.activeSelf);
		Go(game, "SpecialPackAction");
		Assert.Contains("specialOfferVipDisplay:  + 20", game.Screen());

		packs.LoadFromString("0," + DateTime.UtcNow.AddSeconds(-1).Ticks + ",100");
		game.Step(0.1f);
		Assert.False(packs.IsPromoOngoing);
		Assert.DoesNotContain("specialOffer", game.Screen());
		game.Back();
		game.Step(2);
		Assert.False(mainButton.activeSelf);

		dynamic cars = game.Static("DataManager", "Instance").carDataManager;
		game.Call("StoreManager", "ForcePurchaseItem", Enum(game, "StoreItemID", "Pack2"));
		Assert.False(cars.datas[5].IsOwned);	// not the pack offered
		cars.datas[5].Buy();		// the second pack's car
		packs.StartNewPack();
		Assert.Equal(Enum(game, "CarModel", "Car9"), packs.CurrentPack.carModel);
		Assert.False(packs.CanShowAnyNewPromoPack());
	}
}
