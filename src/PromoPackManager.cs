using System;
using UnityEngine;

/// <summary>
/// Offers each promo pack once, for a set real time, while the player does not own its car. When the
/// store reports the current pack bought, grants its car, VIP and gold and ends it.
/// Save string: "current index,end time ticks (UTC),shown flags" (e.g. "1,638400000000000000,110").
/// </summary>
public class PromoPackManager
{
	private const string saveKey = "PromoPacks";
	private const double durationSeconds = 60;

	private readonly PromoPackData[] packs =
	{
		new PromoPackData(StoreItemID.Pack1, CarModel.Car3, 20, 20000),
		new PromoPackData(StoreItemID.Pack2, CarModel.Car6, 50, 60000),
		new PromoPackData(StoreItemID.Pack3, CarModel.Car9, 100, 150000),
	};

	private int current = -1;
	private DateTime endTime;
	private bool[] shown;

	public PromoPackManager()
	{
		shown = new bool[packs.Length];
		LoadFromString(PlayerPrefs.GetString(saveKey, ""));
		StoreManager.ItemPurchasedEvent += ItemPurchased;
	}

	public bool IsPromoOngoing
	{
		get { return current >= 0 && DateTime.UtcNow < endTime; }
	}

	/// <summary>
	/// The last pack started, until it is bought; null when there is none.
	/// </summary>
	public PromoPackData CurrentPack
	{
		get { return current >= 0 ? packs[current] : null; }
	}

	public bool CanShowAnyNewPromoPack()
	{
		return NextPack() >= 0;
	}

	public void StartNewPack()
	{
		int next = NextPack();
		if (next >= 0)
		{
			current = next;
			shown[next] = true;
			endTime = DateTime.UtcNow.AddSeconds(durationSeconds);
			Save();
		}
	}

	// The first pack not yet shown whose car the player does not own, or -1.
	private int NextPack()
	{
		for (int i = 0; i < packs.Length; i++)
		{
			if (!shown[i] && !DataManager.Instance.carDataManager.FindCarByModel(packs[i].carModel).isOwned)
			{
				return i;
			}
		}
		return -1;
	}

	private static void ItemPurchased(StoreItemID itemID, int actualValue)
	{
		DataManager.Instance.promoPackManager.Grant(itemID);
	}

	private void Grant(StoreItemID itemID)
	{
		PromoPackData pack = CurrentPack;
		if (pack == null || pack.iapId != itemID)
		{
			return;
		}

		CarData car = DataManager.Instance.carDataManager.FindCarByModel(pack.carModel);
		car.Buy();
		PlayerData.AddReward(new Reward(pack.cashAmount, pack.vipAmount, 0));

		current = -1;
		Save();
	}

	public string GetSaveString()
	{
		string flags = "";
		foreach (bool flag in shown)
		{
			flags += flag ? "1" : "0";
		}
		return current + "," + endTime.Ticks + "," + flags;
	}

	public void LoadFromString(string save)
	{
		string[] fields = save.Split(',');
		if (fields.Length != 3)
		{
			return;
		}

		current = int.Parse(fields[0]);
		endTime = new DateTime(long.Parse(fields[1]), DateTimeKind.Utc);
		for (int i = 0; i < shown.Length && i < fields[2].Length; i++)
		{
			shown[i] = fields[2][i] == '1';
		}
		Save();
	}

	private void Save()
	{
		PlayerPrefs.SetString(saveKey, GetSaveString());
		PlayerPrefs.Save();
	}
}
