using UnityEngine;

/// <summary>
/// Shows the car details action buttons that fit the car's state. Each button object calls the
/// CarDetailsPane action of its name (PlayAction, PlayAnywayAction, RepairAction, ...).
/// </summary>
public class CarDetailsButtons : MonoBehaviour
{
	public GameObject playButton;
	public GameObject playAnywayButton;
	public GameObject repairButton;
	public GameObject skipButton;
	public GameObject resprayButton;
	public GameObject upgradesButton;
	public GameObject unlockButton;
	public GameObject buyButton;

	private bool upgradesAvailable;

	/// <summary>
	/// Call before SetForState, which shows the upgrades button only for owned cars.
	/// </summary>
	public void SetUpgradesAvailable(bool available)
	{
		upgradesAvailable = available;
	}

	/// <summary>
	/// The garage flow has no race to go to, so it shows no play buttons.
	/// </summary>
	public void SetForState(CarState state, bool garageFlow, bool hasColors)
	{
		bool owned = state == CarState.Ready || state == CarState.Repairable || state == CarState.BeingRepaired;

		unlockButton.SetActive(state == CarState.Locked);
		buyButton.SetActive(state == CarState.Unlocked);
		playButton.SetActive(!garageFlow && state == CarState.Ready);
		playAnywayButton.SetActive(!garageFlow && state == CarState.Repairable);
		repairButton.SetActive(state == CarState.Repairable);
		skipButton.SetActive(state == CarState.BeingRepaired);
		resprayButton.SetActive(owned && hasColors);
		upgradesButton.SetActive(owned && upgradesAvailable);
	}
}
