/*
 * Draws one game mode as an item in a scroll list. Load must run before Refresh, since Refresh
 * uses the data, the pane and the bar scale that Load stores. Refresh shows either a locked view
 * with a lock overlay and unlock price, or a playable view with a completion bar. When a locked
 * mode's requirements are met, Refresh unlocks it, redraws and asks the pane for a popup. An
 * overlay still present in the playable view is animated away.
 */
using UnityEngine;
using MoPubLib;

public class GameModeDisplay : ScrollListItem
{
	const string prefabName = "Prefabs/ModeDisplay";
	const string lockPrefabName = "Prefabs/ModeLock";
	const string completionLockPrefabName = "Prefabs/ModeCompletionLock";

	GameModeData data;
	private GameModePane pane;

	public SpriteRenderer picRenderer;
	private Sprite pic;

	public TextMesh modeNameDisplay;
	public SpriteRenderer iconDisplay;

	public GameObject statusGroup;
	public TextMesh percentDisplay;
	public Transform percentBar;
	public GameObject percentBarUnderlay;
	/// <summary>
	/// Full scale of the percent bar. Refresh multiplies its x by the completion fraction.
	/// </summary>
	private Vector3 initialSize;

	public GameObject priceGroup;
	public TextMesh priceDisplay;
	public SpriteRenderer priceIconDisplay;

	private LockOverlay lockOverlay;

	private enum Status
	{
		UnlockingPrice,
		UnlockingLevel,
		Unlocking,
		Unlocked
	}

	private enum Icon
	{
		None,
		Locked,
		Ready
	}

	public static GameModeDisplay Create()
	{
		return CreationHelper.Spawn<GameModeDisplay>(prefabName, default(Vector3));
	}

	public void Load(GameModePane pane, GameModeData gameModeData, HorizontalScrollList scrollList, bool refresh = true)
	{
		data = gameModeData;
		this.pane = pane;

		InitButtons(scrollList);
		LoadPic();

		// Captured before Refresh, because Refresh overwrites this scale.
		initialSize = percentBar.localScale;

		if (refresh)
			Refresh();
	}

	public void Refresh()
	{
		modeNameDisplay.text = data.GetDisplayName();

		if (!data.isUnlocked)
		{
			TogglePicGrayscale(true);

			percentDisplay.gameObject.SetActive(false);
			percentBar.gameObject.SetActive(false);
			percentBarUnderlay.SetActive(false);

			SetIcon(Icon.Locked);

			// The mode stays locked while either requirement is unmet: the player level is below
			// levelToUnlock, or the previous mode's completion is below
			// previousCompletionToUnlock.
			if (data.levelToUnlock > PlayerData.Level || data.previousCompletionToUnlock > data.parent.GetPreviousModeCompletion(data))
				SetLock();
			else
			{
				// The recursive Refresh now takes the unlocked branch, where any existing overlay
				// is animated out.
				data.Unlock();
				Refresh();
				pane.ShowUnlockedPopup();
			}
		}
		else
		{
			// A new mode gets an overlay and price here. TogglePrice(false) below hides the price
			// again, so only the overlay remains, and it is then animated away.
			if (data.isNew)
				SetLock();

			percentDisplay.gameObject.SetActive(true);
			percentDisplay.text = data.percentComplete + "%";

			percentBar.gameObject.SetActive(true);
			percentBarUnderlay.SetActive(true);
			// Example: a full x of 2 at 40 percent gives 2 * 40 / 100 = 0.8.
			percentBar.localScale = new Vector3(initialSize.x * data.percentComplete / 100, initialSize.y, initialSize.z);

			TogglePrice(false);

			TogglePicGrayscale(false);

			SetIcon(Icon.Ready);

			if (lockOverlay)
			{
				// The overlay slides to local y 0.44 and then gets a Remove message. Meanwhile the
				// item grows by 10 percent at 0.2 s and returns at 0.31 s, each step lasting 0.1
				// s.
				iTween.MoveTo(lockOverlay.gameObject, iTween.Hash("y", 0.44f, "time", 0.5f, "oncompletetarget", lockOverlay.gameObject, "oncomplete", "Remove"));
				iTween.ScaleTo(gameObject, iTween.Hash("scale", transform.localScale * 1.1f, "time", 0.1f, "delay", 0.2f,
					"easetype", iTween.EaseType.easeOutSine));
				iTween.ScaleTo(gameObject, iTween.Hash("scale", transform.localScale, "time", 0.1f, "delay", 0.31f,
					"easetype", iTween.EaseType.easeInSine));

				this.Invoke(ShineButtons, 0.25f);
			}
		}
	}

