/*
 * Shop pane that slides up from below, shows store prices, starts purchases and shows a window
 * after each purchase. It listens to StoreManager purchase and initialization events from Init
 * until WillDestroy, marks the video system as in-shop while visible, and hides the shop button
 * from WillShow until the hide completes.
 */
using MoPubLib;
using UnityEngine;

public class ShopPane : Pane
{
	public ShopDisplay[] displays;
	private string[] priceStrings;

	public ShopPurchasedWindow purchasedWindow;

	public GameObject animationAnchor;

	public override void Init()
	{
		base.Init();

		StoreManager.ItemPurchasedEvent += ItemPurchased;
		// Prices are read now and read again whenever the store raises its initialization event.
		UpdatePrices();

		StoreManager.Initd += StoreInitialized;
	}

	private void StoreInitialized()
	{
		this.UpdatePrices();
	}

	public void SetPrices(string[] prices)
	{
		priceStrings = prices;
	}

	public override void Show()
	{
		WillShow();

		iTween.Stop(animationAnchor);
		animationAnchor.transform.SetLocalPositionY(-2f);
		iTween.MoveTo(animationAnchor, iTween.Hash("y", 0f, "time", 0.5f));
		this.Reinvoke(ShowFinished, 0.5f);
	}

	public override void Hide()
	{
		WillHide();

		iTween.Stop(animationAnchor);
		iTween.MoveTo(animationAnchor, iTween.Hash("y", -2f, "time", 0.5f));
		this.Reinvoke(HideFinished, 0.25f);
	}

	protected override void ShowFinished()
	{
		base.ShowFinished();
	}

	protected override void HideFinished()
	{
		base.HideFinished();
		// The shop button comes back only in the hide's finish callback, not in WillHide.
		PlayerInfoBar.instance.IsShopAllowed = true;
	}

	protected override void WillShow()
	{
		base.WillShow();
		InstantVideo.SetInShop(true);
		PlayerInfoBar.instance.IsShopAllowed = false;
	}

	protected override void WillHide()
	{
		base.WillHide();
		InstantVideo.SetInShop(false);
	}

	public override void Refresh()
	{
		// Runs only after SetPrices has supplied a non-empty array, which is matched to the
		// displays by index.
		if (priceStrings != null && priceStrings.Length > 0)
		{
			for (int i = 0; i < displays.Length; i++)
			{
				displays[i].SetPrice(priceStrings[i]);
			}
		}
	}

	public void ItemClicked(StoreItemID itemID)
	{
		// The free pack goes through a rewarded video and OnVideoOver grants it, so no connection
		// check is made here.
		if (itemID == StoreItemID.GoldPackFree)
		{
			Adunion4Unity.Instance.ShowVideoAd("14");
			AdVedioCallBack.Instance.SetCallback(OnVideoOver);
		}
		else
		{
			if (!Device.IsConnected())
			{
				PopupManager.CreatePopup(PopupType.Confirm, null, null, "Problem", "You need to be connected\nto the Internet!");
			}
			else
			{
				StoreManager.PurchaseItem(itemID);
			}
		}
	}

	public void ItemPurchased(StoreItemID itemID, int actualValue)
	{
		switch (itemID)
		{
		case StoreItemID.VipPack1:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, 10, "Small VIP Pack");
			break;
		case StoreItemID.VipPack2:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, 250, "Medium VIP Pack");
			break;
		case StoreItemID.VipPack3:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, 1000, "Big VIP Pack");
			break;
		case StoreItemID.GoldPack1:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Gold, 30000, "Gold Pack");
			break;
		case StoreItemID.GoldPack2:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Gold, 240000, "Bigger Gold Pack");
			break;
		case StoreItemID.GoldPack3:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Gold, 1400000, "Biggest Gold Pack");
			break;
		case StoreItemID.GoldPackFree:
			// The free pack reports actualValue instead of a fixed amount, shown as VIP.
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, actualValue, "Free VIP Pack");
			break;
		}
	}

	private void UpdatePrices()
	{
		// Starts at index 1, so display 0 keeps whatever price it already has.
		for (int i = 1; i < displays.Length; i++)
		{
			displays[i].SetPrice(StoreManager.GetPriceStringFor(displays[i].type));
		}
	}

	public override bool CanHide()
	{
		// The pane cannot hide while the purchase window is open.
		return !this.purchasedWindow.IsActive();
	}

	public override void PrepareToHide()
	{
		// do nothing
	}

	public override void WillDestroy()
	{
		base.WillDestroy();

		StoreManager.ItemPurchasedEvent -= ItemPurchased;
		StoreManager.Initd -= StoreInitialized;
	}

	public void OnVideoOver()
	{
		// Forces the free-pack purchase with the video reward amount, which ItemPurchased then
		// shows.
		StoreManager.ForcePurchaseItem(StoreItemID.GoldPackFree, AdColonyRewardAmountDisplay.VIDEO_REWARD_AMOUNT);
		Adunion4Unity.Instance.ShowToast("Get 3 Free VIP Cards!");
	}
}
