using UnityEngine;

/// <summary>
/// Tells what a purchase gave; a tap on its close button (CloseAction) closes it.
/// </summary>
public class ShopPurchasedWindow : Window
{
	public enum CurrencyType
	{
		Vip,
		Gold
	}

	public TextMesh amountDisplay;
	public TextMesh nameDisplay;

	public void Show(CurrencyType currency, int amount, string name)
	{
		amountDisplay.text = "+" + amount.ToString("N0", Helper.numberFormatter) + (currency == CurrencyType.Vip ? " VIP" : " Gold");
		nameDisplay.text = name;
		Show();
	}
}
