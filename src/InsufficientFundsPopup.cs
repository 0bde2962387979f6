/*
 * Popup shown when the player lacks a currency: it shows the gold or VIP artwork group, and
 * confirming buys the third store pack of that currency.
 */
using UnityEngine;

public class InsufficientFundsPopup : Popup 
{
	public GameObject goldGroup;
	public GameObject vipGroup;

	public void Init(CurrencyType currencyType)
	{
		StoreItemID itemId = StoreItemID.GoldPack3;

		if (currencyType == CurrencyType.Gold)
		{
			this.goldGroup.SetActive(true);
			this.vipGroup.SetActive(false);
			itemId = StoreItemID.GoldPack3;
		}
		else
		{
			this.goldGroup.SetActive(false);
			this.vipGroup.SetActive(true);
			itemId = StoreItemID.VipPack3;
		}

		Init(delegate { StoreManager.PurchaseItem(itemId); }, null);
	}
}
