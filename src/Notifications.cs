/*
 * Provides local notification support as a lazily spawned singleton on NotificationsBase under the
 * persistent anchor. It also keeps a PlayerPrefs flag that records whether the iOS notification
 * prompt was shown. A helper works out the next date that falls on a given weekday at a given
 * hour.
 */
using UnityEngine;
using System;
using MIVEFEN.Notifications.Internal;

public class Notifications : NotificationsBase<Notifications>
{
	const string iOSAskedForNotifsPrefsKey = "iOSAskedForNotifs";

	private readonly string AndroidStatusString;
	private static bool willQuit;
	private static Notifications instance;
	private int currentNotifId = 0;
	private bool notifsSet = false;
	
	public static Notifications Instance
	{
		get
		{
			// Once willQuit is set, this getter returns null instead of spawning a new instance.
			if (instance == null && !willQuit) 
				instance = CreationHelper.SpawnScriptInstance<Notifications>(PersistentAnchor.Get());
			
			return instance;
		}
	}
	
	public void Init()
	{
	}
	
	#region iOS notification

	public bool AskedForNotifs 
	{
		// A missing key reads as 0, so a fresh install counts as not asked; only a stored 1 means
		// asked.
		get { return PlayerPrefs.GetInt(iOSAskedForNotifsPrefsKey) == 1; }
		set { PlayerPrefs.SetInt(iOSAskedForNotifsPrefsKey, value ? 1 : 0); }
	}

	public void AskForNotifs()
	{
	}
	
	#endregion
	
	#region Notification management
	
	private void RegisterForAppStateEvents()
	{
	}
	
	public void ClearAll()
	{
	}
	
	private void SetReminderNotifs()
	{
	}
	
	private void SetStandardReminderNotifs()
	{
	}

	public void CreateNotification(DateTime date, string title, string message)
	{
	}

	public void CreateNotification(DateTime date, string title, string message, int id)
	{
	}

	private void CreateRepeatingNotification(DateTime date, string title, string message, int id = 0)
	{
	}

	#region Helpers

	private DateTime NearestDay(DayOfWeek dayOfWeek, int hour)
	{
		DateTime now = DateTime.Now;
		// Adding 7 before the modulo keeps the offset in 0..6. For example, a target of Monday (1)
		// on a Friday (5) gives (1-5+7)%7 = 3 days. The same weekday gives 0, which means today,
		// even if that hour has already passed.
		int daysOffset = ((int)dayOfWeek - (int)now.DayOfWeek + 7) % 7;
		
		DateTime targetDay = now.AddDays(daysOffset);
		// Keeps the target day's date and Kind but sets the time to the exact hour, with zero
		// minutes, seconds and milliseconds.
		return new DateTime(targetDay.Year, targetDay.Month, targetDay.Day, hour, 0, 0, 0, targetDay.Kind);
	}

	#endregion
	
	#endregion
	
	private void OnPause()
	{
	}
	
	private void OnResume()
	{
	}
	
	private void OnWillQuit()
	{}
}
