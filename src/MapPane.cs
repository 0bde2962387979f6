/*
 * Lists the maps of one game mode and handles clicks on them. Load stores the mode, clears the
 * scroll list and builds a MapDisplay per map, optionally focusing one. Refresh iterates those
 * displays, so Load must run before Show. A click unlocks a locked map, skips the cooldown of a
 * cooling map or picks a ready one. A paid unlock or skip waits in a pending field for the confirm
 * popup's callback.
 */
using UnityEngine;
using MoPubLib;

public class MapPane : Pane
{
	public Transform scrollListAnchor;
	public HorizontalScrollList scrollList;
	
	private MapDisplay[] mapDisplays;
	
	private GameModeData parentMode;
	/// <summary>
	/// Each is held between opening the spend popup and its callback, which takes no argument.
	/// Unlock and skip use separate fields so they cannot overwrite each other.
	/// </summary>
	private MapData mapPendingUnlock;
	private MapData mapPendingSkip;
	
	public override void Init()
	{
		scrollList.Init();
		base.Init();
	}
	
	public void Load(GameModeData parentMode)
	{
		this.parentMode = parentMode;
		ClearExisting();
		
		CreateDisplays();
	}
	
	public void Load(GameModeData parentMode, int element)
	{
		this.parentMode = parentMode;
		ClearExisting();
		
		CreateDisplays();
		
		// Focuses the element at that index, after the displays exist.
		scrollList.FocusElement(element);
	}
	
	protected override void WillShow()
	{
		base.WillShow();
		Refresh();
	}
	
	public override void Show()
	{
		WillShow();
		
		// The list starts twelve units to the left and slides to 0 in 0.5 s. Hide sends it twelve
		// units to the right.
		scrollListAnchor.transform.SetLocalPositionX(-12);

		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash(
			"x", 0f,
			"time", 0.5f
		));
		
		Invoke("ShowFinished", 0.5f);
		
		Refresh();
	}
	
	public override void Hide()
	{
		WillHide();
		
		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash(
			"x", 12f,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeInQuint
		));
		
		Invoke("HideFinished", 0.5f);
	}

	protected override void HideFinished()
	{
		base.HideFinished();
		
		iTween.Stop(scrollListAnchor.gameObject);
	}
	
	public override void Refresh()
	{
		foreach (MapDisplay d in mapDisplays)
		{
			d.Refresh();
		}
	}
	
	private void CreateDisplays()
	{
		mapDisplays = new MapDisplay[parentMode.maps.Length];
		
		for (int i=0; i<mapDisplays.Length; i++)
		{
			mapDisplays[i] = MapDisplay.Create();
			mapDisplays[i].Load(this, parentMode.maps[i], scrollList);
			
			scrollList.AddElement(mapDisplays[i].transform);
		}
		
		scrollList.FitBoundsToLength();
	}
	
	private void ClearExisting()
	{
		scrollList.Clear();
	}
	
	public void MapClicked(MapData mapData)
	{
		// The order matters: a locked map is never treated as cooling down, and only an unlocked
		// map with no cooldown is chosen.
		if (!mapData.isUnlocked)
			TryUnlocking(mapData);
		else if (mapData.HasCooldown)
			TrySkippingDelay(mapData);
		else
			ChooseMap(mapData);
	}
	
	private void TryUnlocking(MapData mapData)
	{
		// Can be unlocked for gold...
		if (mapData.costToUnlock.HasNoPrices())
		{
			Unlock(mapData);
		}
		// Must be unlocked with vip
		else
		{
			mapPendingUnlock = mapData;
			
			if (PlayerData.CanSpendResources(mapData.costToUnlock))
			{
				PopupManager.CreateSpendConfirmPopup(mapData.costToUnlock, UnlockPendingMap, null, "Unlock", "Are you sure you want to unlock?", "UNLOCK");
			}
			else
			{
				PopupManager.CreateInsufficientFundsPopup(mapData.costToUnlock);
			}
		}
	}
	
	private void UnlockPendingMap()
	{
		if (mapPendingUnlock && PlayerData.TrySpendingResources(mapPendingUnlock.costToUnlock))
		{
			Unlock(mapPendingUnlock);
		}
	}
	
	private void Unlock(MapData mapData)
	{
		mapData.Unlock();
		Refresh();
	}
	
	private void TrySkippingDelay(MapData mapData)
	{
		// Can skip for gold...
		if (mapData.costToSkipDelay.HasNoPrices())
		{
			SkipDelay(mapData);
		}
		// Must skip with vip
		else
		{
			mapPendingSkip = mapData;

			if (PlayerData.CanSpendResources(mapData.costToSkipDelay))
			{
				PopupManager.CreateSpendConfirmPopup(mapData.costToSkipDelay, SkipDelayOnPendingMap, null, "Skip", "Are you sure you want to skip?", "SKIP");
			}
			else
			{
				PopupManager.CreateInsufficientFundsPopup(mapData.costToSkipDelay);
			}
		}
	}
	
	private void SkipDelayOnPendingMap()
	{
		if (mapPendingSkip && PlayerData.TrySpendingResources(mapPendingSkip.costToSkipDelay))
		{
			SkipDelay(mapPendingSkip);
		}
	}
	
	private void SkipDelay(MapData mapData)
	{
		// The cleared cooldown is saved right away, then the displays are redrawn to show the map
		// as ready.
		mapData.ClearCooldown();
		mapData.Save();
		Refresh();
	}
	
	public void ChooseMap(MapData mapData)
	{
		MenuControl.instance.MapPicked(mapData);
	}
	
	public void RewardsAction()
	{
		MenuControl.instance.ShowRewardsForCurrentGameMode();
	}
}
