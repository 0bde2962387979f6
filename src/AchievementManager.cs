/*
 * Tracks the game's achievements through one shared counter array, so raising a kind's count moves
 * every achievement of that kind at once. Counters are set by recounting trophies over all maps or
 * by adding one no-damage race; each change fires AchievementCompleted for an achievement that
 * just crossed its target, then saves. Claiming collects the rewards of all completed and
 * unclaimed achievements, marks them claimed, saves and fires AchievementsClaimed. The constructor
 * restores counters and claimed flags from PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the achievements, one counter per kind that its achievements share, and hands out their
/// rewards together. Saved to PlayerPrefs as the counters then each claimed flag, comma-separated.
/// </summary>
public class AchievementManager
{
	private const string saveKey = "Achievements";

	public static event Action<AchievementID> AchievementCompleted;
	public static event Action AchievementsClaimed;

	public List<Achievement> achievements;

	/// <summary>
	/// This very array is handed to each Achievement, which reads its progress from it; replacing
	/// the array would cut that link.
	/// </summary>
	private readonly int[] counts = new int[2];		// by Achievement.Kind

	public AchievementManager()
	{
		achievements = new List<Achievement>
		{
			new Achievement(counts, AchievementID.Trophies5, Achievement.Kind.Trophies, "Reach 5 trophies", 5, new Reward(2000, 0, 100)),
			new Achievement(counts, AchievementID.Trophies20, Achievement.Kind.Trophies, "Reach 20 trophies", 20, new Reward(10000, 5, 500)),
			new Achievement(counts, AchievementID.Trophies50, Achievement.Kind.Trophies, "Reach 50 trophies", 50, new Reward(40000, 20, 2000)),
			new Achievement(counts, AchievementID.NoDamageRaces1, Achievement.Kind.NoDamageRaces, "Finish a race without damage", 1, new Reward(1000, 0, 50)),
			new Achievement(counts, AchievementID.NoDamageRaces5, Achievement.Kind.NoDamageRaces, "Finish 5 races without damage", 5, new Reward(5000, 3, 250)),
			new Achievement(counts, AchievementID.NoDamageRaces20, Achievement.Kind.NoDamageRaces, "Finish 20 races without damage", 20, new Reward(20000, 10, 1000)),
		};

		string[] saved = PlayerPrefs.GetString(saveKey, "").Split(',');
		// A save is used only at the exact length, two counters plus six flags, eight entries; an
		// empty preference splits to one entry, so a first run keeps every counter at zero and
		// every flag false.
		if (saved.Length == counts.Length + achievements.Count)
		{
			for (int k = 0; k < counts.Length; k++)
				counts[k] = int.Parse(saved[k]);
			for (int i = 0; i < achievements.Count; i++)
				achievements[i].claimed = saved[counts.Length + i] == "1";
		}
	}

	public int Count
	{
		get { return achievements.Count; }
	}

	/// <summary>
	/// Counts the goal steps completed over every map of every chapter.
	/// </summary>
	public void CheckForTrophies()
	{
		// The count is rebuilt from scratch on each call and set, not added, so it follows the
		// maps' current goal steps.
		int trophies = 0;
		ChapterDataManager chapters = DataManager.Instance.chapterDataManager;
		for (int i = 0; i < chapters.Count; i++)
		{
			foreach (GameModeData mode in chapters[i].gameModes)
			{
				foreach (MapData map in mode.maps)
					trophies += map.goal.CompletedSteps;
			}
		}
		SetProgress(Achievement.Kind.Trophies, trophies);
	}

	public void IncrementNoDamageRaces()
	{
		// Adds one to the current count, so each call stands for one more race.
		SetProgress(Achievement.Kind.NoDamageRaces, counts[(int)Achievement.Kind.NoDamageRaces] + 1);
	}

	public Reward GetTotalUnclaimedReward()
	{
		int gold = 0, vip = 0, exp = 0;
		foreach (Achievement achievement in achievements)
		{
			if (achievement.IsCompleted && !achievement.claimed)
			{
				gold += achievement.reward.Gold;
				vip += achievement.reward.Vip;
				exp += achievement.reward.Exp;
			}
		}
		return new Reward(gold, vip, exp);
	}

	public void MarkRewardsClaimed()
	{
		foreach (Achievement achievement in achievements)
		{
			if (achievement.IsCompleted)
			{
				// Every completed achievement is marked, including ones already claimed, so this
				// must follow a call to GetTotalUnclaimedReward, or those rewards are never
				// counted.
				achievement.claimed = true;
			}
		}
		Save();
		if (AchievementsClaimed != null)
		{
			AchievementsClaimed();
		}
	}

	public bool HasAnyUnclaimed()
	{
		foreach (Achievement achievement in achievements)
		{
			if (achievement.IsCompleted && !achievement.claimed)
			{
				return true;
			}
		}
		return false;
	}

	// AchievementCompleted fires for each achievement of the kind whose target the new count reaches.
	private void SetProgress(Achievement.Kind kind, int value)
	{
		int before = counts[(int)kind];
		counts[(int)kind] = value;
		foreach (Achievement achievement in achievements)
		{
			// Fires only on crossing the target: with the count going from 4 to 21, Trophies5 and
			// Trophies20 fire while Trophies50 does not, and a count already at 5 fires nothing
			// again.
			if (achievement.kind == kind && before < achievement.target && achievement.IsCompleted && AchievementCompleted != null)
			{
				AchievementCompleted(achievement.id);
			}
		}
		Save();
	}

	private void Save()
	{
		// Counters of 7 and 2 with only the first and fourth achievements claimed save as
		// "7,2,1,0,0,1,0,0", the layout the constructor reads back.
		string save = string.Join(",", counts);
		foreach (Achievement achievement in achievements)
		{
			save += achievement.claimed ? ",1" : ",0";
		}
		PlayerPrefs.SetString(saveKey, save);
		PlayerPrefs.Save();
	}
}
