using System.Linq;

/// <summary>
/// A chapter of four game modes; it opens at levelToUnlock.
/// </summary>
public class ChapterData
{
	public string displayName;
	public int levelToUnlock;
	public GameModeData[] gameModes;
	/// <summary>Completed goal steps of the chapter in percent; set by Refresh.</summary>
	public int percentComplete;

	internal ChapterDataManager manager;

	public bool isUnlocked
	{
		get { return PlayerData.Level >= levelToUnlock; }
	}

	public int ModeCount
	{
		get { return gameModes.Length; }
	}

	/// <summary>
	/// Recomputes the completion percentages of the chapter and its modes from the completed steps.
	/// </summary>
	public void Refresh()
	{
		int chapterDone = 0;
		int chapterTotal = 0;
		foreach (GameModeData mode in gameModes)
		{
			int done = 0;
			int total = 0;
			foreach (MapData map in mode.maps)
			{
				done += map.goal.CompletedSteps;
				total += map.goal.TotalSteps;
			}
			mode.percentComplete = done * 100 / total;
			chapterDone += done;
			chapterTotal += total;
		}
		percentComplete = chapterDone * 100 / chapterTotal;
	}

	/// <summary>
	/// The last unlocked mode; null when none is.
	/// </summary>
	public GameModeData GetLastUnlockedMode()
	{
		return gameModes.LastOrDefault(mode => mode.isUnlocked);
	}

	/// <summary>
	/// Completion of the mode before the given one; 100 for the chapter's first mode.
	/// </summary>
	public int GetPreviousModeCompletion(GameModeData mode)
	{
		int index = System.Array.IndexOf(gameModes, mode);
		return index > 0 ? gameModes[index - 1].percentComplete : 100;
	}

	/// <summary>
	/// Whether a locked mode meets its level and completion conditions at the given level.
	/// </summary>
	public bool CanUnlockAnyModes(int level)
	{
		foreach (GameModeData mode in gameModes)
		{
			if (!mode.isUnlocked && mode.levelToUnlock <= level && mode.previousCompletionToUnlock <= GetPreviousModeCompletion(mode))
				return true;
		}
		return false;
	}
}
