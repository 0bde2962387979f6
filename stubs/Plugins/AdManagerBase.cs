// Stand-in for the ad library's manager base: a kept singleton behaviour whose interstitials are
// never ready, so none is shown and InterstitialDismissedEvent never fires.
using System;
using UnityEngine;

namespace MIVEFEN.MoPubLib
{
	public abstract class AdManagerBase<T> : MonoBehaviour where T : AdManagerBase<T>
	{
		private static T instance;

		public static event Action InterstitialDismissedEvent;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = CreationHelper.SpawnScriptInstance<T>(PersistentAnchor.Get());
				}
				return instance;
			}
		}

		public virtual void Init()
		{
		}

		public virtual bool AdsEnabled
		{
			get { return true; }
		}

		public bool ShouldWaitForAd()
		{
			return AdsEnabled;
		}

		// The count would pace interstitials; none is ever ready, so it is not kept.
		public static void IncrementGameCounter()
		{
		}

		public static bool IsInterstitialReady()
		{
			return false;
		}

		public static bool TryShowEntryInterstitial()
		{
			return false;
		}

		public static bool TryShowInGameInterstitial()
		{
			return false;
		}
	}
}
