/*
 * Plays start-up, options, music, the exit window and the rater on fresh games, each on its own
 * files from GameTest. Persistence is checked by quitting and starting again on the same
 * preference file. Engine statics such as accelerometer support are set in the set-up hook so that
 * they hold before the game starts.
 */
using System;
using Xunit;

/// <summary>
/// The jobs that live in the start: each played through the Player's Host as a person would, on a
/// fresh game with its own preference and cloud files.
/// </summary>
public class PlayerJobTests : GameTest
{
	[Fact]
	public void StartUpCountsTheSessionAndLeavesTheLoaderForTheMenu()
	{
		FreshGame game = Start();

		// The session counter is saved: the second start on the same file reads 2, and it need not
		// wait for the menu.
		Assert.Equal(1, game.Static("SessionInfo", "Session"));
		Assert.Equal("Menu", game.Static("UnityEngine.Application", "loadedLevelName"));
		Assert.False(game.Static("Loader", "IsVisible"));
		string screen = game.Screen();
		Assert.Contains("MenuControl/mainPane/title: Main menu", screen);
		Assert.DoesNotContain("Loader", screen);
		Assert.Equal(0, game.ExceptionCount);
		game.Quit();

		Assert.Equal(2, Start(waitForMenu: false).Static("SessionInfo", "Session"));
	}

	[Fact]
	public void OptionsToggledAreSavedAndLoadedOnTheNextStart()
	{
		// The accelerometer flag is set before each start so that Tilt is the default steering;
		// each tap below moves one option to its next value.
		Action<FreshGame> tilting = g => g.SetStatic("UnityEngine.SystemInfo", "supportsAccelerometer", true);
		FreshGame game = Start(setUp: tilting);
		game.Tap("SettingsAction");
		game.Step(1);
		Assert.Contains("chosenCameraModeDisplay: Normal", game.Screen());
		Assert.Contains("chosenSpeedUnitsDisplay: KMH", game.Screen());
		Assert.Contains("chosenSteeringMethodDisplay: Tilt", game.Screen());

		game.Tap("ChangeCameraAction");
		game.Tap("ChangeUnitAction");
		game.Tap("ChangeSteeringAction");
		Assert.Contains("chosenCameraModeDisplay: Immersive", game.Screen());
		game.Quit();

		FreshGame next = Start(setUp: tilting);
		next.Tap("SettingsAction");
		next.Step(1);
		string screen = next.Screen();
		Assert.Contains("chosenCameraModeDisplay: Immersive", screen);
		Assert.Contains("chosenSpeedUnitsDisplay: MPH", screen);
		Assert.Contains("chosenSteeringMethodDisplay: Buttons", screen);
		Assert.Equal(0, next.ExceptionCount);
	}

	[Fact]
	public void MusicFollowsTheVolumeAndFadesOnRace()
	{
		FreshGame game = Start();
		dynamic source = game.Static("MenuControl", "instance").musicController.source;
		Assert.True(source.isPlaying);
		// Music starts at volume 0.75 and follows MusicVolume when it changes.
		Assert.Equal(0.75f, (float)source.volume, 3);

		game.SetStatic("Options", "MusicVolume", 0.5f);
		Assert.Contains("musicController/source: " + source.clip.name + ", volume 0.5", game.Screen());

		// Single player, the first chapter, mode and map, then race with the car.
		foreach (string button in new[] { "ShowSingleAction", "ClickedAction", "ClickedAction", "ClickedAction" })
		{
			game.Tap(button);
			game.Step(1);
		}
		// Tapping play starts the fade at once, and the race scene is loaded a second later.
		game.Tap("PlayAction");
		Assert.True(source.volume < 0.5f);
		game.Step(1);
		Assert.Equal("Race", game.Static("UnityEngine.Application", "loadedLevelName"));
		Assert.Equal(0, game.ExceptionCount);
	}

	[Fact]
	public void BackOnTheMainPaneOpensTheExitWindow()
	{
		FreshGame game = Start();
		Assert.DoesNotContain("Quit the game?", game.Screen());

		game.Back();
		Assert.Contains("MenuControl/exitWindow/label: Quit the game?", game.Screen());
		// Back toggles the exit window closed; HideExitWindow also closes it, and QuitAction asks
		// the engine to quit.
		game.Back();
		Assert.DoesNotContain("Quit the game?", game.Screen());
		game.Back();
		game.Tap("HideExitWindow");
		Assert.DoesNotContain("Quit the game?", game.Screen());

		game.Back();
		game.Tap("QuitAction");
		Assert.True(game.Static("UnityEngine.Engine", "QuitRequested"));
	}

	[Fact]
	public void AFinishedRaceShowsTheRaterFromTheSecondSessionOnWhenThePlayerHasPlayedEnough()
	{
		// The first race on a new player's first map; back to the menu after the rater's thresholds
		// of games played and won are passed.
		Func<FreshGame, string> raceLog = game =>
		{
			Go(game, "ShowSingleAction", "ClickedAction", "ClickedAction", "ClickedAction", "PlayAction", "ButtonPressed");
			// Steps up to 200 seconds until the race reports finished, then adds games and a win
			// so that the rater's thresholds are passed before the results show.
			for (int i = 0; i < 200 && !game.Call("RaceData", "IsCurrentFinished"); i++)
				game.Step(1);
			for (int i = 0; i < 3; i++)
				game.Call("SessionInfo", "AddGameCount");
			game.Call("SessionInfo", "AddGameBalance");
			string log = Log(() => game.Step(4));
			Assert.Contains("resultsPane/topBar/label: Results", game.Screen());
			return log;
		};
		// A new preference file is the first session, so no rater shows; one quit on test.prefs
		// makes the next start the second session, where it shows.
		Assert.DoesNotContain("ShowRaterWindow", raceLog(Start("first.prefs")));

		Start().Quit();
		Assert.Contains("+++ ShowRaterWindow", raceLog(Start()));
	}
}
