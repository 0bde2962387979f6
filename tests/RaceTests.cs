/*
 * Drives a fresh game through the race, from the menu into the race scene, to the results screen
 * and the reward claim, then checks the reward rules on race data built by hand. Each test starts
 * with Start and moves the game with Tap, Step, Drag, Release and Back. It reads state through
 * Static, New and dynamic member access, and reads the labels on show through Screen. GoRace and
 * PlayMap walk the menus, and RunToEnd steps the race until RaceData reports it finished. Four of
 * the six tests end by asserting that the game threw no exception.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

/// <summary>
/// The race from the menu to the results and their claim, then the rules it rests on.
/// </summary>
public class RaceTests : GameTest
{
	/// <summary>
	/// Indexes the first chapter's modes; the tests use 0 for the ordinary race, 2 for checkpoints
	/// and 3 for elimination.
	/// </summary>
	static dynamic Mode(FreshGame game, int mode)
	{
		return game.Static("DataManager", "Instance").chapterDataManager[0].gameModes[mode];
	}

	/// <summary>
	/// The stop condition of every race loop here, read from RaceData rather than from the screen.
	/// </summary>
	static bool Finished(FreshGame game)
	{
		return game.Call("RaceData", "IsCurrentFinished");
	}

	// Single player, the first chapter, then PlayMap.
	static void GoRace(FreshGame game, int mode, int map, int nextCar = 0, string play = "PlayAction")
	{
		game.Tap("ShowSingleAction");
		// Each tap is followed by a step, so the next pane is up before the next tap.
		game.Step(2);
		game.Tap("ClickedAction");
		game.Step(2);
		PlayMap(game, mode, map, nextCar, play);
	}

	// From the mode list: mode and map (zero-based), nextCar cars on, play (or PlayAnywayAction).
	static void PlayMap(FreshGame game, int mode, int map, int nextCar = 0, string play = "PlayAction")
	{
		// Tap takes a one-based index, so mode 0 taps the first button; the map list works the
		// same way, as the direct Tap of index 2 for Old Town shows.
		game.Tap("ClickedAction", mode + 1);
		game.Step(2);
		game.Tap("ClickedAction", map + 1);
		game.Step(2);
		// The elimination test passes 3 here to reach the car it buys at index 3.
		for (int i = 0; i < nextCar; i++)
		{
			game.Tap("CycleCarNextAction");
			game.Step(1);
		}
		game.Tap(play);
		game.Step(2);
	}

	// Closes the first race's tutorial and runs out the countdown.
	static void CloseTutorial(FreshGame game)
	{
		game.Tap("ButtonPressed");
		// 3.6 seconds covers the countdown: the first test sees 3 after 0.6 seconds and GO three
		// seconds later.
		game.Step(3.6f);
	}

	// Unlocks Old Town (two laps, 50 gold a race) and tunes the car to its 120 power.
	static void OpenOldTown(FreshGame game)
	{
		Mode(game, 0).maps[1].Unlock();
		dynamic car = game.Static("DataManager", "Instance").carDataManager.LastChosen;
		// The chained assignment puts both the drivetrain and the nitro top speed on level 2.
		car.dtData.maxSpeed.level = car.nitroData.maxSpeed.level = 2;
	}

	// The race's cars by id, as the controller holds them.
	static List<dynamic> Cars(FreshGame game)
	{
		object controller = game.Static("GameController", "instance");
		// The cars field is non-public, so it is read by reflection; the list lets a result's
		// racerID index the car directly.
		FieldInfo cars = controller.GetType().GetField("cars", BindingFlags.NonPublic | BindingFlags.Instance);
		return new List<dynamic>((IEnumerable<object>)cars.GetValue(controller));
	}

	// Runs the race to its end, checking each second; the last screen of the HUD.
	static string RunToEnd(FreshGame game, Action check = null)
	{
		// The screen is taken before each step, so the one returned is the last taken while the
		// race was still on, before the finish overlay replaces the HUD.
		string hud = "";
		// At most 200 one-second steps; the assert below fails the test if the race outlasts them.
		for (int i = 0; i < 200 && !Finished(game); i++)
		{
			hud = game.Screen();
			game.Step(1);
			check?.Invoke();
		}
		Assert.True(Finished(game));
		return hud;
	}

	[Fact]
	public void RaceFromTheMenuPaysTheCostRunsToTheEndAndShowsTheResults()
	{
		FreshGame game = Start();
		OpenOldTown(game);
		GoRace(game, 0, 1);
		// The new game holds 1000 gold, and starting Old Town takes its 50.
		Assert.Equal(1000 - 50, game.Static("PlayerData", "Gold"));
		Assert.Equal("Race", game.Static("UnityEngine.Application", "loadedLevelName"));
		Assert.Contains("Tutorial(Clone)/label", game.Screen());
		game.Tap("ButtonPressed");
		game.Step(0.6f);
		string screen = game.Screen();
		Assert.Contains("countdown/display: 3", screen);
		// The player starts fourth of the four cars.
		Assert.Contains("positionDisplay/display: 4th", screen);
		Assert.Contains("lapDisplay/display: Lap: 1/2", screen);
		game.Step(3);
		Assert.Contains("countdown/display: GO", game.Screen());

		// Each second: the rank counts the cars finished or further on, the lap shown is the half of
		// the distance reached.
		dynamic track = game.Static("TrackController", "instance");
		List<dynamic> cars = Cars(game);
		Assert.Equal(4, cars.Count);
		string hud = RunToEnd(game, () =>
		{
			foreach (dynamic car in cars)
			{
				int ahead = 0;
				foreach (dynamic other in cars)
					ahead += other.finished || (!car.finished && other.distance > car.distance) ? 1 : 0;
				if (!car.finished)
					Assert.Equal(ahead, track.GetRacerPosition(car.id));
				// Progress 0.3 gives 0, the first lap; progress 0.7 gives 1.4, so lap index 1,
				// which the HUD shows as Lap: 2/2.
				Assert.Equal(Math.Min(1, (int)(track.GetRacerProgress(car.id) * 2)), track.GetRacerDisplayLap(car.id));
			}
		});
		float time = game.Static("Timer", "instance").time;
		// The player's finish time lies within one frame of 1/30 second before the timer at the
		// end.
		Assert.InRange((float)cars[0].finishTime, time - 1f / 30, time);
		dynamic data = game.Static("RaceData", "current");
		Assert.Contains("lapDisplay/display: Lap: 2/2", hud);
		Assert.True(data.collectedGold > 0);
		Assert.Contains("collectedGoldDisplay/display: " + data.collectedGold, hud);
		Assert.Contains("raceFinishedOverlay/display: ", game.Screen());

		// Four seconds after the finish the game loads the Menu scene showing the results.
		game.Step(4);
		Assert.Equal("Menu", game.Static("UnityEngine.Application", "loadedLevelName"));
		screen = game.Screen();
		Assert.Contains("resultsPane/topBar/label: Results", screen);
		for (int i = 0; i < 4; i++)
		{
			// Results run in finishing order; racerID indexes both the controller's cars and
			// data.racers.
			dynamic result = data.racerResults[i], car = cars[result.racerID];
			Assert.Contains("resultItems" + i + "/nameLabel: " + data.racers[result.racerID].name, screen);
			// Cars still running at the end are listed as cancelled, and times never go down the
			// list.
			Assert.Equal(!car.finished, result.cancelled);
			if (car.finished)
				Assert.Equal(car.finishTime, result.time);
			Assert.True(i == 0 || result.time >= data.racerResults[i - 1].time);
		}
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void PauseFreezesTheRaceResumeGoesOnAndMenuLeavesIt()
	{
		FreshGame game = Start();
		GoRace(game, 0, 0);
		game.Back();		// paused over the tutorial: its end leaves the HUD and controls off
		game.Tap("ButtonPressed");
		game.Step(1);
		Assert.Contains("pauseWindow/label: Paused", game.Screen());
		// While paused, the swipe control is off and the speed display is hidden.
		Assert.False(game.Static("GameController", "instance").swipeControl.gameObject.activeInHierarchy);
		Assert.DoesNotContain("speedDisplay", game.Screen());
		game.Tap("ResumeAction");
		// After resuming, 5.6 seconds runs out the countdown, and the controls come back on.
		game.Step(5.6f);
		Assert.True(game.Static("GameController", "instance").swipeControl.gameObject.activeInHierarchy);
		dynamic timer = game.Static("Timer", "instance");

		game.Tap("PauseAction");
		float time = timer.time;
		game.Step(2);
		// The timer does not move during the two paused seconds.
		Assert.Equal(time, (float)timer.time);
		Assert.Contains("pauseWindow/label: Paused", game.Screen());
		Assert.False(game.Static("PlayerHUD", "instance").timeDisplay.gameObject.activeInHierarchy);
		game.Tap("ResumeAction");
		game.Step(1);
		Assert.True(timer.time > time + 0.9f);
		Assert.DoesNotContain("Paused", game.Screen());

		// Back toggles the pause: the first press freezes the timer, the second lets it run again.
		game.Back();
		time = timer.time;
		game.Step(1);
		Assert.Equal(time, (float)timer.time);
		Assert.True(game.Static("GameController", "instance").isPaused);
		game.Back();
		game.Step(1);
		Assert.True(timer.time > time);

		game.Tap("PauseAction");
		game.Tap("MenuAction");
		game.Step(2);
		Assert.Equal("Menu", game.Static("UnityEngine.Application", "loadedLevelName"));
		// Leaving from the pause menu must leave time running at normal speed in the menu.
		Assert.Equal(1f, game.Static("UnityEngine.Time", "timeScale"));
		Assert.False(Finished(game));
		Assert.Contains("mainPane/title: Main menu", game.Screen());
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void ContinueClaimsTheRewardThenGoesOnToThePromoPackTheMapListOrTheModeUnlock()
	{
		FreshGame game = Start();
		dynamic map = Mode(game, 0).maps[0];
		GoRace(game, 0, 0);
		CloseTutorial(game);
		// An upward drag of 200 pixels fires nitro; it is held for the whole race so the player
		// wins.
		game.Drag("Swipe", 0, -200);
		RunToEnd(game);
		game.Release();
		game.Step(4);
		dynamic data = game.Static("RaceData", "current");
		Assert.Equal(0, data.racerResults[0].racerID);
		string screen = game.Screen();
		Assert.Contains("congratsObject/label: Congratulations!", screen);
		int gold = 100 + 200 + 300 + data.collectedGold;		// every step of the goal, and the gold picked up
		Assert.Contains("rewardDisplay/goldLabel: " + gold, screen);
		Assert.Contains("rewardDisplay/expLabel: 225", screen);
		Assert.Contains("rewardDisplay/vipLabel: 1", screen);

		game.Tap("ContinueAction");
		game.Step(2);
		Assert.Equal(1000 + gold, game.Static("PlayerData", "Gold"));
		// 225 experience out of the 300 the next level needs.
		Assert.Contains("xpDisplay/display: 225 / 300", game.Screen());
		// The claim starts the map's cooldown and completes all three goal steps.
		Assert.True(map.HasCooldown);
		Assert.Equal(3, map.goal.CompletedSteps);
		dynamic achievements = game.Static("DataManager", "Instance").achievementManager.achievements;
		Assert.Equal(3, achievements[0].progress);		// trophies
		Assert.False(data.playerReceivedAnyDamage);
		Assert.Equal(1, achievements[3].progress);		// races without damage
		Assert.Contains("carDetailsPane/specialOffer", game.Screen());		// the promo pack

		// Again on the same map: no step is paid twice, and no mode can be unlocked: the map list.
		game.Back();
		game.Step(2);
		// Clearing the cooldown lets the same map be raced again at once.
		map.ClearCooldown();
		PlayMap(game, 0, 0);
		game.Step(2);
		RunToEnd(game);
		game.Step(4);
		// A repeat pays only the gold picked up, so the expected total is the gold before the
		// claim plus that gold.
		gold = game.Static("PlayerData", "Gold") + game.Static("RaceData", "current").collectedGold;
		Assert.Contains("rewardDisplay/expLabel: 0", game.Screen());
		game.Tap("ContinueAction");
		game.Step(2);
		Assert.Equal(gold, game.Static("PlayerData", "Gold"));
		Assert.Contains("mapPane/topBar/label: Maps", game.Screen());

		// Old Town's steps level the player up: Duel may be unlocked, back to the mode list.
		OpenOldTown(game);
		// Index 2 in the map list is Old Town, map 1.
		game.Tap("ClickedAction", 2);
		game.Step(2);
		game.Tap("PlayAnywayAction");
		game.Step(4);
		game.Drag("Swipe", 0, -200);
		RunToEnd(game);
		game.Release();
		game.Step(4);
		game.Tap("ContinueAction");
		game.Step(2);
		screen = game.Screen();
		Assert.Contains("levelUpWindow/levelDisplay: Level 2", screen);
		Assert.Contains("gameModePane/topBar/label: Game modes", screen);

		// The steps of a map not raced yet: third place reaches the first, collecting twice pays once,
		// a win then the other two; checkpoint races count the checkpoints passed, whatever the position.
		dynamic carParams = game.Static("DataManager", "Instance").carDataManager.LastChosen.GetCurrentParams();
		// Places the player (id 0) at the given position and shifts the others: with position 2
		// the ids run 1, 2, 0, 3. Only the player's result gets the checkpoints, and every built
		// race has picked up 7 gold.
		Func<dynamic, int, int, dynamic> race = (map, position, checkpoints) =>
		{
			dynamic data = game.New("RaceData", map, game.New("RacePlayerData", "Player", carParams));
			// The array is made with the runtime RaceResult type so it can be assigned to the
			// typed racerResults field.
			Array results = Array.CreateInstance(((object)game.New("RaceResult")).GetType(), data.RacerCount);
			for (int i = 0; i < results.Length; i++)
			{
				dynamic result = game.New("RaceResult");
				result.racerID = i == position ? 0 : i < position ? i + 1 : i;
				result.otherGoalCount = i == position ? checkpoints : 0;
				results.SetValue(result, i);
			}
			data.racerResults = (dynamic)results;
			data.collectedGold = 7;
			return data;
		};
		Func<dynamic, (int, int, int)> sum = r => (r.Gold, r.Vip, r.Exp);
		dynamic sunset = Mode(game, 0).maps[2];
		dynamic third = race(sunset, 2, 0);
		// Third place reaches only the first step: 200 gold plus the 7 picked up, no VIP, 100
		// experience.
		Assert.Equal((200 + 7, 0, 100), sum(third.GetTotalReward()));
		third.MarkRewardAsCollected();
		third.MarkRewardAsCollected();
		// A second collection does not complete another step.
		Assert.Equal(1, sunset.goal.CompletedSteps);
		// A win then pays the two remaining steps (400 + 600 gold, 150 + 200 experience, 1 VIP)
		// and not the first again.
		Assert.Equal((400 + 600 + 7, 1, 150 + 200), sum(race(sunset, 0, 0).GetTotalReward()));
		// Last place on a checkpoint map with 5 checkpoints still reaches two steps.
		Assert.Equal((200 + 400 + 7, 0, 80 + 120), sum(race(Mode(game, 2).maps[0], 3, 5).GetTotalReward()));
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void EliminationAndCheckpointRacesRunTheirOwnRules()
	{
		FreshGame game = Start();
		game.Static("DataManager", "Instance").carDataManager.datas[3].Buy();		// Viper, 340 power
		Mode(game, 2).Unlock();
		Mode(game, 3).Unlock();

		// Elimination: six racers, the last on track out at each fifth of the race, the last standing wins.
		GoRace(game, 3, 0, 3);
		CloseTutorial(game);
		Assert.Contains("eliminationCountdownDisplay/display: Elimination 0:", game.Screen());
		// After 30 seconds one racer is out, leaving five.
		game.Step(30);
		Assert.Contains("(5 racing)", game.Screen());
		RunToEnd(game);
		game.Step(4);
		dynamic data = game.Static("RaceData", "current");
		string screen = game.Screen();
		Assert.Contains("resultItems0/nameLabel: Player", screen);
		for (int i = 1; i < 6; i++)
		{
			Assert.Contains("resultItems" + i + "/valueLabel: Eliminated", screen);
			Assert.True(data.racerResults[i].cancelled);
			// An earlier elimination gives a shorter time, so the times fall down the list.
			Assert.True(i == 1 || data.racerResults[i].time < data.racerResults[i - 1].time);	// the last out first
		}

		// Checkpoints: each one passed adds time; braking all the way, the time runs out before the end.
		game.Tap("ContinueAction");
		game.Step(2);
		game.Back();
		game.Step(2);
		PlayMap(game, 2, 0, 0, "PlayAnywayAction");
		screen = game.Screen();
		// The checkpoint race starts at 0 of 8 checkpoints with 14 seconds left and shows no
		// position.
		Assert.Contains("checkpointDisplay/display: 0/8", screen);
		Assert.Contains("checkpointCountdownDisplay/display: 0:14", screen);
		Assert.DoesNotContain("positionDisplay", screen);
		// A downward drag brakes; held, it keeps the car too slow to reach the end in time.
		game.Drag("Swipe", 0, 200);
		dynamic track = game.Static("TrackController", "instance");
		float left = track.checkpointTimeLeft;
		bool extended = false;
		for (int i = 0; i < 200 && !Finished(game); i++)
		{
			game.Step(0.5f);
			// Any rise of the remaining time between half-second steps means a checkpoint was
			// passed.
			extended |= track.checkpointTimeLeft > left;
			left = track.checkpointTimeLeft;
		}
		game.Release();
		Assert.True(extended);
		Assert.Equal(0f, left);
		Assert.Contains("raceFinishedOverlay/display: Finished", game.Screen());
		game.Step(4);
		data = game.Static("RaceData", "current");
		screen = game.Screen();
		for (int i = 0; i < 4; i++)
			Assert.Contains("resultItems" + i + "/valueLabel: " + data.racerResults[i].otherGoalCount, screen);
		// The player is found by id because its place in the results is not fixed.
		dynamic player = Array.Find((object[])data.racerResults, r => ((dynamic)r).racerID == 0);
		Assert.True(player.cancelled);
		Assert.Equal(1, player.otherGoalCount);
		Assert.Contains("variableLabel: Checkpoints", screen);
		Assert.Contains("goalTiers/goldLabel: 8", screen);
		Assert.DoesNotContain("Congratulations", screen);
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void ASwipeOfAFifthOfTheScreenBrakesUpOrFiresNitroDown()
	{
		FreshGame game = Start();
		GoRace(game, 0, 0);
		CloseTutorial(game);
		// Ten seconds is enough for the player's car to reach top speed.
		game.Step(10);
		dynamic swipe = game.Static("GameController", "instance").swipeControl;
		dynamic car = Cars(game)[0];
		float top = car.drivetrain.maxSpeed;
		Assert.Equal(top, (float)car.drivetrain.speed);
		int shown = int.Parse(game.Static("PlayerHUD", "instance").speedDisplay.display.text);
		// The gauge shows twice the speed, so a top speed of 60 reads 119 or 120.
		Assert.InRange(shown, (int)(top * 2) - 1, (int)(top * 2));		// the gauge reaches the speed

		game.Drag("Swipe", 0, 100);		// short of 144 pixels
		Assert.False(swipe.brake || swipe.nitro);
		game.Drag("Swipe", 0, -100);
		Assert.False(swipe.brake || swipe.nitro);

		game.Drag("Swipe", 0, 200);
		game.Step(3);
		Assert.True(swipe.brake);
		// After three seconds of braking the speed has settled at half the top speed, to two
		// decimal places.
		Assert.Equal(top / 2, (float)car.drivetrain.speed, 2);
		game.Release();
		// Four seconds lets the car recover before the nitro check.
		game.Step(4);

		game.Drag("Swipe", 0, -200);
		game.Step(1);
		Assert.True(swipe.nitro && car.nitro.on && car.drivetrain.speed > top);
		float fill = car.nitro.FillPercent;
		game.Release();
		game.Step(1);
		Assert.False(swipe.nitro || car.nitro.on);
		// Nitro stops when the swipe is released, and its fill then rises again.
		Assert.True(car.nitro.FillPercent > fill);
	}

	[Fact]
	public void ACarOutOfHitPointsIsDestroyedAndEndsTheRaceLast()
	{
		FreshGame game = Start();
		dynamic carData = game.Static("DataManager", "Instance").carDataManager.LastChosen;
		// The damage is applied before the race, and the race is started with PlayAnywayAction.
		carData.ApplyRaceDamage(95);
		GoRace(game, 0, 0, 0, "PlayAnywayAction");
		CloseTutorial(game);
		RunToEnd(game);
		Assert.Contains("raceFinishedOverlay/display: Destroyed", game.Screen());
		Assert.Equal(0, carData.RemainingPlayerHitpoints);
		game.Step(4);
		dynamic data = game.Static("RaceData", "current");
		// The destroyed player is placed last of the four.
		Assert.True(data.racerResults[3].destroyed && data.racerResults[3].racerID == 0);
		Assert.Contains("resultItems3/valueLabel: Destroyed", game.Screen());
		// A destroyed car's reward is only the gold it picked up.
		Assert.Equal(data.collectedGold, data.GetTotalReward().Gold);
	}
}
