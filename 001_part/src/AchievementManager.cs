using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the achievements, updates their progress and hands out their rewards together. Progress
/// and claimed flags are saved to PlayerPrefs as "progress,claimed" pairs joined by ';'.
/// </summary>
public class AchievementManager
{
	private const string saveKey = "Achievements";

	public static event Action<AchievementID> AchievementCompleted;
	public static event Action AchievementsClaimed;

	public List<Achievement> achievements = new List<Achievement>
	{
		new Achievement(AchievementID.Trophies5, Achievement.Kind.Trophies, "Reach 5 trophies", 5, new Reward(2000, 0, 100)),
		new Achievement(AchievementID.Trophies20, Achievement.Kind.Trophies, "Reach 20 trophies", 20, new Reward(10000, 5, 500)),
		new Achievement(AchievementID.Trophies50, Achievement.Kind.Trophies, "Reach 50 trophies", 50, new Reward(40000, 20, 2000)),
		new Achievement(AchievementID.NoDamageRaces1, Achievement.Kind.NoDamageRaces, "Finish a race without damage", 1, new Reward(1000, 0, 50)),
		new Achievement(AchievementID.NoDamageRaces5, Achievement.Kind.NoDamageRaces, "Finish 5 races without damage", 5, new Reward(5000, 3, 250)),
		new Achievement(AchievementID.NoDamageRaces20, Achievement.Kind.NoDamageRaces, "Finish 20 races without damage", 20, new Reward(20000, 10, 1000)),
	};

	public AchievementManager()
	{
		string[] saved = PlayerPrefs.GetString(saveKey, "").Split(';');
		for (int i = 0; i < achievements.Count && i < saved.Length; i++)
		{
			string[] fields = saved[i].Split(',');
			if (fields.Length == 2)
			{
				achievements[i].progress = int.Parse(fields[0]);
				achievements[i].claimed = fields[1] == "1";
			}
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
		foreach (Achievement achievement in achievements)
		{
			if (achievement.kind == Achievement.Kind.NoDamageRaces)
			{
				SetProgress(Achievement.Kind.NoDamageRaces, achievement.progress + 1);
				return;
			}
		}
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

	// Every achievement of a kind holds the same count; AchievementCompleted fires when a target is reached.
	private void SetProgress(Achievement.Kind kind, int value)
	{
		foreach (Achievement achievement in achievements)
		{
			if (achievement.kind == kind)
			{
				bool wasCompleted = achievement.IsCompleted;
				achievement.progress = value;
				if (!wasCompleted && achievement.IsCompleted && AchievementCompleted != null)
				{
					AchievementCompleted(achievement.id);
				}
			}
		}
		Save();
	}

	private void Save()
	{
		string[] entries = new string[achievements.Count];
		for (int i = 0; i < entries.Length; i++)
		{
			entries[i] = achievements[i].progress + "," + (achievements[i].claimed ? "1" : "0");
		}
		PlayerPrefs.SetString(saveKey, string.Join(";", entries));
		PlayerPrefs.Save();
	}
}
