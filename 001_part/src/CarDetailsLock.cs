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

	private int repairSeconds;
	private int upgradeSeconds;

	/// <summary>
	/// Counts the repair down when one runs, otherwise the upgrade.
	/// </summary>
	public void ShowTimeLock(int repairSeconds, int upgradeSeconds)
	{
		Hide();
		this.repairSeconds = repairSeconds;
		this.upgradeSeconds = upgradeSeconds;
		timeLock.SetActive(true);
		ShowTime();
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

	private void Tick()
	{
		repairSeconds = Mathf.Max(0, repairSeconds - 1);
		upgradeSeconds = Mathf.Max(0, upgradeSeconds - 1);
		ShowTime();
	}

	private void ShowTime()
	{
		timeDisplay.text = repairSeconds > 0
			? "Repairing\n" + Helper.SecondsToTimeString(repairSeconds)
			: "Upgrading\n" + Helper.SecondsToTimeString(upgradeSeconds);
	}
}
