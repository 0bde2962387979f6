using System;
using UnityEngine;

/// <summary>
/// One car: its content (set by CarDataManager from its table) and the player's state of it
/// (unlocked, owned, new, colour, upgrade levels, hit points, repair and upgrade timers).
/// Timers run in real time; every change is saved through the manager.
/// </summary>
public class CarData : MonoBehaviour
{
	public class DrivetrainData
	{
		public DataProperty accelTime;
		public DataProperty maxSpeed;
	}

	public class NitroData
	{
		public DataProperty maxSpeed;
		public DataProperty tanks;
	}

	const int upgradeSeconds = 10;
	const int repairGoldPerPoint = 5;
	const int maxRepairSeconds = 30;
	const int skipSecondsPerVip = 10;

	public CarModel model;
	public string displayName;
	public int unlockLevel;		// zero-based player level that unlocks the car for free
	public Price unlockCost;	// unlocks and buys the car before that level
	public Price buyCost;
	public int basePower;
	public int powerPerLevel;

	public DataProperty hitPoints;	// CurrentValue is the maximum
	public DrivetrainData dtData = new DrivetrainData();
	public NitroData nitroData = new NitroData();
	public Color[] colors;

	public bool isOwned;
	public bool isNew;

	private bool isUnlocked;
	private int colorIndex;
	private int remainingHitpoints;
	private DateTime repairEnd;
	private DataProperty[] upgradables;

	internal CarDataManager manager;

	public bool IsUnlocked
	{
		get { return isUnlocked; }
	}

	public bool IsOwned
	{
		get { return isOwned; }
	}

	public int RemainingPlayerHitpoints
	{
		get { return remainingHitpoints; }
	}

	private int MaxHitpoints
	{
		get { return (int)hitPoints.CurrentValue; }
	}

	// Built on first use, once CarDataManager has set the properties.
	private DataProperty[] Upgradables
	{
		get
		{
			if (upgradables == null)
				upgradables = new DataProperty[] { dtData.accelTime, dtData.maxSpeed, nitroData.maxSpeed, nitroData.tanks };
			return upgradables;
		}
	}

	#region Unlock and buy

	public bool CanAutoUnlock(int level)
	{
		return !isUnlocked && level >= unlockLevel;
	}

	public void Unlock()
	{
		isUnlocked = true;
		manager.Save();
	}

	public void Buy()
	{
		isUnlocked = true;
		isOwned = true;
		isNew = true;
		manager.Save();
	}

	private void SetNotNew()
	{
		isNew = false;
		manager.Save();
	}

	#endregion

	#region Colours

	public bool HasColors()
	{
		return colors.Length > 1;
	}

	public void CycleColorForward()
	{
		colorIndex = (colorIndex + 1) % colors.Length;
		manager.Save();
	}

	public Color CurrentPlayerMenuColor
	{
		get { return colors[colorIndex]; }
	}

	#endregion

	#region Hit points and repair

	public void ApplyRaceDamage(int hitPointsLost)
	{
		Refresh(false);
		remainingHitpoints = Mathf.Max(0, remainingHitpoints - hitPointsLost);
		manager.Save();
	}

	public bool HasAnythingToRepair()
	{
		return remainingHitpoints < MaxHitpoints;
	}

	public bool CanRepair()
	{
		return HasAnythingToRepair() && !HasRepairDelay();
	}

	public Price GetRepairPrice()
	{
		return new Price((MaxHitpoints - remainingHitpoints) * repairGoldPerPoint, 0);
	}

	/// <summary>
	/// One second a lost hit point, at most maxRepairSeconds.
	/// </summary>
	public int GetRepairTime()
	{
		return Mathf.Min(maxRepairSeconds, MaxHitpoints - remainingHitpoints);
	}

	/// <summary>
	/// Pays the repair price and starts the repair timer; does nothing if the price cannot be paid.
	/// </summary>
	public void StartRepair()
	{
		if (CanRepair() && PlayerData.TrySpendingResources(GetRepairPrice()))
		{
			repairEnd = DateTime.UtcNow.AddSeconds(GetRepairTime());
			manager.Save();
		}
	}

	public bool HasRepairDelay()
	{
		return repairEnd > DateTime.UtcNow;
	}

	public int RepairDelay
	{
		get { return HasRepairDelay() ? SecondsLeft(repairEnd) : 0; }
	}

	public void FinishRepair()
	{
		remainingHitpoints = MaxHitpoints;
		repairEnd = DateTime.MinValue;
		manager.Save();
	}

	/// <summary>
	/// One VIP for every started skipSecondsPerVip seconds left.
	/// </summary>
	public Price GetRepairSkipPrice()
	{
		return new Price(0, Mathf.Max(1, (RepairDelay + skipSecondsPerVip - 1) / skipSecondsPerVip));
	}

	#endregion

	#region Upgrades

