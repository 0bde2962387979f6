/*
 * Connects the game's ad calls to Adunion4Unity through a singleton built on AdManagerBase. Init
 * hands setup to that plugin, and AdsEnabled turns ads on or off from the player's premium status.
 */
using UnityEngine;
using System;
using MIVEFEN.MoPubLib;
using MIVEFEN.MoPubLib.MyMiniJSON;

public class AdManager : AdManagerBase<AdManager>
{
	private static string logTag = "[AdManager]" ;

	public bool Initialized { get; private set; }

	#region public delegates

	/// <summary>
	/// Both events start with an empty delegate, so raising them needs no null check even when
	/// nothing has subscribed.
	/// </summary>
	public static event Action InterstitialReceiveFailed = delegate {};
	public static event Action InterstitialClosed = delegate {};

	#endregion

	public override void Init()
	{
		Debug.Log("+++ AdManager Initialized");
        Adunion4Unity.Instance.CloseBanner();//关闭banner
        Adunion4Unity.Instance.ShowFirstAd();//激活一次全屏接口
		Adunion4Unity.Instance.initOne();
    }

	private void ListenToRewardedVideoEvents()
	{ }
	
	public override bool AdsEnabled
	{ 
		// Ads are on for any player for whom PlayerData.IsPremium() returns false.
		get { return !PlayerData.IsPremium(); }
	}

	#region Event handlers

	void HandleConnectionStateChangedEvent (bool available) {}

	void HandleInterstitialReceivedEvent () {}

	void HandleInterstitialExpiredEvent () {}

	void HandleInterstitialDismissedEvent () 
	{
	}

	void HandleInterstitialReceiveFailedEvent () 
	{ 
	}

	void HandleVideoAdReceived()
	{ }
	
	void HandleVideoAdReceiveFailed()
	{ }
	
	void HandleVideoInterstitialAdDismissed()
	{ }
	
	void HandleVideoAdFinished()
	{ }
	
	void HandleVideoInterstitialShowFailed()
	{ }

	#endregion

	public bool CameBackFromGame()
	{
		// Returns false in every case.
		return false;
	}

	#region video ads

	public void PlayVideoAd()
	{
	}

	#endregion
}
