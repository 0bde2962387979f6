using System;
using System.IO;

// Log swaps Console.Out: no other test may write meanwhile.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test class shares: a temp folder for its preference and cloud files, and fresh games
/// started there.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dir = Directory.CreateTempSubdirectory("game-test-").FullName;

	public void Dispose()
	{
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// A fresh game on these files; by default run past the Loader, which waits out the entry ad (none
	/// is ever ready) and fades.
	/// </summary>
	protected FreshGame Start(string prefs = "test.prefs", bool waitForMenu = true, Action<FreshGame> setUp = null)
	{
		FreshGame game = new FreshGame(Path.Combine(dir, prefs), Path.Combine(dir, "test.cloud"), setUp);
		if (waitForMenu)
			game.Step(8);
		return game;
	}

	/// <summary>
	/// Taps each button in turn, each followed by the pane transition.
	/// </summary>
	protected static void Go(FreshGame game, params string[] buttons)
	{
		foreach (string button in buttons)
		{
			game.Tap(button);
			game.Step(2);
		}
	}

	/// <summary>
	/// What the game and the stand-ins log (billing, toasts, Debug.Log) while the action runs.
	/// </summary>
	protected static string Log(Action action)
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
}
