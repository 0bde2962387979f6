/*
 * Static factory that spawns popup prefabs from resource paths at one fixed position, setting up
 * their callbacks and then their text or price. Each popup kind maps to a path through
 * GetPopupPath, and the insufficient-funds popup picks its currency from a price.
 */
using System;

using UnityEngine;

public class PopupManager : MonoBehaviour
{
	public const string spendConfirmPopupPath = "Prefabs/Popups/PopupSpend";
	public const string confirmPopupPath = "Prefabs/Popups/Popup";
	/// <summary>
	/// Info popups share the confirm prefab path.
	/// </summary>
	public const string infoPopupPath = "Prefabs/Popups/Popup";
	public const string insufficientCarPopupPath = "Prefabs/Popups/PopupInsufficientCar";
	public const string insufficientUpgradesPopupPath = "Prefabs/Popups/PopupInsufficientUpgrades";
	public const string insufficientFundsPopupPath = "Prefabs/Popups/PopupInsufficientFunds";

	public const string noResourcesString = "You don't have enough\nfunds";

	private static readonly Vector3 popupPosition = new Vector3(0, 0, 0.5f);

	public static void CreatePopup(PopupType type, System.Action confirmAction, System.Action closeAction, string label, string body)
	{
		Popup popup = CreationHelper.Spawn<Popup>(GetPopupPath(type), popupPosition);
		// Init comes before SetStrings and also registers the popup for escape handling.
		popup.Init(confirmAction, closeAction);
		popup.SetStrings(label, body);
	}

	public static void CreateInsufficientCarPopup(System.Action confirmAction, System.Action cancelAction, System.Action closeAction)
	{
		// Two-button popups take a separate cancel callback, so the three-argument Init is used.
		TwoButtonPopup popup = CreationHelper.Spawn<TwoButtonPopup>(GetPopupPath(PopupType.InsufficientCar), popupPosition);
		popup.Init(confirmAction, cancelAction, closeAction);
	}

	public static void CreateInsufficientUpgradesPopup(System.Action confirmAction, System.Action cancelAction, System.Action closeAction)
	{
		TwoButtonPopup popup = CreationHelper.Spawn<TwoButtonPopup>(GetPopupPath(PopupType.InsufficientTuning), popupPosition);
		popup.Init(confirmAction, cancelAction, closeAction);
	}

	public static void CreateInsufficientFundsPopup(Price price)
	{
		// Gold is chosen whenever HasGoldPrice is true, even if the price also has VIP; every
		// other price yields the VIP popup.
		CreateInsufficientFundsPopup(price.HasGoldPrice() ? CurrencyType.Gold : CurrencyType.VIP);
	}

	public static void CreateInsufficientFundsPopup(CurrencyType currencyType)
	{
		// Uses the constant path directly rather than GetPopupPath, which maps to the same string.
		InsufficientFundsPopup popup = CreationHelper.Spawn<InsufficientFundsPopup>(insufficientFundsPopupPath, popupPosition);
		popup.Init(currencyType);
	}

	public static void CreateSpendConfirmPopup(Price price, System.Action confirmAction, System.Action closeAction, string label, string body, string actionName)
	{
		// Init and SetStrings come from Popup; SetPrice then fills the price rows and the action
		// text.
		SpendPopup popup = CreationHelper.Spawn<SpendPopup>(GetPopupPath(PopupType.ConfirmSpend), popupPosition);
		popup.Init(confirmAction, closeAction);
		popup.SetStrings(label, body);
		popup.SetPrice(price, actionName);
	}

	#region Raters

	public static void CreateRaterPopup(Action OnLater, Action OnLow, Action OnHigh)
	{
		string path = "Prefabs/Popups/PopupRater";
		RaterPopup popup = CreationHelper.Spawn<RaterPopup>(path, popupPosition);
		// OnLater doubles as the close action, so escape or close also runs it.
		popup.Init(confirmAction: null, closeAction: OnLater);

		popup.OnLater = OnLater;
		popup.OnLow = OnLow;
		popup.OnHigh = OnHigh;
	}

	#endregion

	private static string GetPopupPath(PopupType type)
	{
		switch (type)
		{
		case PopupType.ConfirmSpend:       return spendConfirmPopupPath;
		case PopupType.Confirm:            return confirmPopupPath;
		case PopupType.Info:               return infoPopupPath;
		case PopupType.InsufficientCar:    return insufficientCarPopupPath;
		case PopupType.InsufficientTuning: return insufficientUpgradesPopupPath;
		case PopupType.InsufficientFunds:  return insufficientFundsPopupPath;
		// Unknown types fall back to the confirm prefab.
		default:                           return confirmPopupPath;
		}
	}
}
