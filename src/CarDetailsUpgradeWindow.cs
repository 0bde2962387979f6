using UnityEngine;

/// <summary>
/// The upgrade window of the car details: one row a property with its value, the next level's
/// value and gold cost, and a button that buys that level and starts its upgrade delay. While open
/// it takes the back key, which closes it as its Close button does.
/// </summary>
public class CarDetailsUpgradeWindow : Window, IEscapeBackable
{
	public TextMesh accelerationDisplay;
	public TextMesh maxSpeedDisplay;
	public TextMesh nitroSpeedDisplay;
	public TextMesh nitroTanksDisplay;

	public GameObject accelerationButton;	// UpgradeAccelerationAction
	public GameObject maxSpeedButton;		// UpgradeMaxSpeedAction
	public GameObject nitroSpeedButton;		// UpgradeNitroSpeedAction
	public GameObject nitroTanksButton;		// UpgradeNitroTanksAction

	private CarData car;

	public void Show(CarData car)
	{
		this.car = car;
		Show();
		ShowRow("Acceleration", car.dtData.accelTime, accelerationDisplay, accelerationButton);
		ShowRow("Max speed", car.dtData.maxSpeed, maxSpeedDisplay, maxSpeedButton);
		ShowRow("Nitro speed", car.nitroData.maxSpeed, nitroSpeedDisplay, nitroSpeedButton);
		ShowRow("Nitro tanks", car.nitroData.tanks, nitroTanksDisplay, nitroTanksButton);
	}

	private void ShowRow(string name, DataProperty property, TextMesh display, GameObject button)
	{
		string text = name + ": " + property.CurrentValue.ToString("0.#");
		if (property.IsUpgrading)
			text += "\nUpgrading";
		else if (property.HasNextLevel)
			text += " > " + property.NextValue.ToString("0.#") + "\n" + property.NextCost.ToString("N0", Helper.numberFormatter) + " Gold";
		else
			text += "\nMAX";
		display.text = text;
		button.SetActive(property.HasNextLevel && !property.IsUpgrading);
	}

	private void Upgrade(DataProperty property)
	{
		if (!property.HasNextLevel || property.IsUpgrading)
			return;

		Price price = new Price(property.NextCost, 0);
		if (PlayerData.TrySpendingResources(price))
		{
			car.Upgrade(property);
			MenuControl.instance.carDetailsPane.Refresh();
		}
		else
		{
			PopupManager.CreateInsufficientFundsPopup(price);
		}
	}

	private void UpgradeAccelerationAction()
	{
		Upgrade(car.dtData.accelTime);
	}

	private void UpgradeMaxSpeedAction()
	{
		Upgrade(car.dtData.maxSpeed);
	}

	private void UpgradeNitroSpeedAction()
	{
		Upgrade(car.nitroData.maxSpeed);
	}

	private void UpgradeNitroTanksAction()
	{
		Upgrade(car.nitroData.tanks);
	}

	private void OnEnable()
	{
		EscapeButtonHandler.Register(this);
	}

	private void OnDisable()
	{
		EscapeButtonHandler.Deregister(this);
	}

	public void EscapeButtonAction()
	{
		CloseAction();
	}

	private new void CloseAction()
	{
		Hide();
		MenuControl.instance.carDetailsPane.UpgradeWindowHidden();
	}
}
