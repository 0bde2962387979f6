/*
 * Drives the career through fresh games, checking what Screen prints and the PlayerData totals.
 * Progress is written with a map's Save, the game is quit, and a new Start on the same preference
 * file reads it back. Chapters, modes and maps are dynamic objects reached from the game's
 * DataManager. The later tests call the rules directly: spending, the XP table, completion
 * percentages and cooldown times. Most UI tests end by checking that no game callback threw.
 */
using System;
using System.Reflection;
using Xunit;

/// <summary>
/// The career and the player's progress through the Player's Host: chapters to maps, mode
/// unlocks, the cooldown skip, level-ups and the cloud save; then the rules they rest on.
/// </summary>
public class CareerTests : GameTest
{
	/// <summary>
	/// Reads the chapter list from the DataManager of this game's own load context; indexing it
	/// gives chapters, whose gameModes hold maps.
	/// </summary>
	static dynamic Chapters(FreshGame game)
	{
		return game.Static("DataManager", "Instance").chapterDataManager;
	}

	/// <summary>
	/// Price lives in the game's load context, so it is built by name through New from a gold and a
	/// VIP amount.
	/// </summary>
	static dynamic Price(FreshGame game, int gold, int vip)
	{
		return game.New("Price", gold, vip);
	}

	[Fact]
	public void CareerGoesFromChapterThroughModeToTheMapListWithCompletion()
	{
		// Marks one goal step of the first map and saves it, then quits so that the next Start
		// reads the progress from the same preference file.
		FreshGame before = Start();
		dynamic harbor = Chapters(before)[0].gameModes[0].maps[0];
		harbor.goal.steps[0].completed = true;
		harbor.Save();
		before.Quit();

		FreshGame game = Start();
		Go(game, "ShowSingleAction");
		string chapters = game.Screen();
		// Percentages are rounded down: 1 of 36 steps is 2.8%, shown as 2%.
		Assert.Contains("chapterDisplays0/chapterNameDisplay: Rookie Season", chapters);
		Assert.Contains("chapterDisplays0/completionDisplay: 2%", chapters);		// 1 step of 36
		Assert.Contains("chapterDisplays1/chapterNameDisplay: Pro Season", chapters);

		Go(game, "ClickedAction");
		string modes = game.Screen();
		Assert.Contains("ModeDisplay(Clone)/percentDisplay: 11%", modes);		// 1 of 9
		Assert.Contains("ModeDisplay(Clone)/modeNameDisplay: Elimination", modes);
		// The lock shows one above the internal level: Duel opens at level 1, shown as 2.
		Assert.Contains("ModeLock(Clone)/levelDisplay: 2", modes);
		Assert.Contains("ModeCompletionLock(Clone)/display: GET 30%", modes);

		Go(game, "ClickedAction");
		string maps = game.Screen();
		Assert.Contains("MenuControl/mapPane/topBar/label: Maps", maps);
		// The first map has three steps, so the one step saved gives 33%; other maps show their
		// gold or VIP price.
		Assert.Contains("MapDisplay(Clone)/completionDisplay: 33%", maps);
		Assert.Contains("MapDisplay(Clone)/statusDisplay: Locked: 400 Gold", maps);
		Assert.Contains("MapDisplay(Clone)/statusDisplay: Locked: 2 VIP", maps);
		Assert.Equal(0, game.ExceptionCount);
		game.Quit();

		// The chapter picked is remembered: single player now opens its modes.
		FreshGame next = Start();
		Go(next, "ShowSingleAction");
		Assert.Contains("gameModePane/topBar/label: Game modes", next.Screen());
	}

