using UnityEngine;

/// <summary>
/// The player's progress through the race and how many racers are still on it.
/// </summary>
public class RaceProgressBar : MonoBehaviour
{
	public TextMesh display;

	// The track knows which racers are out; nothing to keep here.
	public void RemoveRacer(int racerID)
	{
	}

	private void Update()
	{
		TrackController track = TrackController.instance;
		display.text = string.Format("{0}% ({1} racing)", Mathf.FloorToInt(track.GetRacerProgress(0) * 100), track.CarsIn());
	}
}
