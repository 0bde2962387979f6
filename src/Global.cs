using UnityEngine;
using MIVEFEN.MoPubLib.MyMiniJSON;

public static class Global 
{
	private const char saveSeparator = '|';			// Holds the string used to separate local saves in the cloud save.

	private static bool initialized;				// Indicates whether the initialization already happened.
	private static bool lateInitialized;			// Indicates whether the late-initialization already happened.

	public static void Init()
	{
		if (!initialized)
		{
			// The order matters: options and player data load before the ad manager reads the
			// premium state and before the data managers start.
			EscapeButtonHandler.Init();
			
			Options.Load();
			PlayerData.Load();
			AdManager.Instance.Init();
			DataManager.Init();
			StoreManager.Init();
			
			initialized = true;
		}
	}

	public static void LateInit()
	{
		// Runs once; these services are parented to the persistent anchor or created as
		// singletons.
		if (!lateInitialized)
		{
			AppStateEventDispatcher.Create();
			SFXManager.Create();
			StandardRater.Instance.Init();
			Notifications.Instance.Init();
			CloudDataManager.Create();
			
			lateInitialized = true;
		}
	}

	// Returns a string representing this player's data
	// (PlayerData, ChapterData, CarData, and PromoPackData).
	public static string GetCloudSave()
	{
		// Fields are pipe-separated, so no sub-save may contain '|' or the split on load shifts
		// every field.
		return PlayerData.GetSaveString() + saveSeparator +
			DataManager.Instance.chapterDataManager.GetSaveString() + saveSeparator +
			DataManager.Instance.carDataManager.GetSaveString() + saveSeparator +
			DataManager.Instance.promoPackManager.GetSaveString();
	}

	// Adopts the loaded string from the cloud.
	public static void LoadCloudSave(string loadedString)
	{
		if (!string.IsNullOrEmpty(loadedString))
		{
			// An empty or null string leaves all current data untouched.
			var split = loadedString.Split(saveSeparator);

			PlayerData.Load(split[0]);
			DataManager.Instance.chapterDataManager.LoadFromString(split[1]);
			DataManager.Instance.carDataManager.LoadFromString(split[2]);

			// A save without a promo-pack field still loads; fewer than three fields throw an
			// index error.
			if (split.Length > 3)
				DataManager.Instance.promoPackManager.LoadFromString(split[3]);
		}
	}
}
