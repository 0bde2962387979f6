using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The career's chapters and their saved state: the default chapter, mode unlock and new flags,
/// map unlocks, cooldowns and completed goal steps.
/// </summary>
public class ChapterDataManager
{
	const string saveKey = "Chapters";

	private ChapterData[] chapters;
	private int defaultIndex = -1;

	public ChapterDataManager()
	{
		chapters = ChapterContent.Build(this);
		if (PlayerPrefs.HasKey(saveKey))
			LoadFromString(PlayerPrefs.GetString(saveKey));
		else
			Refresh();
	}

	public int Count
	{
		get { return chapters.Length; }
	}

	public ChapterData this[int index]
	{
		get { return chapters[index]; }
	}

	/// <summary>
	/// The chapter picked last; null before any was picked.
	/// </summary>
	public ChapterData Default
	{
		get { return HasDefaultChapter() ? chapters[defaultIndex] : null; }
		set
		{
			defaultIndex = Array.IndexOf(chapters, value);
			Save();
		}
	}

	public bool HasDefaultChapter()
	{
		return defaultIndex >= 0;
	}

	public void Save()
	{
		Refresh();
		PlayerPrefs.SetString(saveKey, GetSaveString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Comma separated: the default chapter index, then for each mode in order its flags
	/// (unlocked, new as "10") followed by, for each of its maps, unlocked and completed steps
	/// ("1100") and the cooldown end in UTC ticks (0 for none).
	/// </summary>
	public string GetSaveString()
	{
		List<string> parts = new List<string>();
		parts.Add(defaultIndex.ToString());
		foreach (ChapterData chapter in chapters)
		{
			foreach (GameModeData mode in chapter.gameModes)
			{
				parts.Add(Flag(mode.isUnlocked) + Flag(mode.isNew));
				foreach (MapData map in mode.maps)
				{
					string flags = Flag(map.isUnlocked);
					foreach (Goal.GoalStep step in map.goal.steps)
						flags += Flag(step.completed);
					parts.Add(flags);
					parts.Add(map.cooldownEnd.Ticks.ToString());
				}
			}
		}
		return string.Join(",", parts.ToArray());
	}

	public void LoadFromString(string save)
	{
		string[] parts = save.Split(',');
		int i = 0;
		defaultIndex = int.Parse(parts[i++]);
		foreach (ChapterData chapter in chapters)
		{
			foreach (GameModeData mode in chapter.gameModes)
			{
				string modeFlags = parts[i++];
				mode.isUnlocked = modeFlags[0] == '1';
				mode.isNew = modeFlags[1] == '1';
				foreach (MapData map in mode.maps)
				{
					string flags = parts[i++];
					map.isUnlocked = flags[0] == '1';
					for (int s = 0; s < map.goal.TotalSteps; s++)
						map.goal.steps[s].completed = flags[s + 1] == '1';
					map.cooldownEnd = new DateTime(long.Parse(parts[i++]), DateTimeKind.Utc);
				}
			}
		}
		Save();
	}

	private void Refresh()
	{
		foreach (ChapterData chapter in chapters)
			chapter.Refresh();
	}

	private static string Flag(bool value)
	{
		return value ? "1" : "0";
	}
}
