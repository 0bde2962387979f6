/// <summary>
/// The career's content table: two chapters of four modes, three maps a mode. Map costs and goal
/// rewards grow with the mode's place (k = 0..7) and the map's place in its mode (j = 0..2).
/// </summary>
public static class ChapterContent
{
	/// <summary>
	/// One row per mode, read by BuildMode at index k. level is the player level needed, completion
	/// the percent of the previous mode's goal steps needed, and racers the racer count on each of
	/// its maps; goldBase and expBase feed BuildGoal.
	/// </summary>
	class ModeRow
	{
		public GameMode mode;
		public int level, completion, unlockGold, unlockVip, racers, goldBase, expBase;
		/// <summary>
		/// Needs exactly three entries, since BuildGoal reads indexes 0 to 2 for the bronze, silver
		/// and gold steps.
		/// </summary>
		public int[] stepValues;
	}

	/// <summary>
	/// power and level become the map's MapAIData; laps becomes its lapCount.
	/// </summary>
	class MapRow
	{
		public string name;
		public int power, level, laps;
	}

	static readonly string[] chapterNames = { "Rookie Season", "Pro Season" };
	/// <summary>
	/// Paired with chapterNames by index, so both arrays must have the same length. Chapter 2 opens
	/// once PlayerData.Level reaches 4.
	/// </summary>
	static readonly int[] chapterLevels = { 0, 4 };

	// Step values: finishing positions to reach (Classic, Duel, Elimination and their chapter 2
	// pairs Beginner, Standard, Master) or checkpoints to pass (Checkpoints, Expert).
	static readonly ModeRow[] modes =
	{
		new ModeRow { mode = GameMode.Classic,     level = 0, completion = 0,  unlockGold = 0,     unlockVip = 0,  racers = 4, goldBase = 100, expBase = 50,  stepValues = new[] { 3, 2, 1 } },
		new ModeRow { mode = GameMode.Duel,        level = 1, completion = 0,  unlockGold = 0,     unlockVip = 3,  racers = 2, goldBase = 150, expBase = 60,  stepValues = new[] { 2, 1, 1 } },
		new ModeRow { mode = GameMode.Checkpoints, level = 0, completion = 30, unlockGold = 0,     unlockVip = 5,  racers = 4, goldBase = 200, expBase = 80,  stepValues = new[] { 3, 5, 8 } },
		new ModeRow { mode = GameMode.Elimination, level = 3, completion = 0,  unlockGold = 5000,  unlockVip = 0,  racers = 6, goldBase = 250, expBase = 100, stepValues = new[] { 3, 2, 1 } },
		new ModeRow { mode = GameMode.Beginner,    level = 4, completion = 0,  unlockGold = 0,     unlockVip = 10, racers = 4, goldBase = 400, expBase = 150, stepValues = new[] { 3, 2, 1 } },
		new ModeRow { mode = GameMode.Standard,    level = 0, completion = 50, unlockGold = 10000, unlockVip = 0,  racers = 2, goldBase = 500, expBase = 180, stepValues = new[] { 2, 1, 1 } },
		new ModeRow { mode = GameMode.Expert,      level = 7, completion = 0,  unlockGold = 0,     unlockVip = 20, racers = 4, goldBase = 600, expBase = 220, stepValues = new[] { 3, 5, 8 } },
		new ModeRow { mode = GameMode.Master,      level = 0, completion = 50, unlockGold = 30000, unlockVip = 0,  racers = 6, goldBase = 800, expBase = 260, stepValues = new[] { 3, 2, 1 } },
	};

	// Three maps a mode, in the order of the modes above: recommended power and level (zero based), laps.
	static readonly MapRow[] maps =
	{
		new MapRow { name = "Harbor Loop",      power = 100,  level = 0, laps = 1 },
		new MapRow { name = "Old Town",         power = 120,  level = 0, laps = 2 },
		new MapRow { name = "Sunset Bay",       power = 150,  level = 1, laps = 3 },
		new MapRow { name = "Canyon Run",       power = 150,  level = 1, laps = 1 },
		new MapRow { name = "Dust Bowl",        power = 180,  level = 1, laps = 2 },
		new MapRow { name = "Red Rock",         power = 220,  level = 2, laps = 3 },
		new MapRow { name = "Forest Trail",     power = 220,  level = 2, laps = 2 },
		new MapRow { name = "Pine Ridge",       power = 260,  level = 2, laps = 2 },
		new MapRow { name = "Misty Lake",       power = 300,  level = 3, laps = 3 },
		new MapRow { name = "Downtown",         power = 300,  level = 3, laps = 3 },
		new MapRow { name = "Industrial Zone",  power = 350,  level = 3, laps = 3 },
		new MapRow { name = "Night Docks",      power = 400,  level = 4, laps = 3 },
		new MapRow { name = "Coastal Highway",  power = 400,  level = 4, laps = 1 },
		new MapRow { name = "Lighthouse Point", power = 450,  level = 5, laps = 2 },
		new MapRow { name = "Cliffside",        power = 500,  level = 5, laps = 3 },
		new MapRow { name = "Desert Storm",     power = 500,  level = 5, laps = 1 },
		new MapRow { name = "Oasis",            power = 560,  level = 6, laps = 2 },
		new MapRow { name = "Dune Sea",         power = 620,  level = 6, laps = 3 },
		new MapRow { name = "Snow Peak",        power = 620,  level = 7, laps = 2 },
		new MapRow { name = "Glacier Pass",     power = 700,  level = 7, laps = 2 },
		new MapRow { name = "Frozen Lake",      power = 780,  level = 8, laps = 3 },
		new MapRow { name = "Neon City",        power = 800,  level = 8, laps = 3 },
		new MapRow { name = "Skyline",          power = 900,  level = 9, laps = 3 },
		new MapRow { name = "Grand Circuit",    power = 1000, level = 9, laps = 3 },
	};

