/// <summary>
/// Popup kinds, each with its own prefab.
/// </summary>
public enum PopupType
{
	Confirm,
	ConfirmSpend,
	Info,
	InsufficientCar,
	InsufficientTuning,
	InsufficientFunds
}
