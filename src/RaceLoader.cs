using UnityEngine;

/// <summary>
/// Loads the race scene for RaceData.current.
/// </summary>
public static class RaceLoader
{
	public static void LoadCurrentRace()
	{
		Application.LoadLevelAsync("Race");
	}
}
