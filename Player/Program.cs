using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// The console start: loads the game and runs it in real time (30 frames a second) while it reads
/// commands from standard input, one a line:
///   tap NAME [N] | drag NAME DX DY | release | back | pause | resume | wait SECONDS | screen | quit
/// Options: --fast (wait without sleeping; env PLAYER_FAST=1), --prefs FILE (env PLAYER_PREFS,
/// default player.prefs), --cloud FILE (env PLAYER_CLOUD, default player.cloud).
/// </summary>
public static class Program
{
	const string usage = "commands: tap NAME [N], drag NAME DX DY, release, back, pause, resume, wait SECONDS, screen, quit";

	static bool fast;
	static readonly Stopwatch clock = new Stopwatch();

	public static int Main(string[] args)
	{
		fast = Environment.GetEnvironmentVariable("PLAYER_FAST") == "1";
		string prefs = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "player.prefs";
		string cloud = Environment.GetEnvironmentVariable("PLAYER_CLOUD") ?? "player.cloud";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--fast")
				fast = true;
			else if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else if (args[i] == "--cloud" && i + 1 < args.Length)
				cloud = args[++i];
			else
			{
				Console.Error.WriteLine("usage: Player [--fast] [--prefs FILE] [--cloud FILE] < commands\n" + usage);
				return 2;
			}
		}

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		clock.Start();
		Host.Start(prefs, cloud);
		while (!Engine.QuitRequested)
		{
			string line;
			if (!lines.TryTake(out line, fast ? Timeout.Infinite : MillisecondsAhead()))
			{
				if (lines.IsCompleted)
					break;
				Host.Frame();
			}
			else if (!Run(line))
				break;
		}
		Host.Quit();
		return 0;
	}

	/// <summary>
	/// Runs one command; false for quit.
	/// </summary>
	static bool Run(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return true;
		if (Console.IsInputRedirected)
			Console.WriteLine("> " + string.Join(" ", w));
		try
		{
			switch (w[0])
			{
				case "tap": Host.Tap(w[1], w.Length > 2 ? int.Parse(w[2]) : 1); break;
				case "drag": Host.Drag(w[1], Number(w[2]), Number(w[3])); break;
				case "release": Host.Release(); break;
				case "back": Host.Back(); break;
				case "pause": Host.Pause(true); break;
				case "resume": Host.Pause(false); break;
				case "wait": Wait(Number(w[1])); break;
				case "screen": Console.Write(Host.Screen()); break;
				case "quit": return false;
				default: Console.WriteLine("Error: unknown command " + w[0] + "; " + usage); break;
			}
		}
		catch (Exception e) when (e is Host.NoTouchable || e is IndexOutOfRangeException || e is FormatException)
		{
			Console.WriteLine("Error: " + (e is Host.NoTouchable ? e.Message : "bad command: " + line.Trim() + "; " + usage));
		}
		catch (Exception e)
		{
			Console.WriteLine("Error: " + e);
		}
		return true;
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Wait(float seconds)
	{
		if (fast)
		{
			Host.Step(seconds);
			return;
		}
		float end = Time.unscaledTime + seconds - Host.FrameTime / 2;
		while (Time.unscaledTime < end && !Engine.QuitRequested)
		{
			Thread.Sleep(MillisecondsAhead());
			Host.Frame();
		}
	}

	/// <summary>
	/// How far game time is ahead of real time: the wait before the next frame is due.
	/// </summary>
	static int MillisecondsAhead()
	{
		return Math.Max(0, (int)((Time.unscaledTime - clock.Elapsed.TotalSeconds) * 1000));
	}
}
