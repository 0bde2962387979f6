using UnityEngine;

/// <summary>
/// One item of the shop: shows its price; its buy button (a RollerIntButton below it) reports here.
/// </summary>
public class ShopDisplay : MonoBehaviour, IIntButtonReceiver
{
	public StoreItemID type;
	public TextMesh priceDisplay;

	public void SetPrice(string price)
	{
		priceDisplay.text = price;
	}

	public void ButtonPressed(int id)
	{
		MenuControl.instance.shopPane.ItemClicked(type);
	}
}
