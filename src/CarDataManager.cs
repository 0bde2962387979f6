using System;
using UnityEngine;

/// <summary>
/// The ten cars in list order (weakest first), built from the table below, one GameObject each
/// under the persistent anchor, and the last chosen car. State saves to PlayerPrefs on every change.
/// </summary>
public class CarDataManager
{
	const string prefsKey = "Cars";

	static readonly Color[] palette =
	{
		new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.95f, 0.8f, 0.1f),
		new Color(0.1f, 0.6f, 0.2f), new Color(0.95f, 0.95f, 0.95f), new Color(0.1f, 0.1f, 0.1f),
		new Color(1f, 0.5f, 0f)
	};

	public CarData[] datas;
	private int lastChosen;

	public CarDataManager()
	{
		// Power is basePower + perLevel * (levels bought); each of the four upgradable properties has
		// three levels to buy, at upgrade gold * n for level n.
		datas = new CarData[]
		{
			//     model          name       level VIP  buy gold  HP  accel speed nitro tanks power +lvl upgrade colours
			Create(CarModel.Car1, "Rookie",   0,   0,      0,   100, 8.0f, 50,  60,   1,   100,  6,   100,   0, 1, 4),
			Create(CarModel.Car2, "Dart",     1,  10,   1500,   110, 7.6f, 55,  66,   1,   180,  7,   150,   1, 2, 5),
			Create(CarModel.Car3, "Comet",    2,  15,   3000,   120, 7.2f, 60,  72,   1,   260,  8,   250,   2, 3, 6),
			Create(CarModel.Car4, "Viper",    3,  20,   5000,   130, 6.8f, 65,  78,   2,   340,  9,   400,   3, 4, 0),
			Create(CarModel.Car5, "Storm",    4,  30,   7500,   140, 6.4f, 70,  84,   2,   420, 10,   600,   4, 5, 1),
			Create(CarModel.Car6, "Blaze",    5,  40,  10000,   150, 6.0f, 75,  90,   2,   500, 11,   800,   6, 0, 5),
			Create(CarModel.Car7, "Phantom",  6,  50,  14000,   160, 5.6f, 80,  96,   3,   580, 12,  1000,   5, 4, 1),
			Create(CarModel.Car8, "Titan",    7,  65,  18000,   170, 5.2f, 85, 102,   3,   660, 13,  1300,   1, 5, 2),
			Create(CarModel.Car9, "Raptor",   8,  80,  24000,   185, 4.8f, 90, 108,   3,   740, 14,  1600,   3, 6, 4),
			Create(CarModel.Car10, "Legend",  9, 100,  30000,   200, 4.4f, 95, 114,   4,   820, 15,  2000,   2, 5, 0),
		};

		string saved = PlayerPrefs.GetString(prefsKey, "");
		if (saved == "")
		{
			datas[0].isOwned = true;
			datas[0].Unlock();
		}
		else
		{
			LoadFromString(saved);
		}
	}

	private CarData Create(CarModel model, string name, int unlockLevel, int unlockVip, int buyGold, int hitPoints,
		float accelTime, float maxSpeed, float nitroSpeed, int tanks, int basePower, int powerPerLevel, int upgradeGold,
		params int[] colors)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = PersistentAnchor.Get();
		CarData car = go.AddComponent<CarData>();
		car.manager = this;
		car.model = model;
		car.displayName = name;
		car.unlockLevel = unlockLevel;
		car.unlockCost = new Price(0, unlockVip);
		car.buyCost = new Price(buyGold, 0);
		car.basePower = basePower;
		car.powerPerLevel = powerPerLevel;
		car.hitPoints = new DataProperty(hitPoints, 0, 1, 0);
		car.dtData.accelTime = new DataProperty(accelTime, -0.3f, 4, upgradeGold);
		car.dtData.maxSpeed = new DataProperty(maxSpeed, 5, 4, upgradeGold);
		car.nitroData.maxSpeed = new DataProperty(nitroSpeed, 6, 4, upgradeGold);
		car.nitroData.tanks = new DataProperty(tanks, 1, 4, upgradeGold);
		car.colors = new Color[colors.Length];
		for (int i = 0; i < colors.Length; i++)
		{
			car.colors[i] = palette[colors[i]];
		}
		car.LoadFromString("");
		return car;
	}

	public int Count
	{
		get { return datas.Length; }
	}

	public CarData this[int index]
	{
		get { return datas[index]; }
	}

	public CarData LastChosen
	{
		get { return datas[lastChosen]; }
		set
		{
			lastChosen = Mathf.Max(0, Array.IndexOf(datas, value));
			Save();
		}
	}

	public CarData FindCarByModel(CarModel model)
	{
		return Array.Find(datas, c => c.model == model);
	}

	public CarData ChooseNext()
	{
		return Step(1, false);
	}

	public CarData ChoosePrevious()
	{
		return Step(-1, false);
	}

	public CarData ChooseNextOwned()
	{
		return Step(1, true);
	}

	public CarData ChoosePreviousOwned()
	{
		return Step(-1, true);
	}

	/// <summary>
	/// Moves the last chosen car by one in the list, wrapping, skipping cars not owned if asked.
	/// </summary>
	private CarData Step(int direction, bool ownedOnly)
	{
		int index = lastChosen;
		for (int i = 0; i < Count; i++)
		{
			index = (index + direction + Count) % Count;
			if (!ownedOnly || datas[index].isOwned)
				break;
		}
		LastChosen = datas[index];
		return LastChosen;
	}

	/// <summary>
	/// The best owned car if it is at least the car for that player level (the last one unlocked by
	/// it), otherwise the car for that level.
	/// </summary>
	public CarData GetCar(int recommendedLevel)
	{
		int forLevel = 0;
		int bestOwned = 0;
		for (int i = 0; i < Count; i++)
		{
			if (datas[i].unlockLevel <= recommendedLevel)
				forLevel = i;
			if (datas[i].isOwned)
				bestOwned = i;
		}
		return datas[Mathf.Max(forLevel, bestOwned)];
	}

	public void UnlockCarsByLevel(int level)
	{
		foreach (CarData car in datas)
		{
			if (car.CanAutoUnlock(level))
				car.Unlock();
		}
	}

	/// <summary>
	/// The last chosen index, then each car's state; separated by ';' (no '|' inside).
	/// </summary>
	public string GetSaveString()
	{
		string s = lastChosen.ToString();
		foreach (CarData car in datas)
		{
			s += ";" + car.GetSaveString();
		}
		return s;
	}

	public void LoadFromString(string s)
	{
		string[] parts = s.Split(';');
		lastChosen = int.Parse(parts[0]);
		for (int i = 0; i < Count; i++)
		{
			datas[i].LoadFromString(i + 1 < parts.Length ? parts[i + 1] : "");
		}
		Save();
	}

	public void Save()
	{
		PlayerPrefs.SetString(prefsKey, GetSaveString());
		PlayerPrefs.Save();
	}
}
