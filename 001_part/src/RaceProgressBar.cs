using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress through the race and how many racers are still on it.
/// </summary>
public class RaceProgressBar : MonoBehaviour
{
	public TextMesh display;

	private readonly List<int> removedRacers = new List<int>();

	public void RemoveRacer(int racerID)
	{
		if (!removedRacers.Contains(racerID))
			removedRacers.Add(racerID);
	}

	private void Update()
	{
		TrackController track = TrackController.instance;
		display.text = string.Format("{0}% ({1} racing)", Mathf.FloorToInt(track.GetRacerProgress(0) * 100), track.racerCount - removedRacers.Count);
	}
}
