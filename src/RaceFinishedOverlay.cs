using UnityEngine;

/// <summary>
/// The overlay shown at the finish with the player's result ("1st", "Finished", "Destroyed").
/// </summary>
public class RaceFinishedOverlay : MonoBehaviour
{
	public TextMesh display;

	public void SetText(string text)
	{
		display.text = text;
	}

	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}
}
