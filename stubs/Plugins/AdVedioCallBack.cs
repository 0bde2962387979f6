// Stand-in for the ad SDK's rewarded-video callback holder: Adunion4Unity reports each video as
// watched through it.
using System;

public class AdVedioCallBack
{
	private static AdVedioCallBack instance;
	private Action callback;

	public static AdVedioCallBack Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AdVedioCallBack();
			}
			return instance;
		}
	}

	public void SetCallback(Action onWatched)
	{
		callback = onWatched;
	}

	internal void ReportWatched()
	{
		if (callback != null)
		{
			callback();
		}
	}
}
