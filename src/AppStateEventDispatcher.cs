/*
 * Turns Unity's application pause, focus and quit callbacks into static events. One component
 * spawned under the persistent anchor hosts them, so subscribers need no scene reference.
 */
using UnityEngine;

public class AppStateEventDispatcher : MonoBehaviour
{
	private static AppStateEventDispatcher instance;

	public static event System.Action WillPause;
	public static event System.Action WillResume;
	public static event System.Action WillLoseFocus;
	public static event System.Action WillRegainFocus;
	public static event System.Action WillQuit;

	public static void Create()
	{
		// Later Create calls return here, so a second dispatcher can't be added and raise every
		// event twice.
		if (instance)
			return;

		instance = CreationHelper.SpawnScriptInstance<AppStateEventDispatcher>(PersistentAnchor.Get());
	}

	void OnApplicationPause(bool paused)
	{
		// Unity passes true when the app is paused and false when it resumes, so one callback
		// drives both events.
		if (paused)
		{
			if (WillPause != null)
				WillPause();
		}
		else if (WillResume != null)
			WillResume();
	}

	void OnApplicationFocus(bool regainedFocus)
	{
		if (regainedFocus)
		{
			if (WillRegainFocus != null)
				WillRegainFocus();
		}
		else if (WillLoseFocus != null)
			WillLoseFocus();
	}

	void OnApplicationQuit ()
	{
		if (WillQuit != null)
			WillQuit();
	}

	string GetTag()
	{
		return "[AppStateDispatcher] ";
	}
}
