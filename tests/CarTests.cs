/*
 * Drives the car screens of the game end to end. Each test calls Start for a fresh game, sets up
 * state by reaching into game singletons through dynamic calls such as game.Static and game.Call,
 * then taps named actions and steps the game forward. It then checks the path: text fragments that
 * game.Screen returns, along with the objects behind them. The helpers read the car list, the
 * details pane and the gold and VIP counts, and bundle the usual tap sequences.
 */
using System;
using Xunit;

/// <summary>
/// Cars: the garage and the car details jobs tapped as a person would, and the rules they rest on
/// (power from levels, repair price and time, timers ending, auto-unlock by level).
/// </summary>
public class CarTests : GameTest
{
	/// <summary>
	/// Index 0 is Rookie, and the order follows the names checked in the garage test; the result is
	/// dynamic, so a renamed member fails only when a test runs.
	/// </summary>
	static dynamic Car(FreshGame game, int index)
	{
		return game.Static("DataManager", "Instance").carDataManager[index];
	}

	static dynamic Details(FreshGame game)
	{
		return game.Static("MenuControl", "instance").carDetailsPane;
	}

	/// <summary>
	/// A fresh game starts with 1000 gold and 5 VIP, as the last test checks.
	/// </summary>
	static int Gold(FreshGame game)
	{
		return game.Static("PlayerData", "Gold");
	}

	static int Vip(FreshGame game)
	{
		return game.Static("PlayerData", "Vip");
	}

	/// <summary>
	/// The garage, then the n-th car's details.
	/// </summary>
	static void OpenCar(FreshGame game, int n = 1)
	{
		// Taps are counted from 1, so n = 1 opens car 0, Rookie; the final step comes before the
		// caller reads the pane.
		Go(game, "ShowGarageAction");
		game.Tap("PressedAction", n);
		game.Step(2);
	}

	/// <summary>
	/// Taps an action, then the confirm button of the popup it opens.
	/// </summary>
	static void TapAndConfirm(FreshGame game, string action)
	{
		game.Tap(action);
		// The short step lets the popup appear before its confirm button is tapped, and the last
		// one lets the result reach the screen.
		game.Step(0.5f);
		game.Tap("ConfirmAction");
		game.Step(1);
	}