	/// <summary>
	/// Raises the property one level (paid by the caller) and starts its upgrade delay.
	/// </summary>
	public void Upgrade(DataProperty property)
	{
		property.level++;
		property.upgradeEnd = DateTime.UtcNow.AddSeconds(upgradeSeconds);
		manager.Save();
	}

	public bool IsFullyUpgraded()
	{
		foreach (DataProperty p in Upgradables)
		{
			if (p.HasNextLevel)
				return false;
		}
		return true;
	}

	public bool HasUpgradeDelay()
	{
		return LongestUpgradeDelay > 0;
	}

	public int LongestUpgradeDelay
	{
		get
		{
			float longest = 0;
			foreach (DataProperty p in Upgradables)
			{
				longest = Mathf.Max(longest, p.UpgradeDelay);
			}
			return Mathf.CeilToInt(longest);
		}
	}

	/// <summary>
	/// Seconds until the first running repair or upgrade timer ends (0 when none runs).
	/// </summary>
	public float GetShorterDelay()
	{
		float shortest = float.MaxValue;
		if (HasRepairDelay())
			shortest = (float)(repairEnd - DateTime.UtcNow).TotalSeconds;
		foreach (DataProperty p in Upgradables)
		{
			if (p.IsUpgrading)
				shortest = Mathf.Min(shortest, p.UpgradeDelay);
		}
		return shortest == float.MaxValue ? 0 : shortest;
	}

	#endregion

	#region Power and stats

	public int GetCurrentPower()
	{
		return Power(false);
	}

	public int GetMaxPower()
	{
		return Power(true);
	}

	private int Power(bool topLevels)
	{
		int levels = 0;
		foreach (DataProperty p in Upgradables)
		{
			levels += topLevels ? p.TopLevel : p.level;
		}
		return basePower + powerPerLevel * levels;
	}

	public DataProperty GetStatData(CarStatType stat)
	{
		switch (stat)
		{
			case CarStatType.Acceleration: return dtData.accelTime;
			case CarStatType.MaxSpeed: return dtData.maxSpeed;
			case CarStatType.NitroSpeed: return nitroData.maxSpeed;
			case CarStatType.NitroAmount: return nitroData.tanks;
			default: return hitPoints;
		}
	}

	public CarParams GetCurrentParams()
	{
		Refresh(true);
		CarParams p = new CarParams();
		p.displayName = displayName;
		p.power = GetCurrentPower();
		p.model = model;
		p.maxSpeed = dtData.maxSpeed.CurrentValue;
		p.accelTime = dtData.accelTime.CurrentValue;
		p.nitroMaxSpeed = nitroData.maxSpeed.CurrentValue;
		p.nitroTanks = (int)nitroData.tanks.CurrentValue;
		p.hitPoints = remainingHitpoints;
		return p;
	}

	#endregion

	/// <summary>
	/// Ends a repair whose time ran out (saving it when asked). Upgrade delays end by themselves.
	/// </summary>
	public void Refresh(bool save)
	{
		if (repairEnd != DateTime.MinValue && !HasRepairDelay())
		{
			remainingHitpoints = MaxHitpoints;
			repairEnd = DateTime.MinValue;
			if (save)
				manager.Save();
		}
	}

	private static int SecondsLeft(DateTime end)
	{
		return Mathf.CeilToInt((float)(end - DateTime.UtcNow).TotalSeconds);
	}

	#region Save

	/// <summary>
	/// Comma-separated: owned, unlocked, new, colour, hit points, repair end, then level and
	/// upgrade end of each upgradable property (times as UTC ticks).
	/// </summary>
	internal string GetSaveString()
	{
		string s = string.Join(",", B(isOwned), B(isUnlocked), B(isNew), colorIndex, remainingHitpoints, repairEnd.Ticks);
		foreach (DataProperty p in Upgradables)
		{
			s += "," + p.level + "," + p.upgradeEnd.Ticks;
		}
		return s;
	}

	/// <summary>
	/// An empty string gives the starting state: locked, not owned, undamaged, not upgraded.
	/// </summary>
	internal void LoadFromString(string s)
	{
		string[] f = string.IsNullOrEmpty(s) ? new string[0] : s.Split(',');
		isOwned = Field(f, 0) == 1;
		isUnlocked = Field(f, 1) == 1;
		isNew = Field(f, 2) == 1;
		colorIndex = (int)Field(f, 3);
		remainingHitpoints = f.Length > 4 ? (int)Field(f, 4) : MaxHitpoints;
		repairEnd = new DateTime(Field(f, 5), DateTimeKind.Utc);
		DataProperty[] props = Upgradables;
		for (int i = 0; i < props.Length; i++)
		{
			props[i].level = (int)Field(f, 6 + i * 2);
			props[i].upgradeEnd = new DateTime(Field(f, 7 + i * 2), DateTimeKind.Utc);
		}
	}

	private static int B(bool b)
	{
		return b ? 1 : 0;
	}

	private static long Field(string[] fields, int i)
	{
		long value;
		return i < fields.Length && long.TryParse(fields[i], out value) ? value : 0;
	}

	#endregion
}
