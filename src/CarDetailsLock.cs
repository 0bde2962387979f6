using UnityEngine;

/// <summary>
/// The lock over a car on the details pane: a repair or upgrade countdown, or the player level
/// that unlocks the car.
/// </summary>
public class CarDetailsLock : MonoBehaviour
{
	public GameObject timeLock;
	public TextMesh timeDisplay;
	public GameObject levelLock;
	public TextMesh levelDisplay;

	private string label;
	private int seconds;

	/// <summary>
	/// Counts the repair down when one runs, otherwise the upgrade. The pane calls again when
	/// the shorter delay ends, so one countdown is enough.
	/// </summary>
	public void ShowTimeLock(int repairSeconds, int upgradeSeconds)
	{
		Hide();
		label = repairSeconds > 0 ? "Repairing\n" : "Upgrading\n";
		seconds = repairSeconds > 0 ? repairSeconds : upgradeSeconds;
		timeLock.SetActive(true);
		Tick();
		InvokeRepeating("Tick", 1, 1);
	}

	public void ShowLevelLock(int level, Price price)
	{
		Hide();
		levelDisplay.text = "Level " + (level + 1);
		levelLock.SetActive(true);
	}

	public void Hide()
	{
		CancelInvoke("Tick");
		timeLock.SetActive(false);
		levelLock.SetActive(false);
	}

	// Shows the seconds left, then counts one down.
	private void Tick()
	{
		timeDisplay.text = label + Helper.SecondsToTimeString(seconds);
		seconds = Mathf.Max(0, seconds - 1);
	}
}
