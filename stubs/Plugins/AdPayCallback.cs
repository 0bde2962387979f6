// Stand-in for the billing SDK's purchase callback holder: nothing pays, so only a test's call to
// ReportPurchase reports a purchase.
using System;

public class AdPayCallback
{
	private static AdPayCallback instance;
	private Action<string> callback;

	public static AdPayCallback Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AdPayCallback();
			}
			return instance;
		}
	}

	public void SetCallback(Action<string> onPurchased)
	{
		callback = onPurchased;
	}

	public void ReportPurchase(string itemId)
	{
		if (callback != null)
		{
			callback(itemId);
		}
	}
}
