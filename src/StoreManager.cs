/*
 * Routes in-app purchases to player rewards. PurchaseItem turns the item into its store string,
 * starts a payment with Adunion4Unity and registers OnItemPurchased as the payment callback;
 * OnItemPurchased maps a string back to an item and grants VIP or gold. ForcePurchaseItem grants
 * without payment, and its two-argument form acts only on the free gold pack, using the amount
 * given. Listeners learn of grants through ItemPurchasedEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Unibill;

public class StoreManager : MonoBehaviour
{
#region Singleton

    public static event System.Action Initd;
    /// <summary>
    /// Carries the item and an amount: 0 when raised by OnItemPurchased, and the given amount when
    /// raised by the two-argument ForcePurchaseItem.
    /// </summary>
    public static event Action<StoreItemID, int> ItemPurchasedEvent;

    static bool isReady = false;
    static Dictionary<string, int> actualValues;

    public static void Init()
    {
    }

    static void Initialized(UnibillState state)
    {
    }


    static void ItemPurchaseSucceeded(PurchasableItem item)
    {
        // Sends the item's Id through the same string mapping as the payment callback.
        OnItemPurchased(item.Id);
    }

    static void onFailed(Unibill.PurchaseFailedEvent e)
    {

    }
#endregion

    public static void PurchaseItem(StoreItemID itemID)
    {
        // The store string comes from StoreIDToString, so each new item needs a case there and one
        // in StringToStoreID.
        Adunion4Unity.Instance.Pay(StoreManager.StoreIDToString(itemID));
        AdPayCallback.Instance.SetCallback(StoreManager.OnItemPurchased);
    }

    public static string GetPriceStringFor(StoreItemID item)
    {
        // Returns the same fixed price string for every item.
        return "$9.99";
    }

    public static void ForcePurchaseItem(StoreItemID itemID)
    {
        Debug.Log("+++ ForcePurchaseItem[1]");
        OnItemPurchased(itemID);
    }

    public static void ForcePurchaseItem(StoreItemID itemID, int actualValue)
    {
        Debug.Log("+++ ForcePurchaseItem[2]");
        // Any other item is ignored: nothing is granted and no event is raised.
        if (itemID == StoreItemID.GoldPackFree)
        {
            PlayerData.AddVip(actualValue);
            if (ItemPurchasedEvent != null)
                ItemPurchasedEvent(itemID, actualValue);
            return;
        }
    }

    public static void OnItemPurchased(string id)
    {
        // For example, "vip2" becomes VipPack2, which grants 250 VIP and sets premium.
        StoreItemID itemID = StringToStoreID(id);
        OnItemPurchased(itemID);
    }

    public static void OnItemPurchased(StoreItemID itemID)
    {
        // VipPack1 and GoldPackFree give VIP without premium, the other VIP and gold packs also
        // set premium, and Pack1 to Pack9 match no case, so they grant nothing.
        switch (itemID)
        {
            case StoreItemID.VipPack1:
                PlayerData.AddVip(10);
                break;

            case StoreItemID.VipPack2:
                PlayerData.AddVip(250);
                PlayerData.SetPremium();
                break;

            case StoreItemID.VipPack3:
                PlayerData.AddVip(1000);
                PlayerData.SetPremium();
                break;

            case StoreItemID.GoldPack1:
                PlayerData.AddGold(30000);
                PlayerData.SetPremium();
                break;

            case StoreItemID.GoldPack2:
                PlayerData.AddGold(240000);
                PlayerData.SetPremium();
                break;

            case StoreItemID.GoldPack3:
                PlayerData.AddGold(1400000);
                PlayerData.SetPremium();
                break;

            case StoreItemID.GoldPackFree:
                PlayerData.AddVip(3);
                break;
        }

        // The event fires for every item, including items that granted nothing.
        if (ItemPurchasedEvent != null)
        {
            ItemPurchasedEvent(itemID, 0);
        }
    }

    /// <summary>
    /// Must stay the inverse of StringToStoreID so ids survive the round trip through the payment
    /// callback; ids not listed fall back to "gold1".
    /// </summary>
    static string StoreIDToString(StoreItemID id)
    {
        switch (id)
        {
            case StoreItemID.VipPack1:
                return "vip1";
            case StoreItemID.VipPack2:
                return "vip2";
            case StoreItemID.VipPack3:
                return "vip3";
            case StoreItemID.GoldPack1:
                return "gold1";
            case StoreItemID.GoldPack2:
                return "gold2";
            case StoreItemID.GoldPack3:
                return "gold3";
            case StoreItemID.GoldPackFree:
                return "goldfree";

            case StoreItemID.Pack1:
                return "pack1";
            case StoreItemID.Pack2:
                return "pack2";
            case StoreItemID.Pack3:
                return "pack3";
            case StoreItemID.Pack4:
                return "pack4";
            case StoreItemID.Pack5:
                return "pack5";
            case StoreItemID.Pack6:
                return "pack6";
            case StoreItemID.Pack7:
                return "pack7";
            case StoreItemID.Pack8:
                return "pack8";
            case StoreItemID.Pack9:
                return "pack9";
            default:
                return "gold1";
        }
    }

    /// <summary>
    /// Unknown strings become GoldPack1, so through OnItemPurchased they grant 30000 gold and
    /// premium.
    /// </summary>
    static StoreItemID StringToStoreID(string idString)
    {
        switch (idString)
        {
            case "vip1":
                return StoreItemID.VipPack1;
            case "vip2":
                return StoreItemID.VipPack2;
            case "vip3":
                return StoreItemID.VipPack3;
            case "gold1":
                return StoreItemID.GoldPack1;
            case "gold2":
                return StoreItemID.GoldPack2;
            case "gold3":
                return StoreItemID.GoldPack3;
            case "goldfree":
                return StoreItemID.GoldPackFree;

            case "pack1":
                return StoreItemID.Pack1;
            case "pack2":
                return StoreItemID.Pack2;
            case "pack3":
                return StoreItemID.Pack3;
            case "pack4":
                return StoreItemID.Pack4;
            case "pack5":
                return StoreItemID.Pack5;
            case "pack6":
                return StoreItemID.Pack6;
            case "pack7":
                return StoreItemID.Pack7;
            case "pack8":
                return StoreItemID.Pack8;
            case "pack9":
                return StoreItemID.Pack9;
            default:
                return StoreItemID.GoldPack1;
        }
    }
}
