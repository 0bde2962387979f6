using UnityEngine;
using EventExtensions;

/// <summary>
/// The player's gold, VIP cards, experience and level. Every change fires ChangedEvent and is saved
/// to PlayerPrefs at once.
/// </summary>
public static class PlayerData
{
	const string saveKey = "PlayerData";
	const int startGold = 1000;
	const int startVip = 5;

	public static event EventDelegate ChangedEvent;
	public static event EventDelegate InsufficientGoldEvent;
	public static event EventDelegate InsufficientVipEvent;

	public static int Gold { get; private set; }
	public static int Vip { get; private set; }
	/// <summary>Total experience gathered since the start.</summary>
	public static int Xp { get; private set; }
	/// <summary>Zero based; shown as Level + 1.</summary>
	public static int Level { get; private set; }
	private static bool premium;

	/// <summary>
	/// Progress from the current level's threshold to the next one, 0..1.
	/// </summary>
	public static float LevelProgress
	{
		get
		{
			int start = LevelXP(Level);
			return (float) (Xp - start) / (NextLevelXP() - start);
		}
	}

	/// <summary>
	/// The total experience the next level needs.
	/// </summary>
	public static int NextLevelXP()
	{
		return LevelXP(Level + 1);
	}

	// The XP table: level n (zero based) starts at 100 * n * (n + 2): 0, 300, 800, 1500, 2400...
	private static int LevelXP(int level)
	{
		return 100 * level * (level + 2);
	}

	public static void AddGold(int amount)
	{
		Gold += amount;
		Changed();
	}

	public static void AddVip(int amount)
	{
		Vip += amount;
		Changed();
	}

	public static void AddExp(int amount)
	{
		Xp += amount;
		Changed();
	}

	public static void AddReward(Reward reward)
	{
		Gold += reward.Gold;
		Vip += reward.Vip;
		Xp += reward.Exp;
		Changed();
	}

	public static bool CanSpendResources(Price price)
	{
		return price.Gold <= Gold && price.Vip <= Vip;
	}

	/// <summary>
	/// Spends the price only when both parts are affordable; otherwise reports the short parts.
	/// </summary>
	public static bool TrySpendingResources(Price price)
	{
		if (price.Gold > Gold)
			InsufficientGoldEvent.Fire();
		if (price.Vip > Vip)
			InsufficientVipEvent.Fire();
		if (!CanSpendResources(price))
			return false;

		Gold -= price.Gold;
		Vip -= price.Vip;
		Changed();
		return true;
	}

	public static bool IsPremium()
	{
		return premium;
	}

	public static void SetPremium()
	{
		premium = true;
		Changed();
	}

	public static void Load()
	{
		Load(PlayerPrefs.HasKey(saveKey) ? PlayerPrefs.GetString(saveKey) : null);
	}

	/// <summary>
	/// Adopts a save string (gold, VIP, XP, premium); null or empty starts a new player.
	/// </summary>
	public static void Load(string save)
	{
		Gold = startGold;
		Vip = startVip;
		Xp = 0;
		premium = false;
		if (!string.IsNullOrEmpty(save))
		{
			string[] parts = save.Split(',');
			Gold = int.Parse(parts[0]);
			Vip = int.Parse(parts[1]);
			Xp = int.Parse(parts[2]);
			premium = parts[3] == "1";
		}
		Changed();
	}

	public static string GetSaveString()
	{
		return Gold + "," + Vip + "," + Xp + "," + (premium ? "1" : "0");
	}

	private static void Changed()
	{
		while (Xp >= NextLevelXP())
			Level++;
		while (Level > 0 && Xp < LevelXP(Level))
			Level--;

		PlayerPrefs.SetString(saveKey, GetSaveString());
		PlayerPrefs.Save();
		ChangedEvent.Fire();
	}
}
