using UnityEngine;
using UnityEngine.UI;
using MoPubLib;

public class TimeDisplay : MonoBehaviour 
{
	public TextMesh timeDisplay;				// Holds a reference to the time display.
	public TextMesh bestLapTimeDisplay;			// Holds a reference to our best lap display.
	public bool canShowBestTime;				// Holds whether we can show our best lap time or not.
	
	public void SetTime(string timeString)
	{
		timeDisplay.text = timeString;
	}

	// Sets the best time that should be shown.
	public void SetBestTime(string timeString)
	{
		// Without canShowBestTime the best-lap label stays in its prefab state and no pop
		// animation plays.
		if (canShowBestTime)
		{
			bestLapTimeDisplay.gameObject.SetActive(true);
			bestLapTimeDisplay.text = timeString;
			
			// Pops the whole time display, not only the best-lap label.
			iTween.ScaleFrom(gameObject, transform.localScale * 2, 0.5f);
		}
	}
}