	/// <summary>
	/// Creates the overlay only once. A positive levelToUnlock picks the level lock, otherwise the
	/// completion lock. A VIP price wins over gold; with neither, the price label keeps its
	/// previous text.
	/// </summary>
	private void SetLock()
	{
		if (!lockOverlay)
		{
			if (data.levelToUnlock > 0)
			{
				LevelLockOverlay overlay = LevelLockOverlay.Create(lockPrefabName, transform);
				overlay.SetLevel(data.levelToUnlock);
				lockOverlay = overlay;
			}
			else
			{
				CompletionLockOverlay overlay = CompletionLockOverlay.Create(completionLockPrefabName, transform);
				overlay.SetCompletion(data.previousCompletionToUnlock);
				lockOverlay = overlay;
			}
		}
		TogglePrice(true);
		Price price = data.costToUnlock;
		if (price.HasVipPrice())
		{
			priceIconDisplay.sprite = SpriteManager.Instance.menuVipLight;
			priceDisplay.text = "" + price.Vip;
		}
		else if (price.HasGoldPrice())
		{
			priceIconDisplay.sprite = SpriteManager.Instance.menuGoldLight;
			priceDisplay.text = "" + price.Gold;
		}
	}

	private void ShineButtons()
	{
		ButtonShineAnimation[] shines = GetComponentsInChildren<ButtonShineAnimation>(true);

		foreach (ButtonShineAnimation shine in shines)
		{
			shine.Shine();
		}
	}

	/// <summary>
	/// Price group and status group are never shown together.
	/// </summary>
	private void TogglePrice(bool enable)
	{
		priceGroup.SetActive(enable);
		statusGroup.SetActive(!enable);
	}


	private void LoadPic()
	{
		// Unlisted modes keep the classic picture. Each listed pair of modes shares one picture.
		Sprite pic = SpriteManager.Instance.modePicClassic;
		switch (data.mode)
		{
			case GameMode.Classic:
			case GameMode.Beginner:
				pic = SpriteManager.Instance.modePicClassic;
				break;
			case GameMode.Duel:
			case GameMode.Standard:
                pic = SpriteManager.Instance.modePicDuel;
				break;
			case GameMode.Checkpoints:
			case GameMode.Expert:
                pic = SpriteManager.Instance.modePicCheckpoints;
				break;
			case GameMode.Elimination:
			case GameMode.Master:
                pic = SpriteManager.Instance.modePicElimination;
				break;
		}
		picRenderer.sprite = pic;
	}

	private void TogglePicGrayscale(bool enable)
	{
		picRenderer.material.SetFloat("_GrayscaleFactor", enable ? 1 : 0);
	}

	private void UnloadPic()
	{
	}

	private void OnDestroy()
	{
		UnloadPic();
	}

	private void ClickedAction()
	{
		pane.GameModeClicked(data);
	}

	private void SetIcon(Icon icon)
	{
		switch (icon)
		{
			case Icon.None:
				iconDisplay.gameObject.SetActive(false);
				break;
			case Icon.Locked:
				iconDisplay.gameObject.SetActive(true);
				iconDisplay.sprite = SpriteManager.Instance.menuIconLockedLight;
				break;
			case Icon.Ready:
				iconDisplay.gameObject.SetActive(true);
				iconDisplay.sprite = SpriteManager.Instance.menuIconPlayLight;
				break;
		}
	}
}
