/*
 * Spend-confirmation popup that adds an action caption and one or two price rows to the base
 * popup.
 */
using UnityEngine;

public class SpendPopup : Popup
{
	public TextMesh tapActionDisplay;

	public GameObject priceObject;
	public TextMesh firstPriceDisplay;
	public SpriteRenderer firstPriceIcon;
	public TextMesh secondPriceDisplay;
	public SpriteRenderer secondPriceIcon;
	
	public void SetPrice(Price price, string actionName)
	{
		tapActionDisplay.text = actionName;

		// With both prices, gold goes in the first row and VIP in the second; otherwise the second
		// row is hidden and the first shows gold if present, else VIP.
		if (price.HasBothPrices())
		{
			this.firstPriceDisplay.text = price.Gold.ToString();
			this.firstPriceIcon.sprite = SpriteManager.Instance.menuGoldDark;
			this.secondPriceDisplay.text = price.Vip.ToString();
			this.secondPriceIcon.sprite = SpriteManager.Instance.menuVipDark;
		}
		else
		{
			this.secondPriceDisplay.gameObject.SetActive(false);
			this.secondPriceIcon.gameObject.SetActive(false);
			
			if (price.HasGoldPrice())
			{
				this.firstPriceDisplay.text = price.Gold.ToString();
				this.firstPriceIcon.sprite = SpriteManager.Instance.menuGoldDark;	
			}
			else
			{
				this.firstPriceDisplay.text = price.Vip.ToString();
				this.firstPriceIcon.sprite = SpriteManager.Instance.menuVipDark;				
			}
		}
	}
}
