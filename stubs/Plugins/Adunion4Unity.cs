// Stand-in for the ad and billing SDK's Unity bridge: logs banners, icons, full-screen ads and
// toasts instead of showing them, counts a rewarded video as watched one frame after it is shown,
// and never completes a purchase.
using System.Collections;
using UnityEngine;

public class Adunion4Unity : MonoBehaviour
{
	private static Adunion4Unity instance;

	public static Adunion4Unity Instance
	{
		get
		{
			if (instance == null)
			{
				instance = CreationHelper.SpawnScriptInstance<Adunion4Unity>(PersistentAnchor.Get());
			}
			return instance;
		}
	}

	public void ShowVideoAd(string placement)
	{
		Debug.Log("[Ads] rewarded video " + placement);
		StartCoroutine(FinishVideo());
	}

	// The game sets the callback right after ShowVideoAd, so the report waits a frame.
	private IEnumerator FinishVideo()
	{
		yield return null;
		AdVedioCallBack.Instance.ReportWatched();
	}

	public void ShowFullScreenAd(string placement) { Debug.Log("[Ads] full-screen ad " + placement); }
	public void ShowBanner(string placement) { Debug.Log("[Ads] banner " + placement); }
	public void CloseBanner() { Debug.Log("[Ads] banner closed"); }
	public void ShowIconMainMenu() { Debug.Log("[Ads] icon"); }
	public void CloseIcon() { Debug.Log("[Ads] icon closed"); }
	public void ShowToast(string message) { Debug.Log("[Ads] toast: " + message); }
	public void ShowFirstAd() { Debug.Log("[Ads] first full-screen ad"); }
	public void initOne() { Debug.Log("[Ads] initialised"); }

	// Billing: the purchase is never reported; only AdPayCallback.ReportPurchase does that.
	public void Pay(string itemId) { Debug.Log("[Billing] pay " + itemId + ": not paid"); }
}