	/// <summary>
	/// Builds the content in its starting state: the first mode and the first map of every mode unlocked.
	/// </summary>
	public static ChapterData[] Build(ChapterDataManager manager)
	{
		// chapterNames sets the chapter count. Each extra chapter needs four more mode rows and
		// twelve more map rows, or modes[k] and maps[k * 3 + j] run past the tables.
		ChapterData[] chapters = new ChapterData[chapterNames.Length];
		for (int c = 0; c < chapters.Length; c++)
		{
			ChapterData chapter = new ChapterData { displayName = chapterNames[c], levelToUnlock = chapterLevels[c], manager = manager };
			chapter.gameModes = new GameModeData[4];
			// k numbers the modes across chapters: chapter index 1 (Pro Season), mode 2 gives k =
			// 6, Expert.
			for (int m = 0; m < 4; m++)
				chapter.gameModes[m] = BuildMode(chapter, c * 4 + m);
			chapters[c] = chapter;
		}
		return chapters;
	}

	static GameModeData BuildMode(ChapterData chapter, int k)
	{
		ModeRow row = modes[k];
		// Only k = 0 starts unlocked, so Beginner, chapter 2's first mode, starts locked like the
		// rest. ChapterData.GetPreviousModeCompletion gives it 100 as the previous completion,
		// leaving only its level and cost.
		GameModeData mode = new GameModeData
		{
			name = row.mode.ToString(),
			mode = row.mode,
			parent = chapter,
			isUnlocked = k == 0,
			levelToUnlock = row.level,
			previousCompletionToUnlock = row.completion,
			costToUnlock = new Price(row.unlockGold, row.unlockVip),
			maps = new MapData[3]
		};
		for (int j = 0; j < 3; j++)
		{
			// Maps for mode k take rows 3k to 3k + 2: k = 3, j = 1 reads row 10.
			MapRow mapRow = maps[k * 3 + j];
			// Worked for k = 2 (Checkpoints). Unlock costs are free, 1200 gold and 4 VIP. Play
			// costs are 0, 150 and 300 gold. Skip costs are 300 gold, 600 gold and then 1 VIP.
			mode.maps[j] = new MapData
			{
				name = mapRow.name,
				displayName = mapRow.name,
				parent = mode,
				mapAIData = new MapAIData(mapRow.power, mapRow.level),
				lapCount = mapRow.laps,
				racerCount = row.racers,
				isUnlocked = j == 0,
				costToUnlock = j == 0 ? new Price(0, 0) : j == 1 ? new Price(400 * (k + 1), 0) : new Price(0, 2 + k),
				costToPlay = new Price(50 * (k + 1) * j, 0),
				costToSkipDelay = j < 2 ? new Price(100 * (k + 1) * (j + 1), 0) : new Price(0, 1),
				goal = BuildGoal(row, k, j)
			};
		}
		return mode;
	}

	// Bronze, silver and gold steps; the gold step also gives VIP cards.
	static Goal BuildGoal(ModeRow row, int k, int j)
	{
		// Integer maths scales the bases by 1, 1.5 and 2 for j = 0, 1, 2. Classic's second map
		// gets gold 150 and exp 75.
		int gold = row.goldBase * (2 + j) / 2;
		int exp = row.expBase * (2 + j) / 2;
		// Continuing that example, bronze gives 150 gold and 75 exp, silver gives 300 gold and 112
		// exp (75 * 3 / 2 truncated), and gold gives 450 gold and 150 exp. k / 4 makes the VIP
		// reward 1 for chapter 1 modes and 2 for chapter 2 modes.
		Goal.GoalStep[] steps =
		{
			new Goal.GoalStep { value = row.stepValues[0], trophy = GoalTrophy.Bronze, reward = new Reward(gold, 0, exp) },
			new Goal.GoalStep { value = row.stepValues[1], trophy = GoalTrophy.Silver, reward = new Reward(2 * gold, 0, exp * 3 / 2) },
			new Goal.GoalStep { value = row.stepValues[2], trophy = GoalTrophy.Gold, reward = new Reward(3 * gold, 1 + k / 4, 2 * exp) }
		};
		return new Goal(steps);
	}
}