	[Fact]
	public void ModeLockedByLevelOpensWithItsAnimationOnceTheLevelIsReached()
	{
		FreshGame game = Start();
		// 300 XP reaches level 1, Duel's unlock level; CloseAction dismisses what the level-up
		// opened before navigating.
		game.Call("PlayerData", "AddExp", 300);
		game.Tap("CloseAction");

		game.Tap("ShowSingleAction");
		game.Step(2);
		game.Tap("ClickedAction");
		// After 0.2 s the unlock animation is still running and the old lock is still listed;
		// after 2 more seconds it is gone.
		game.Step(0.2f);
		dynamic duel = Chapters(game)[0].gameModes[1];
		Assert.True(duel.isUnlocked);
		Assert.True(duel.isNew);
		Assert.Contains("ModeLock(Clone)/levelDisplay: 2", game.Screen());		// lifting off
		game.Step(2);
		string modes = game.Screen();
		Assert.DoesNotContain("levelDisplay: 2", modes);
		Assert.Contains("ModeLock(Clone)/levelDisplay: 4", modes);		// Elimination stays locked

		game.Tap("ClickedAction", 2);
		game.Step(2);
		Assert.Contains("nameDisplay: Canyon Run", game.Screen());
		// Opening the mode clears its new flag.
		Assert.False(duel.isNew);
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void LevelUpThroughARewardShowsTheWindowAndItsCloseRefreshesTheModes()
	{
		FreshGame game = Start();
		Go(game, "ShowSingleAction");
		Go(game, "ClickedAction");
		Assert.DoesNotContain("Level 2", game.Screen());

		// 250 gold and 1 VIP on the starting 1 000 and 5 give the 1 250 and 6 shown; 350 XP passes
		// the 300 threshold, so the level is 1 and 800 is the next threshold.
		game.Call("PlayerData", "AddReward", game.New("Reward", 250, 1, 350));
		game.Step(2);
		string screen = game.Screen();
		Assert.Contains("levelUpWindow/levelDisplay: Level 2", screen);
		Assert.Contains("goldDisplay/display: 1 250", screen);
		Assert.Contains("vipDisplay/display: 6", screen);
		Assert.Contains("levelDisplay/display: 2", screen);
		Assert.Contains("xpDisplay/display: 350 / 800", screen);
		dynamic duel = Chapters(game)[0].gameModes[1];
		Assert.False(duel.isUnlocked);		// the mode list waits for the window

		// Closing the window is what refreshes the modes, so Duel unlocks only here.
		game.Tap("CloseAction");
		Assert.DoesNotContain("Level 2", game.Screen());
		Assert.True(duel.isUnlocked);
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void ModeUnlocksForItsPriceAfterTheSpendPopup()
	{
		FreshGame game = Start();
		Go(game, "ShowSingleAction");
		Go(game, "ClickedAction");

		game.Tap("ClickedAction", 4);		// Elimination: 5 000 gold
		Assert.Contains("PopupInsufficientFunds(Clone)/goldGroup: Not enough gold", game.Screen());
		Assert.Contains("pay gold3: not paid", Log(() => game.Tap("ConfirmAction")));	// the biggest gold pack

		game.Tap("ClickedAction", 2);		// Duel: 3 VIP
		string popup = game.Screen();
		Assert.Contains("PopupSpend(Clone)/firstPriceDisplay: 3", popup);
		Assert.Contains("PopupSpend(Clone)/tapActionDisplay: UNLOCK", popup);
		// Confirming pays 3 VIP from the starting 5, leaving the 2 checked below, and unlocks the
		// mode.
		game.Tap("ConfirmAction");
		game.Step(2);
		dynamic duel = Chapters(game)[0].gameModes[1];
		Assert.True(duel.isUnlocked);
		Assert.Equal(2, game.Static("PlayerData", "Vip"));
		string modes = game.Screen();
		Assert.Contains("vipDisplay/display: 2", modes);
		Assert.DoesNotContain("priceDisplay: 3", modes);
		Assert.DoesNotContain("PopupSpend", modes);
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void MapOnCooldownOffersTheSkipAndConfirmPaysAndClearsIt()
	{
		FreshGame game = Start();
		dynamic harbor = Chapters(game)[0].gameModes[0].maps[0];
		harbor.StartCooldown();		// as a claimed race does
		harbor.Save();
		Go(game, "ShowSingleAction");
		Go(game, "ClickedAction");
		Go(game, "ClickedAction");
		// While the cooldown runs, the map list shows the time left instead of racing.
		Assert.Contains("MapDisplay(Clone)/statusDisplay: Ready in ", game.Screen());

		game.Tap("ClickedAction");
		string popup = game.Screen();
		Assert.Contains("PopupSpend(Clone)/tapActionDisplay: SKIP", popup);
		Assert.Contains("PopupSpend(Clone)/firstPriceDisplay: 100", popup);
		// The skip costs 100 gold: 1 000 − 100 leaves 900, and the cooldown is cleared.
		game.Tap("ConfirmAction");
		game.Step(2);
		Assert.False(harbor.HasCooldown);
		Assert.Equal(900, game.Static("PlayerData", "Gold"));
		Assert.DoesNotContain("Ready in", game.Screen());

		Go(game, "ClickedAction");		// now it races
		Assert.Contains("carDetailsPane/topBar/label: Car", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void CloudSaveRestoresTheSamePlayerAndANewInstallAdoptsIt()
	{
		FreshGame game = Start();
		dynamic data = game.Static("DataManager", "Instance");
		// Makes every saved part differ from a fresh start: 1 500 gold and 7 VIP, premium, an
		// unlocked map, a step, a cooldown, the default chapter, a chosen car and a running promo
		// pack.
		game.Call("PlayerData", "AddReward", game.New("Reward", 500, 2, 900));
		game.Call("PlayerData", "SetPremium");
		dynamic classic = Chapters(game)[0].gameModes[0];
		classic.maps[1].Unlock();
		classic.maps[0].goal.steps[1].completed = true;
		classic.maps[0].StartCooldown();
		classic.maps[0].Save();
		Chapters(game).Default = Chapters(game)[1];
		data.carDataManager[1].Unlock();
		data.carDataManager.LastChosen = data.carDataManager[1];
		data.promoPackManager.StartNewPack();
		string save = game.Call("Global", "GetCloudSave");
		Assert.Equal(4, save.Split('|').Length);

		// Changes made after the save is taken; loading must undo all of them, so a save taken
		// again matches the first exactly.
		Assert.True(game.Call("PlayerData", "TrySpendingResources", Price(game, 1000, 1)));
		classic.maps[2].Unlock();
		data.carDataManager.LastChosen = data.carDataManager[0];
		game.Call("Global", "LoadCloudSave", save);
		Assert.Equal(save, game.Call("Global", "GetCloudSave"));
		Assert.Equal(1500, game.Static("PlayerData", "Gold"));
		Assert.False(classic.maps[2].isUnlocked);
		Assert.True(classic.maps[0].HasCooldown);
		game.Pause(true);		// the home button uploads

		// A second preference file sharing the same cloud file stands for a new install; it starts
		// from the uploaded save rather than as a new player.
		FreshGame install = Start("other.prefs");
		Assert.Equal(save, install.Call("Global", "GetCloudSave"));
		Assert.True(install.Call("PlayerData", "IsPremium"));
		Assert.Contains("goldDisplay/display: 1 500", install.Screen());
		Assert.Equal(0, install.ExceptionCount);
	}

	[Fact]
	public void SpendingTakesBothPartsOnlyWhenAffordableAndReportsTheShortOnes()
	{
		FreshGame game = Start();		// 1 000 gold, 5 VIP
		int goldShort = 0, vipShort = 0;
		Type player = game.Type("PlayerData");
		// The events belong to the game's load context, so handlers are attached by reflection;
		// CreateDelegate binds each lambda's closure target and method to the event's own handler
		// type.
		Action gold = () => goldShort++, vip = () => vipShort++;
		foreach (Action a in new[] { gold, vip })
		{
			EventInfo e = player.GetEvent(a == gold ? "InsufficientGoldEvent" : "InsufficientVipEvent");
			e.AddEventHandler(null, Delegate.CreateDelegate(e.EventHandlerType, a.Target, a.Method));
		}
		Func<int, int, bool> can = (g, v) => game.Call("PlayerData", "CanSpendResources", Price(game, g, v));
		Func<int, int, bool> spend = (g, v) => game.Call("PlayerData", "TrySpendingResources", Price(game, g, v));

		// Checks are inclusive: exactly 1 000 gold and 5 VIP is affordable, and one more of either
		// is not.
		Assert.True(can(1000, 5));
		Assert.False(can(1001, 0));
		Assert.False(can(0, 6));

		// A failed spend raises the event of each part that is short and takes nothing: 1 001 is
		// short on gold only, 2 000 and 9 are short on both.
		Assert.False(spend(1001, 1));
		Assert.Equal((1, 0), (goldShort, vipShort));
		Assert.False(spend(10, 6));
		Assert.Equal((1, 1), (goldShort, vipShort));
		Assert.False(spend(2000, 9));
		Assert.Equal((2, 2), (goldShort, vipShort));
		Assert.Equal(1000, game.Static("PlayerData", "Gold"));
		Assert.Equal(5, game.Static("PlayerData", "Vip"));

		// Spending exactly everything succeeds, raises no event and leaves zero of each.
		Assert.True(spend(1000, 5));
		Assert.Equal((2, 2), (goldShort, vipShort));
		Assert.Equal(0, game.Static("PlayerData", "Gold"));
		Assert.Equal(0, game.Static("PlayerData", "Vip"));
	}

	[Fact]
	public void LevelsFollowTheXpTableAndProgressRunsWithinTheLevel()
	{
		FreshGame game = Start();
		Func<string, dynamic> get = m => game.Static("PlayerData", m);
		Assert.Equal(0, get("Level"));
		// NextLevelXP is the total XP at which the next level starts, not the XP left to earn.
		Assert.Equal(300, game.Call("PlayerData", "NextLevelXP"));

		game.Call("PlayerData", "AddExp", 150);
		// LevelProgress is XP past the current level's threshold over the span to the next: 150 /
		// 300 = 0.5.
		Assert.Equal(0.5f, (float)get("LevelProgress"), 3);
		game.Call("PlayerData", "AddExp", 150);
		Assert.Equal(1, get("Level"));
		Assert.Equal(800, game.Call("PlayerData", "NextLevelXP"));
		Assert.Equal(0f, (float)get("LevelProgress"), 3);

		game.Call("PlayerData", "AddExp", 1300);		// 1 600: past two thresholds at once
		Assert.Equal(3, get("Level"));
		// Level 3 starts at 1 500 and level 4 at 2 400, so 1 600 XP gives (1 600 − 1 500) / 900;
		// the window shows the level plus one.
		Assert.Equal(100f / 900, (float)get("LevelProgress"), 3);
		Assert.Contains("levelUpWindow/levelDisplay: Level 4", game.Screen());

		// Gold comes first and XP third; 799 XP is under the 800 threshold, so the level drops
		// from 3 to 1, and GetSaveString gives back the same string.
		game.Call("PlayerData", "Load", "10,2,799,0");		// a save with less XP takes the level back
		Assert.Equal(1, get("Level"));
		Assert.Equal(10, get("Gold"));
		Assert.Equal("10,2,799,0", game.Call("PlayerData", "GetSaveString"));
	}

	[Fact]
	public void CompletionComesFromCompletedStepsAndOpensTheModesAfter()
	{
		FreshGame game = Start();
		dynamic chapter = Chapters(game)[0];
		dynamic classic = chapter.gameModes[0], duel = chapter.gameModes[1];
		foreach (dynamic step in classic.maps[0].goal.steps)
			step.completed = true;
		classic.maps[1].goal.steps[0].completed = true;
		// The step flags were set directly, so Refresh is called to recompute the percentages from
		// them.
		chapter.Refresh();
		Assert.Equal(44, classic.percentComplete);		// 4 of 9
		Assert.Equal(11, chapter.percentComplete);		// 4 of 36
		// GetPreviousModeCompletion gives the completion of the mode before the one passed; for
		// the first mode it is 100.
		Assert.Equal(100, chapter.GetPreviousModeCompletion(classic));
		Assert.Equal(44, chapter.GetPreviousModeCompletion(duel));
		// Gold still to collect comes from the steps not yet completed; the fully completed first
		// map has no XP left.
		Assert.Equal(750, classic.maps[1].GetCollectableGold());		// silver and gold steps left
		Assert.Equal(0, classic.maps[0].GetCollectableExp());

		// Duel opens at level 1; Checkpoints after 30% of Duel.
		Assert.False(chapter.CanUnlockAnyModes(0));
		// CanUnlockAnyModes takes a player level and tells whether a locked mode meets both its
		// level and its previous mode's completion.
		Assert.True(chapter.CanUnlockAnyModes(1));
		duel.Unlock();
		Assert.False(chapter.CanUnlockAnyModes(2));		// Elimination waits for level 3
		foreach (dynamic step in duel.maps[0].goal.steps)
			step.completed = true;
		chapter.Refresh();
		// Completing Duel's first map gives it 3 of 9 steps, 33%, over the 30% Checkpoints needs,
		// so a mode can open even at level 0.
		Assert.True(chapter.CanUnlockAnyModes(0));
		Assert.Same(duel, chapter.GetLastUnlockedMode());
		Assert.Same(classic.maps[0], classic.GetLastUnlockedMap());
	}

	[Fact]
	public void CooldownsRunInRealTimeAndEndAtTheirSavedTime()
	{
		FreshGame game = Start();
		dynamic chapters = Chapters(game);
		dynamic map = chapters[1].gameModes[3].maps[2];		// the last map of the save
		map.StartCooldown();
		map.Save();
		// The cooldown lasts about 20 seconds; the range allows for the time that passes between
		// starting it and reading it.
		Assert.InRange((int)map.CooldownSecondsLeft, 19, 20);

		// The chapter save string ends with this map's cooldown end time in UTC ticks; setting it
		// to one second ago and loading makes the cooldown already over.
		string[] parts = chapters.GetSaveString().Split(',');
		parts[parts.Length - 1] = DateTime.UtcNow.AddSeconds(-1).Ticks.ToString();
		chapters.LoadFromString(string.Join(",", parts));
		Assert.False(map.HasCooldown);
		Assert.Equal(0, map.CooldownSecondsLeft);
	}
}
