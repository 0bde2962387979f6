using UnityEngine;

/// <summary>
/// The countdown before the start: 3, 2, 1, then GO for a second.
/// </summary>
public class RaceStartCountdown : MonoBehaviour
{
	public TextMesh display;

	private float timeLeft;

	public void Init()
	{
		gameObject.SetActive(false);
	}

	public void Play(int seconds)
	{
		timeLeft = seconds;
		gameObject.SetActive(true);
		Refresh();
	}

	private void Update()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft <= -1)
			gameObject.SetActive(false);
		else
			Refresh();
	}

	private void Refresh()
	{
		display.text = timeLeft > 0 ? Mathf.CeilToInt(timeLeft).ToString() : "GO";
	}
}
