/*
 * Shows one car in the garage list, with its hit points, a status light, a repair button tint and
 * a countdown overlay while a repair or upgrade runs. Load creates the overlay once, hidden, and
 * must run before Refresh uses it. While a timer runs, the car can't be chosen and its picture is
 * gray. A delayed Refresh at the end of the timer redraws the car.
 */
using UnityEngine;

public class GarageCarDisplay : ScrollListItem
{
	const string prefabPath = "Prefabs/CarDisplay";
	const string lockPrefabPath = "Prefabs/CarTimeLock";

	CarData data;

	public TextMesh carNameDisplay;
	public TextMesh hitPointDisplay;

	public SpriteRenderer picRenderer;
	public SpriteRenderer statusRenderer;
	public SpriteRenderer repairRenderer;

	public TimeLockOverlay lockOverlay;

	private bool canBeChosen;

	private Sprite pic;

	public static GarageCarDisplay Create()
	{
		return CreationHelper.Spawn<GarageCarDisplay>(prefabPath, default(Vector3));
	}

	public void Load(CarData data, HorizontalScrollList scrollList)
	{
		this.data = data;

		InitButtons(scrollList);

		if (!lockOverlay)
		{
			lockOverlay = TimeLockOverlay.Create(lockPrefabPath, transform);
			lockOverlay.Hide();
		}

		LoadPic();

		Refresh();
	}

	public void Refresh()
	{
		// Refreshes the car data before any value below is read.
		data.Refresh(true);

		carNameDisplay.text = data.displayName;
		hitPointDisplay.text = data.RemainingPlayerHitpoints + "/" + data.hitPoints.CurrentValue;

		if (data.IsOwned)
		{
			repairRenderer.sprite = data.CanRepair() ? SpriteManager.Instance.menuSquareButtonGreen : SpriteManager.Instance.menuSquareButtonGray;

			// Repair is checked before upgrade, so when both are pending the overlay shows the
			// repair timer.
			if (data.HasRepairDelay())
			{
				canBeChosen = false;
				lockOverlay.label.text = "Repairing";
				lockOverlay.Countdown(data.RepairDelay);
				// Refresh runs again when this delay ends, so the next state gets drawn without
				// user input.
				this.Invoke(CountdownFinished, data.RepairDelay);
				SetStatus(CarReadyStatus.NotReady);
			}
			else if (data.HasUpgradeDelay())
			{
				canBeChosen = false;
				lockOverlay.label.text = "Upgrading";
				lockOverlay.Countdown(data.LongestUpgradeDelay);
				this.Invoke(CountdownFinished, data.LongestUpgradeDelay);
				SetStatus(CarReadyStatus.NotReady);
			}
			else
			{
				canBeChosen = true;
				lockOverlay.Hide();
				SetStatus(CarReadyStatus.Ready);
			}
		}
		else
		{
			// Unowned cars can still be chosen, so tapping one opens its details.
			canBeChosen = true;
			lockOverlay.Hide();
			SetStatus(CarReadyStatus.Locked);

			repairRenderer.sprite = SpriteManager.Instance.menuSquareButtonGray;
		}

		TogglePicGrayscale(!canBeChosen);
	}

	private void LoadPic()
	{
		picRenderer.sprite = SpriteManager.Instance.GetCarSprite(data.model);
	}

	private void TogglePicGrayscale(bool enable)
	{
		picRenderer.material.SetFloat("_GrayscaleFactor", enable ? 1 : 0);
	}

	private void UnloadPic()
	{
	}

	private void CountdownFinished()
	{
		Refresh();
	}

	private void SetStatus(CarReadyStatus status)
	{
		// Locked, and any status not listed, falls back to the dark lock icon.
		Sprite icon = SpriteManager.Instance.menuIconLockedDark;
		switch(status)
		{
			case CarReadyStatus.Ready : icon = SpriteManager.Instance.menuLightGreen; break;
			case CarReadyStatus.NotReady : icon = SpriteManager.Instance.menuLightOrange; break;
			case CarReadyStatus.Error : icon = SpriteManager.Instance.menuLightRed; break;
		}
		statusRenderer.sprite = icon;
	}

	public void TryToChoose()
	{
		if (canBeChosen)
		{
			MenuControl.instance.ShowCarDetails(data);
		}
	}

	private void RepairAction()
	{
		// Does nothing unless CanRepair allows a repair. Afterwards Refresh redraws the car's new
		// state.
		if (data.CanRepair())
		{
			data.StartRepair();
			Refresh();
		}
	}

	private void PressedAction()
	{
		TryToChoose();
	}

	private void OnDestroy()
	{
		UnloadPic();
	}
}
