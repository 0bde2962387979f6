/*
 * Lists one chapter's game modes in a horizontal scroll list built at run time. Load stores the
 * chapter, clears the list and creates one GameModeDisplay per mode. Show slides the list in from
 * the left, and Hide slides it out to the right. A click either picks an unlocked mode or starts
 * unlocking it; a paid unlock waits in gameModePendingUnlock until the confirm popup answers.
 */
using UnityEngine;
using MoPubLib;

public class GameModePane : Pane
{
	private ChapterData parentChapter;
	
	public string paneTitle;

	private GameModeDisplay[] displays;
	public Transform scrollListAnchor;
	public HorizontalScrollList scrollList;
	
	/// <summary>
	/// Set before the spend popup opens, because the popup's callback takes no argument.
	/// </summary>
	private GameModeData gameModePendingUnlock;

	public override void Init()
	{
		scrollList.Init();
		base.Init();
	}
	
	/// <summary>
	/// Must run before Show. Refresh does nothing while parentChapter or displays is still null.
	/// </summary>
	public void Load(ChapterData parentChapter, bool refresh = true)
	{
		this.parentChapter = parentChapter;
		
		parentChapter.Refresh();
		
		EraseLast();
		LoadNewDisplays(refresh);
	}

	protected override void WillShow()
	{
		base.WillShow();
		Refresh();
	}
	
	public override void Show()
	{
		Adunion4Unity.Instance.ShowIconMainMenu();
		
		WillShow();
		
		// The list starts four units to the left and slides to 0 over 0.5 s, when ShowFinished
		// runs.
		scrollListAnchor.transform.SetLocalPositionX(-4);

		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash(
			"x", 0,
			"time", 0.5f
		));
		
		Invoke("ShowFinished", 0.5f);
	}
	
	public override void Hide()
	{
		Adunion4Unity.Instance.CloseIcon();
		
		WillHide();
		
		// Hide's slide takes 0.25 s, half as long as Show's. HideFinished then stops the tween.
		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash(
			"x", 4,
			"time", 0.25f,
			"easetype", iTween.EaseType.easeInCubic
		));
		
		Invoke("HideFinished", 0.25f);
	}
	
	protected override void HideFinished()
	{
		base.HideFinished();
		
		iTween.Stop(scrollListAnchor.gameObject);
	}

	public override void Refresh()
	{
		if (parentChapter != null && displays != null)
		{
			parentChapter.Refresh();
			
			foreach (GameModeDisplay d in displays)
			{
				d.Refresh();
			}
		}
	}
	
	private void EraseLast()
	{
		scrollList.Clear();
	}
	
	private void LoadNewDisplays(bool refresh = true)
	{
		displays = new GameModeDisplay[parentChapter.ModeCount];
		
		for (int i=0; i<displays.Length; i++)
		{
			GameModeDisplay newGameModeDisplay = GameModeDisplay.Create();
			newGameModeDisplay.Load(this, parentChapter.gameModes[i], scrollList, refresh);
			
			scrollList.AddElement(newGameModeDisplay.transform);
			displays[i] = newGameModeDisplay;
		}
		
		scrollList.FitBoundsToLength();
	}
	
	/// <summary>
	/// A cost with no prices unlocks at once with no popup. Otherwise a confirm popup or a
	/// missing-funds popup is shown.
	/// </summary>
	private void TryUnlocking(GameModeData gameMode)
	{
		// Can be unlocked for gold...
		if (gameMode.costToUnlock.HasNoPrices())
		{
			Unlock(gameMode);
		}
		// Must be unlocked with vip
		else
		{
			gameModePendingUnlock = gameMode;
			
			if (PlayerData.CanSpendResources(gameMode.costToUnlock))
			{
				PopupManager.CreateSpendConfirmPopup(gameMode.costToUnlock, UnlockPendingGameMode, null, "Unlock", "Are you sure you want to unlock?", "UNLOCK");
			}
			else
			{
				PopupManager.CreateInsufficientFundsPopup(gameMode.costToUnlock);
			}
		}
	}
	
	private void UnlockPendingGameMode()
	{
		// Checked and paid in the callback, since funds may have changed while the popup was open.
		if (gameModePendingUnlock && PlayerData.TrySpendingResources(gameModePendingUnlock.costToUnlock))
		{
			Unlock(gameModePendingUnlock);
		}
	}
	
	private void Unlock(GameModeData gameMode)
	{
		gameMode.Unlock();
		Refresh();
	}
	
	public void ShowUnlockedPopup()
	{
	}
	
	public void GameModeClicked(GameModeData clickedMode)
	{
		if (clickedMode.isUnlocked)
			GameModeChosen(clickedMode);
		else
			TryUnlocking(clickedMode);
	}

	public void GameModeChosen(GameModeData chosenMode)
	{
		MenuControl.instance.GameModePicked(chosenMode);
	}
	
	private void ShowChapters()
	{
		MenuControl.instance.ShowPane(PaneType.ChooseChapter, true);	
	}
	
	public void LevelupWindowHidden()
	{
		Refresh();
	}
}