	[Fact]
	public void GarageListsEveryCarWithHitPointsAndStatusAndOpensOne()
	{
		FreshGame game = Start();
		// 1000 starting gold plus 5000 pays for the purchases below; 40 damage leaves Rookie at 60
		// of 100, and Dart at 100 of 110 goes into repair.
		game.Call("PlayerData", "AddGold", 5000);
		Car(game, 0).ApplyRaceDamage(40);
		Car(game, 1).Buy();
		Car(game, 1).ApplyRaceDamage(10);
		Car(game, 1).StartRepair();
		Car(game, 2).Buy();
		Car(game, 2).Upgrade(Car(game, 2).dtData.maxSpeed);

		game.Tap("ShowGarageAction");
		game.Step(2);
		string screen = game.Screen();
		string[] names = { "Rookie", "Dart", "Comet", "Viper", "Storm", "Blaze", "Phantom", "Titan", "Raptor", "Legend" };
		string[] hitPoints = { "60/100", "100/110", "120/120", "130/130", "140/140", "150/150", "160/160", "170/170", "185/185", "200/200" };
		dynamic displays = game.Static("MenuControl", "instance").garagePane.carDisplays;
		for (int i = 0; i < 10; i++)
		{
			Assert.Contains("carNameDisplay: " + names[i], screen);
			Assert.Contains("hitPointDisplay: " + hitPoints[i], screen);
			// Rookie is free to use, Dart and Comet are busy with a timer, and every later car is
			// locked.
			string status = i == 0 ? "menuLightGreen" : i < 3 ? "menuLightOrange" : "menuIconLockedDark";
			Assert.Equal(status, (string)displays[i].statusRenderer.sprite.name);
		}
		Assert.Contains("CarTimeLock(Clone)/label: Repairing", screen);
		Assert.Contains("CarTimeLock(Clone)/label: Upgrading", screen);
		Assert.DoesNotContain("CarTimeLock(Clone)/display: 0:01", screen);	// the upgrade's own countdown

		game.Tap("PressedAction", 2);		// a car under repair cannot be opened
		game.Step(2);
		Assert.Contains("garagePane/topBar/label: Garage", game.Screen());
		game.Tap("PressedAction", 1);
		game.Step(2);
		screen = game.Screen();
		Assert.Contains("carDetailsPane/carNameDisplay: Rookie", screen);
		Assert.Contains("carDetailsPane/hitPointsBar/valueDisplay: 60/100", screen);
		Assert.Contains("carDetailsPane/currentPowerDisplay: 100", screen);

		game.Back();
		game.Step(2);
		// The fourth entry opens Viper, car 3, so the next car must be Storm, car 4.
		game.Tap("PressedAction", 4);
		game.Step(2);
		game.Tap("CycleCarNextAction");		// steps from the car opened
		Assert.Contains("carDetailsPane/carNameDisplay: Storm", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void BuyingAnUnlockedCarSpendsItsGoldAndShowsItNew()
	{
		FreshGame game = Start();
		// 1000 starting gold plus 1000 makes 2000, which covers Dart's 1500 and leaves the 500
		// checked after the purchase.
		game.Call("PlayerData", "AddGold", 1000);
		game.Call("PlayerData", "AddExp", 300);		// level 2 unlocks Dart
		OpenCar(game);
		game.Tap("CycleCarNextAction");
		game.Step(1);
		string screen = game.Screen();
		Assert.Contains("carNameDisplay: Dart", screen);
		Assert.Contains("priceDisplay/labelDisplay: Buy for:", screen);
		Assert.Contains("priceDisplay/priceDisplay: 1 500 Gold", screen);

		TapAndConfirm(game, "BuyAction");
		Assert.Equal(500, Gold(game));
		Assert.True(Car(game, 1).IsOwned);
		dynamic pane = Details(game);
		Assert.False(pane.buttons.buyButton.activeSelf);
		Assert.True(pane.buttons.upgradesButton.activeSelf);
		Assert.True(pane.newCarLabel.IsActive());
		Assert.False(pane.sideArrows.activeSelf);	// a new car opens in showcase mode
		Assert.False(Car(game, 1).isNew);
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void UnlockingALockedCarSpendsVipOnlyWhenThereIsEnough()
	{
		FreshGame game = Start();
		OpenCar(game);
		game.Tap("CycleCarNextAction");
		game.Step(1);
		string screen = game.Screen();
		// Below level 2 Dart stays locked, so the pane offers a VIP unlock instead of a purchase.
		Assert.Contains("levelDisplay: Level 2", screen);
		Assert.Contains("priceDisplay/labelDisplay: Unlock for:", screen);
		Assert.Contains("priceDisplay/priceDisplay: 10 VIP", screen);

		game.Tap("UnlockAction");		// 5 VIP
		Assert.Contains("PopupInsufficientFunds(Clone)/vipGroup: Not enough VIP", game.Screen());
		Assert.Contains("pay vip3: not paid", Log(() => game.Tap("ConfirmAction")));	// the biggest VIP pack
		// The unpaid pack leaves the starting 5 VIP.
		Assert.Equal(5, Vip(game));
		game.Call("PlayerData", "AddVip", 10);
		// 5 + 10 = 15 VIP, less the unlock price of 10, leaves 5; gold stays at 1000, yet the car
		// ends up owned.
		TapAndConfirm(game, "UnlockAction");
		Assert.Equal(5, Vip(game));
		Assert.Equal(1000, Gold(game));
		Assert.True(Car(game, 1).IsUnlocked);
		Assert.True(Car(game, 1).IsOwned);
		Assert.DoesNotContain("Level 2", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void RepairThenSkipSpendGoldThenVipAndMendTheCar()
	{
		FreshGame game = Start();
		Car(game, 0).ApplyRaceDamage(40);
		OpenCar(game);
		string screen = game.Screen();
		Assert.Contains("priceDisplay/labelDisplay: Repair for:", screen);
		Assert.Contains("priceDisplay/priceDisplay: 200 Gold", screen);
		Assert.Contains("priceDisplay/timeDisplay: 0:30", screen);

		// Spends 900 of the 1000 starting gold, leaving 100, below the repair price of 200.
		game.Call("PlayerData", "TrySpendingResources", game.New("Price", 900, 0));
		Car(game, 0).StartRepair();		// 100 gold: nothing happens
		Assert.False(Car(game, 0).HasRepairDelay());
		Assert.Equal(100, Gold(game));
		game.Call("PlayerData", "AddGold", 900);
		// Topped back up to 1000, the repair takes its 200 and leaves 800.
		TapAndConfirm(game, "RepairAction");
		Assert.Equal(800, Gold(game));
		screen = game.Screen();
		Assert.Contains("timeLock/timeDisplay: Repairing", screen);
		Assert.Contains("priceDisplay/labelDisplay: Skip repair:", screen);
		Assert.Contains("priceDisplay/priceDisplay: 3 VIP", screen);
		Assert.False(Details(game).buttons.repairButton.activeSelf);

		// Skipping costs 3 VIP, so 5 - 3 = 2, and the gold stays at 800.
		TapAndConfirm(game, "SkipAction");
		Assert.Equal(2, Vip(game));
		Assert.Equal(800, Gold(game));
		screen = game.Screen();
		Assert.Contains("hitPointsBar/valueDisplay: 100/100", screen);
		Assert.False(Details(game).lockDisplay.timeLock.activeSelf);
		Assert.False(Details(game).priceDisplay.gameObject.activeSelf);
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void ResprayCyclesTheCarsColours()
	{
		FreshGame game = Start();
		OpenCar(game);
		dynamic rookie = Car(game, 0);
		// The casts to object below bind Assert to its object overloads, which compare the boxed
		// Color values with Equals.
		dynamic model = Details(game).carShowcase.cars[0].renderer.material;
		object first = model.color;

		game.Tap("ResprayAction");
		Assert.NotEqual(first, (object)model.color);
		Assert.Equal((object)rookie.colors[1], (object)model.color);
		game.Tap("ResprayAction");
		game.Tap("ResprayAction");
		// Three taps return to the first colour after the first went to colors[1], so Rookie's
		// colours form a cycle of three.
		Assert.Equal(first, (object)model.color);
	}

	[Fact]
	public void ShowcaseTapTogglesItAndADragTurnsTheCar()
	{
		FreshGame game = Start();
		OpenCar(game);
		dynamic pane = Details(game);
		game.Tap("Showcase");
		game.Step(1);
		Assert.False(pane.sideArrows.activeSelf);
		float angle = pane.carShowcase.rotator.localEulerAngles.y;

		game.Drag("Showcase", 60, 0);		// 12 pixels a frame, each within the deadzone
		game.Release();
		game.Step(1);
		// A precision of 1 compares the angles to one decimal place, so the drag must turn the car
		// visibly.
		Assert.NotEqual(angle, (float)pane.carShowcase.rotator.localEulerAngles.y, 1);
		Assert.False(pane.sideArrows.activeSelf);	// a drag is no tap

		game.Tap("Showcase");
		game.Step(1);
		Assert.True(pane.sideArrows.activeSelf);
	}

	[Fact]
	public void UpgradeButtonSpendsGoldRaisesTheLevelAndStartsTheDelay()
	{
		FreshGame game = Start();
		OpenCar(game);
		game.Tap("UpgradesAction");
		game.Step(1);
		// The expected text holds a backslash followed by n, as it stands in the screen text;
		// acceleration time 8 drops to 7.7 for 100 gold.
		Assert.Contains("accelerationDisplay: Acceleration: 8 > 7.7\\n100 Gold", game.Screen());

		game.Tap("UpgradeAccelerationAction");
		dynamic rookie = Car(game, 0);
		// 1000 - 100 = 900 gold, and this one level lifts Rookie's power from 100 to 106.
		Assert.Equal(900, Gold(game));
		Assert.Equal(1, rookie.dtData.accelTime.level);
		Assert.True(rookie.dtData.accelTime.IsUpgrading);
		Assert.True(rookie.HasUpgradeDelay());
		string screen = game.Screen();
		Assert.Contains("accelerationDisplay: Acceleration: 7.7\\nUpgrading", screen);
		Assert.Contains("timeLock/timeDisplay: Upgrading", screen);
		Assert.Contains("currentPowerDisplay: 106", screen);
		Assert.False(Details(game).upgradeWindow.accelerationButton.activeSelf);

		game.Back();		// closes the window as its Close button does
		Assert.False(Details(game).upgradeWindow.IsActive());
		Assert.True(Details(game).sideArrows.activeSelf);
		Assert.Contains("carDetailsPane/topBar/label: Car", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void InsufficientPowerOffersAStrongerCarOrTuning()
	{
		FreshGame game = Start();
		// The first two modes and their maps unlocked; Dust Bowl wants 180 power, Canyon Run 150.
		string modes = "";
		for (int m = 0; m < 8; m++)
			modes += m < 2 ? ",10,1000,0,1000,0,1000,0" : ",00,0000,0,0000,0,0000,0";
		game.Static("DataManager", "Instance").chapterDataManager.LoadFromString("-1" + modes);
		game.Call("PlayerData", "AddExp", 300);		// level 2, for the second mode
		game.Tap("ShowSingleAction");
		game.Step(2);
		game.Tap("ClickedAction");		// the first chapter
		game.Step(2);
		game.Tap("ClickedAction", 2);	// Duel
		game.Step(2);
		game.Tap("ClickedAction", 2);	// Dust Bowl
		game.Step(2);
		game.Tap("PlayAction");
		string screen = game.Screen();
		// Rookie's 100 power is short of 180, and so is its top power of 172, so the popup offers
		// another car.
		Assert.Contains("insufficientPowerCurrent: 100", screen);
		Assert.Contains("insufficientPowerDisplay: 180", screen);
		Assert.Contains("insufficientPowerButtonDisplay: Buy", screen);

		game.Tap("InsufficientPowerConfirm");
		screen = game.Screen();
		Assert.Contains("carNameDisplay: Dart", screen);	// the first car whose top power passes 180
		Assert.DoesNotContain("insufficientPower", screen);
		game.Tap("CycleCarPrevAction");		// steps from the car shown
		Assert.Contains("carNameDisplay: Rookie", game.Screen());

		game.Back();
		game.Step(2);
		game.Tap("ClickedAction");		// Canyon Run
		game.Step(2);
		game.Tap("PlayAction");
		// Canyon Run needs 150, within Rookie's top power of 172, so tuning the current car is
		// offered.
		Assert.Contains("insufficientPowerButtonDisplay: Tuning", game.Screen());
		game.Tap("InsufficientPowerConfirm");
		Assert.True(Details(game).upgradeWindow.IsActive());
		// Still the menu scene: confirming did not start the race.
		Assert.Equal("Menu", game.Static("UnityEngine.Application", "loadedLevelName"));
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void PowerAndRaceParamsFollowTheUpgradeLevels()
	{
		FreshGame game = Start();
		dynamic rookie = Car(game, 0);
		Assert.Equal(100, rookie.GetCurrentPower());
		Assert.Equal(172, rookie.GetMaxPower());

		// One acceleration level and two nitro tank levels lift power from 100 to 118; 30 damage
		// from 100 hit points leaves the 70 checked below.
		rookie.Upgrade(rookie.dtData.accelTime);
		rookie.Upgrade(rookie.nitroData.tanks);
		rookie.Upgrade(rookie.nitroData.tanks);
		rookie.ApplyRaceDamage(30);
		dynamic race = rookie.GetCurrentParams();
		Assert.Equal(118, race.power);
		Assert.Equal(7.7f, (float)race.accelTime, 3);
		Assert.Equal(3, race.nitroTanks);
		Assert.Equal(70, race.hitPoints);
		Assert.False(rookie.IsFullyUpgraded());

		// Raises each of the four parameters until it has no next level, after which the car
		// counts as fully upgraded at its top power.
		foreach (dynamic p in new[] { rookie.dtData.accelTime, rookie.dtData.maxSpeed, rookie.nitroData.maxSpeed, rookie.nitroData.tanks })
			while (p.HasNextLevel)
				rookie.Upgrade(p);
		Assert.True(rookie.IsFullyUpgraded());
		Assert.Equal(172, rookie.GetCurrentPower());
	}

	[Fact]
	public void TimersEndInRealTimeAndTheStateIsSaved()
	{
		FreshGame game = Start();
		// End times are written as UTC DateTime ticks, one a minute gone and one five minutes
		// ahead.
		long past = DateTime.UtcNow.AddMinutes(-1).Ticks;
		long future = DateTime.UtcNow.AddMinutes(5).Ticks;
		// Rookie: repair and an acceleration upgrade both over; Dart (owned): repair for five minutes.
		game.Static("DataManager", "Instance").carDataManager.LoadFromString(
			"0;1,1,0,0,60," + past + ",1," + past + ",0,0,0,0,0,0;1,1,0,0,50," + future + ",0,0,0,0,0,0,0,0");
		dynamic rookie = Car(game, 0);
		// Both of Rookie's timers are over, so no delay is left and the acceleration level 1
		// stands.
		Assert.False(rookie.HasRepairDelay());
		Assert.False(rookie.HasUpgradeDelay());
		Assert.Equal(1, rookie.dtData.accelTime.level);
		OpenCar(game);
		Assert.Contains("hitPointsBar/valueDisplay: 100/100", game.Screen());

		game.Tap("CycleCarNextAction");
		game.Step(1);
		string screen = game.Screen();
		// Under five minutes remain by now, so the countdown starts with 4:, and skipping it is
		// priced at 30 VIP.
		Assert.Contains("timeLock/timeDisplay: Repairing\\n4:", screen);	// five minutes on
		Assert.Contains("priceDisplay/priceDisplay: 30 VIP", screen);
		// The second game below sees the state written at this quit: Rookie mended, Dart still
		// repairing at 50, and Dart as the last car chosen.
		game.Quit();

		FreshGame next = Start();
		Assert.Equal(100, Car(next, 0).RemainingPlayerHitpoints);
		Assert.True(Car(next, 1).HasRepairDelay());
		Assert.Equal(50, Car(next, 1).RemainingPlayerHitpoints);
		Assert.Equal("Dart", (string)next.Static("DataManager", "Instance").carDataManager.LastChosen.displayName);
	}

	[Fact]
	public void PlayerLevelsUnlockCarsForFree()
	{
		FreshGame game = Start();
		game.Call("PlayerData", "AddExp", 300);		// level 2
		Assert.True(Car(game, 1).IsUnlocked);
		Assert.False(Car(game, 1).IsOwned);
		Assert.False(Car(game, 2).IsUnlocked);
		// 800 experience in all reaches level 3 and unlocks Comet only.
		game.Call("PlayerData", "AddExp", 500);		// level 3
		Assert.True(Car(game, 2).IsUnlocked);
		Assert.False(Car(game, 3).IsUnlocked);
		// Level unlocks are free: gold and VIP stay at the starting 1000 and 5.
		Assert.Equal(1000, Gold(game));
		Assert.Equal(5, Vip(game));
	}
}
