// Stand-in for the ad SDK's instant-video promo button: it is never made, so instance stays null
// and the calls change nothing.
public class InstantVideo
{
	public static InstantVideo instance;

	public void Refresh()
	{
	}

	public static void CanShowPromo(bool canShow)
	{
	}

	public static void SetInShop(bool inShop)
	{
	}
}
