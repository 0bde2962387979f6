using UnityEngine;
using MoPubLib;

public class LapDisplay : MonoBehaviour 
{
	public TextMesh display;				// Represents the lap counter.
	private int lapCount, currentLap;		// Hold the number of laps and the current lap.

	// Updates the max number of laps.
	public void Init(int lapCount)
	{
		this.lapCount = lapCount;

		Set(0, true);
	}

	// Updates the displayed lap.
	public void Set(int lap, bool force = false)
	{
		if (currentLap != lap || force)
		{
			currentLap = lap;
			// Lap is zero-based internally, so the first lap shows as 1; Init forces a redraw of
			// lap 0 even when currentLap already equals 0.
			display.text = string.Format("Lap: {0}/{1}", currentLap + 1, lapCount);
			
			// The scale pop only runs on an active object, so a hidden counter still gets its text
			// updated.
			if (gameObject.activeSelf)
			{
				iTween.ScaleFrom(gameObject, transform.localScale * 2f, 0.5f);
			}
		}
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
