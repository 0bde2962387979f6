using UnityEngine;

/// <summary>
/// The price line of the car details: a label, the price and, for a repair, its time.
/// </summary>
public class CarDetailsPrice : MonoBehaviour
{
	public TextMesh labelDisplay;
	public TextMesh priceDisplay;
	public TextMesh timeDisplay;

	public void SetPrice(string label, Price price)
	{
		gameObject.SetActive(true);
		labelDisplay.text = label;
		priceDisplay.text = price.ToString();
		timeDisplay.gameObject.SetActive(false);
	}

	public void SetPriceAndTime(string label, Price price, int seconds)
	{
		SetPrice(label, price);
		timeDisplay.text = Helper.SecondsToTimeString(seconds);
		timeDisplay.gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
