/*
 * Shows one car's details in the menu and handles every action on it: buying, unlocking,
 * repairing, skipping repairs, recolouring, upgrading and picking it to race. Refresh is the hub.
 * LoadCarDetails, the confirm callbacks, timer expiry, closing the upgrade window and the promo
 * poll in Update all lead into it, and it rebuilds the buttons, price, lock and stat bars from the
 * CarData's current state. A showcase mode slides the side panels out with 0.5 s iTween
 * animations, guarded by a transition flag. A promo mode swaps the bottom bar for a special-offer
 * canvas tied to the current promo pack. Buying, unlocking and repairs open a confirm popup whose
 * callback checks funds again before acting.
 */
using UnityEngine;
using MoPubLib;

public class CarDetailsPane : Pane
{
	public CarDetailsUpgradeWindow upgradeWindow;
	
	/// <summary>
	/// The car currently shown. Every method below reads it, so LoadCarDetails must run before
	/// Refresh, Show or any action.
	/// </summary>
	private CarData carData;
	public TextMesh carNameDisplay;
	
	public CarStatBar hitPointsBar;
	public CarStatBar accelerationBar;
	public CarStatBar maxSpeedBar;
	public CarStatBar nitroSpeedBar;
	public CarStatBar nitroAmountBar;
	
	public CarDetailsLock lockDisplay;
	
	/// <summary>
	/// Only compared with CarDetailFlow.Garage in Refresh, where the result is passed to the
	/// buttons. The one-argument LoadCarDetails leaves it as it was.
	/// </summary>
	private CarDetailFlow currentFlow;
	
	public MenuCarShowcase carShowcase;
	public CarDetailsButtons buttons;
	public CarDetailsPrice priceDisplay;
	
	public GameObject leftPane;
	public GameObject bottomBar;
	public GameObject carPick;
	/// <summary>
	/// Resting height of the left pane, captured once in Init. MoveUIIn and MoveUIOut move the pane
	/// between this value and two units above it.
	/// </summary>
	private float initialLeftPanePosition;
	
	/// <summary>
	/// True while the panels are moved out and the car is shown alone. isInTransition is set for
	/// the 0.5 s of each toggle so that further toggles are ignored and CanHide refuses mid-slide.
	/// </summary>
	private bool isInShowcaseMode = false;
	private bool isInTransition = false;
	
	public CarDetailsNewCarLabel newCarLabel;
	
	public TextMesh currentPowerDisplay;
	public TextMesh maxPowerDisplay;
	
	public GameObject sideArrows;
	
	public Window insufficientPowerWindow;
	public TextMesh insufficientPowerCurrent;
	public TextMesh insufficientPowerDisplay;
	public TextMesh insufficientPowerBodyDisplay;
	public TextMesh insufficientPowerButtonDisplay;
	
	private int insufficientPowerRequired;
		
	#region Special offer
	// VHOD: naprej je cela uvoditev za prikazat special offer y bottom bar
	public GameObject specialOffer;		// cel objekt s celim canvasom, sam ko je offer aktiven
	private bool specialOfferActive = false;	// ali je offer aktiven oz. ali je bil attachat
	
	public GameObject prevCarButton;	// gumba za preklopt auto naprej nazaj
	public GameObject nextCarButton;
	
	public TextMesh specialOfferVipDisplay;	// textmeshi za izpisat kolk VIPOV in kolk GOLDA je notr
	public TextMesh specialOfferGoldDisplay;
	
	public GameObject upgradeExclamationMark;
	public bool SpecialOfferActive {
		get {return specialOfferActive;}
	}
	// VRATA: tu se konca uvoditev special offera
	
	#endregion

	
	public override void Init()
	{
		base.Init();
		
		newCarLabel.Init ();
		
		// Must run before any MoveUIIn or MoveUIOut, both of which offset from this value.
		initialLeftPanePosition = leftPane.transform.position.y;
	}
	
	// VHOD: naprej se ta funkcija za aktivacijo promo pack canvasa
	public void SetForPromo(){
		DataManager dm = DataManager.Instance;	// prvi se dobi pointer na datamanager, ki ve kaj se dogaja
		
		if (dm.promoPackManager.IsPromoOngoing) {	// tu se vprasa ce je promo aktiven 
			bottomBar.SetActive(false);				// disablanje originalno aktivne vsebine
			specialOffer.SetActive(true);			// enablanje promo vsebine
			prevCarButton.SetActive(false);
			nextCarButton.SetActive(false);			// disablanje gumbov ker ni potreben
			
			specialOfferActive = true;				// postavit flag, da je treba na koncu enablat vsebino
			
			PromoPackData ppd = dm.promoPackManager.CurrentPack; // dobit current pack in do autota
			specialOfferVipDisplay.text = " + " + ppd.vipAmount;
			specialOfferGoldDisplay.text = " + " + ppd.cashAmount;
			
			CarData cd = dm.carDataManager.FindCarByModel(ppd.carModel);
			// The one-argument overload is used, so the previous currentFlow stays in effect for
			// the promo car.
			LoadCarDetails(cd);
		} else {
			ClearPromo();	// ce ni nic ponudby se nastavi na default canvas 
		}
	}
	
	/// <summary>
	/// Exact reverse of the promo branch of SetForPromo. Update also calls it when the promo ends
	/// while the offer is still on screen.
	/// </summary>
	public void ClearPromo(){
		bottomBar.SetActive(true);
		specialOffer.SetActive(false);
		prevCarButton.SetActive(true);
		nextCarButton.SetActive(true);
		specialOfferActive = false;
	}
	// VRATA: tu se konca funkcija za promo pack canvasa
	
	public void LoadCarDetails(CarData data)
	{
		// Both overloads replace the shown car and redraw at once. This one keeps whatever flow an
		// earlier call set.
		this.carData = data;
		Refresh();
	}
	
	public void LoadCarDetails(CarData data, CarDetailFlow flow)
	{
		this.carData = data;
		this.currentFlow = flow; 
		Refresh();
	}	
	
	/// <summary>
	/// Owned cars choose a button state from their repair status: being repaired, repairable or
	/// ready. They show the time lock while a repair or upgrade timer runs. Unowned cars are
	/// auto-unlocked when the player's level allows; otherwise they stay locked behind level and
	/// cost, or are unlocked and waiting to be bought. Every leaf branch sets the buttons, price
	/// and lock display, so none keeps the previous car's state.
	/// </summary>
	public override void Refresh()
	{
		carData.Refresh(true);
		carNameDisplay.text = carData.displayName;
		
		// An open upgrade window is shown again with the new car, which keeps it in step when the
		// arrows cycle owned cars.
		if (upgradeWindow.IsActive())
		{
			upgradeWindow.Show(carData);
		}
			
		carShowcase.ShowCar(carData.model);
		carShowcase.SetColor(carData.CurrentPlayerMenuColor);
		
		RefreshStatBars();
		
		// Drops any DelayFinished timer left from an earlier call. The branches below schedule a
		// new one only while a repair or upgrade delay is running.
		this.CancelInvoke(DelayFinished);
		
		bool garageFlow = currentFlow == CarDetailFlow.Garage;
		
		if (carData.isOwned)
		{
			bool beingRepaired = carData.HasRepairDelay();
			bool beingUpgraded = carData.HasUpgradeDelay();
			
			buttons.SetUpgradesAvailable(!carData.IsFullyUpgraded());
			
			// A newly owned car opens straight into showcase mode with the new-car label and
			// without side arrows. It is marked not-new one second later through Invoke on the
			// CarData.
			if (carData.isNew)
			{
				ToggleShowcaseMode(enable: true, newCar: true);
				newCarLabel.Toggle(show: true);
				newCarLabel.PlayDelayed(5.0f);
				carData.Invoke("SetNotNew", 1.0f);
				sideArrows.SetActive(false);
			}
			else
			{
				newCarLabel.Toggle(show: false);
			}
			
			if (beingRepaired)
			{
				// The repair lock shows both timers. DelayFinished runs Refresh again after
				// GetShorterDelay seconds, so the pane changes state without any input.
				lockDisplay.ShowTimeLock(carData.RepairDelay, carData.LongestUpgradeDelay);
				buttons.SetForState(CarState.BeingRepaired, garageFlow, carData.HasColors());
				priceDisplay.SetPrice("Skip repair:", carData.GetRepairSkipPrice());
				
				Invoke("DelayFinished", carData.GetShorterDelay());
			}
			else
			{
				if (carData.CanRepair())
				{
					buttons.SetForState(CarState.Repairable, garageFlow, carData.HasColors());
					priceDisplay.SetPriceAndTime("Repair for:", carData.GetRepairPrice(), carData.GetRepairTime());
				}
				else
				{
					priceDisplay.Hide();
					buttons.SetForState(CarState.Ready, garageFlow, carData.HasColors());
				}
				
				// An upgrade runs while the car stays usable: the lock shows only the upgrade
				// timer, with the repair time as 0, and Refresh is scheduled again for when a
				// delay ends.
				if (beingUpgraded)
				{
					lockDisplay.Hide();
					lockDisplay.ShowTimeLock(0, carData.LongestUpgradeDelay);
					
					Invoke("DelayFinished", carData.GetShorterDelay());
				}
				else
				{
					lockDisplay.Hide();	
				}
			}
		}
		else
		{
			// Unowned cars cannot be upgraded, so upgrades are switched off for every branch
			// below.
			buttons.SetUpgradesAvailable(false);
			
			// Not unlocked
			if (!carData.IsUnlocked)
			{
				// Can be auto unlocked?
				if (carData.CanAutoUnlock(PlayerData.Level))
				{
					// Auto-unlock makes this car the last chosen one and runs Refresh again. With
					// the car now unlocked, that nested call lands in the unlocked-but-not-bought
					// branch.
					carData.Unlock();
					
					DataManager.Instance.carDataManager.LastChosen = carData;
					
					Refresh();
				}
				else
				{
					ToggleReady(false);
					buttons.SetForState(CarState.Locked, garageFlow, carData.HasColors());
					priceDisplay.SetPrice("Unlock for:", carData.unlockCost);
					lockDisplay.ShowLevelLock(carData.unlockLevel, carData.unlockCost);
				}
			}
			// Unlocked but not buyed
			else
			{
				ToggleReady(false);
				buttons.SetForState(CarState.Unlocked, garageFlow, carData.HasColors());
				priceDisplay.SetPrice("Buy for:", carData.buyCost);
				lockDisplay.Hide();
			}
		}
		
		// The power texts and the upgrade mark are set for every state, including the auto-unlock
		// path after its nested Refresh.
		currentPowerDisplay.text = carData.GetCurrentPower().ToString();
		maxPowerDisplay.text = "(MAX: " + carData.GetMaxPower().ToString() + ")";
		
		upgradeExclamationMark.SetActive(CanUpgradeAnything());
	}
	
	/// <summary>
	/// True only for an owned car where at least one of the four upgradable properties has a next
	/// level the player's gold covers. This drives upgradeExclamationMark.
	/// </summary>
	private bool CanUpgradeAnything() {
		return carData.isOwned && (
				CanUpgrade(carData.dtData.accelTime) ||
				CanUpgrade(carData.dtData.maxSpeed) ||
				CanUpgrade(carData.nitroData.maxSpeed) ||
				CanUpgrade(carData.nitroData.tanks)
			);
	}
	
	/// <summary>
	/// An equal cost counts as affordable: NextCost 500 with Gold 500 gives true, and Gold 499
	/// gives false. A property with no next level is never upgradable, whatever the gold.
	/// </summary>
	private bool CanUpgrade(DataProperty prop) {
		return prop.HasNextLevel && prop.NextCost <= PlayerData.Gold;
	}
	
	/// <summary>
	/// Only the hit-points bar also receives the remaining hitpoints. The other four bars get the
	/// stat data alone.
	/// </summary>
	private void RefreshStatBars()
	{
		hitPointsBar.SetForActual(
				carData.GetStatData(CarStatType.HitPoints),
				carData.RemainingPlayerHitpoints
			);
		
		accelerationBar.SetForActual(
				carData.GetStatData(CarStatType.Acceleration)
			);
		
		maxSpeedBar.SetForActual(
				carData.GetStatData(CarStatType.MaxSpeed)
			);
		
		nitroSpeedBar.SetForActual(
				carData.GetStatData(CarStatType.NitroSpeed)
			);
		
		nitroAmountBar.SetForActual(
				carData.GetStatData(CarStatType.NitroAmount)
			);	
	}
	
	private void ToggleReady(bool ready)
	{
	}
	
	/// <summary>
	/// Called when the upgrade window closes. It reverses the MoveUIOut done by UpgradesAction and
	/// redraws, since upgrades may have changed stats and timers.
	/// </summary>
	public void UpgradeWindowHidden()
	{
		MoveUIIn();
		sideArrows.SetActive(true);
		
		Refresh();
	}
	
	/// <summary>
	/// Timer target scheduled by Refresh while a repair or upgrade delay is running.
	/// </summary>
	private void DelayFinished()
	{
		Refresh();
	}
	
	/// <summary>
	/// Does nothing when there is nothing to repair or a repair is already running. Otherwise it
	/// asks for confirmation or shows the missing-funds popup.
	/// </summary>
	public void Repair()
	{
		if (carData.HasAnythingToRepair() && !carData.HasRepairDelay())
		{
			if (PlayerData.CanSpendResources(carData.GetRepairPrice()))
			{
				PopupManager.CreateSpendConfirmPopup(carData.GetRepairPrice(), ConfirmRepair, null, "Repair", "Are you sure you want to repair?", "REPAIR");
				
			}
			else
			{
				PopupManager.CreateInsufficientFundsPopup(carData.GetRepairPrice());
			}
		}
	}
	
	public void ConfirmRepair()
	{
		// Funds are checked again because the balance may have changed while the popup was open.
		if (PlayerData.CanSpendResources(carData.GetRepairPrice()))
		{
			carData.StartRepair();
			Refresh();
			Notifications.Instance.AskForNotifs();
		}
	}
	
	/// <summary>
	/// Skipping is priced by GetRepairSkipPrice, separate from the repair price. The confirm
	/// callback does the spending.
	/// </summary>
	public void SkipRepair()
	{
		if (PlayerData.CanSpendResources(carData.GetRepairSkipPrice()))
		{			
			PopupManager.CreateSpendConfirmPopup(carData.GetRepairSkipPrice(), ConfirmSkipRepair, null, "Repair", "Are you sure you want to skip?", "SKIP");
		}
		else
		{
			PopupManager.CreateInsufficientFundsPopup(carData.GetRepairSkipPrice());
		}
	}
	
	public void ConfirmSkipRepair()
	{
		// FinishRepair and the redraw run only when TrySpendingResources succeeds.
		if (PlayerData.TrySpendingResources(carData.GetRepairSkipPrice()))
		{
			carData.FinishRepair();
			Refresh();
		}
	}
	
	public void Unlock()
	{			
		if (PlayerData.CanSpendResources(carData.unlockCost))
		{
			PopupManager.CreateSpendConfirmPopup(carData.unlockCost, ConfirmUnlock, null, "Unlock", "Do you want to unlock\n" + carData.displayName + "?", "UNLOCK");
		}
		else
		{
			PopupManager.CreateInsufficientFundsPopup(carData.unlockCost);
		}
	}
	
	public void ConfirmUnlock()
	{
		// One payment of unlockCost both unlocks and buys the car, so buyCost is not charged on
		// this path.
		if (PlayerData.TrySpendingResources(carData.unlockCost))
		{			
			// Unlock and buy
			carData.Unlock();
			carData.Buy();
			
			Refresh();
		}
	}
	
	public void Buy()
	{			
		if (PlayerData.CanSpendResources(carData.buyCost))
		{
			PopupManager.CreateSpendConfirmPopup(carData.buyCost, ConfirmBuy, null, "Buy", "Do you want to buy\n" + carData.displayName + "?", "BUY");
		}
		else
		{
			PopupManager.CreateInsufficientFundsPopup(carData.buyCost);
		}
	}
	
	public void ConfirmBuy()
	{
		if (PlayerData.TrySpendingResources(carData.buyCost))
		{
			carData.Buy();
			Refresh();	
		}
	}
	
	public void CycleColor()
	{
		// Only the showcase colour is updated here; the rest of the pane is left as it is.
		carData.CycleColorForward();
		
		carShowcase.SetColor(carData.CurrentPlayerMenuColor);
	}
	
	private void ChooseCurrentCarAndContinue(bool force = false)
	{
		// The car is handed to MenuControl only when it is owned and not under repair. force is
		// passed through, and PlayAnywayAction sets it to true.
		if (carData.IsOwned && !carData.HasRepairDelay())
		{
			MenuControl.instance.CarPicked(carData, force);
		}
	}
	
	public void CycleCarNextAction()
	{
		// With the upgrade window open, cycling is limited to owned cars, because that window is
		// only shown for owned cars.
		if (upgradeWindow.IsActive())
			MenuControl.instance.ChooseNextOwnedCar();
		else
			MenuControl.instance.ChooseNextCar();
	}
	
	public void CycleCarPrevAction()
	{
		if (upgradeWindow.IsActive())
			MenuControl.instance.ChoosePreviousOwnedCar();
		else
			MenuControl.instance.ChoosePreviousCar();
	}
	
	private void MoveUIIn()
	{
		// carPick is optional and skipped when unassigned. Each object is first snapped to its
		// off-screen spot (1.5, -1.6, and two units above rest), then moved in over 0.5 s with an
		// overshooting ease.
		if (carPick)
		{
			carPick.transform.SetLocalPositionY(1.5f);
			
			iTween.MoveTo(carPick, iTween.Hash(
							"y", 0.85, 
							"time", 0.5f, 
							"easetype", iTween.EaseType.easeOutBack
						)
			);
		}
		
		bottomBar.transform.SetLocalPositionY(-1.6f);
		leftPane.transform.SetLocalPositionY(initialLeftPanePosition + 2);
		
		iTween.MoveTo(bottomBar, iTween.Hash(
							"y", -0.63, 
							"time", 0.5f, 
							"easetype", iTween.EaseType.easeOutBack
						)
			);
		
		iTween.MoveTo(leftPane, iTween.Hash(
							"y", initialLeftPanePosition, 
							"time", 0.5f, 
							"easetype", iTween.EaseType.easeOutBack
						)
			);
		
		sideArrows.SetActive(true);
	}
	
	private void MoveUIOut()
	{
		// Mirror of MoveUIIn. Running tweens are stopped first so a half-finished slide-in does
		// not fight the slide-out. The same objects then move to the off-screen spots MoveUIIn
		// starts from.
		if (carPick)
		{
			iTween.Stop(carPick);
			
			iTween.MoveTo(carPick, iTween.Hash(
								"y", 1.5f, 
								"time", 0.5f, 
								"easetype", iTween.EaseType.easeInBack
							)
				);
		}
		
		iTween.Stop(bottomBar);
		iTween.Stop(leftPane);
		
		iTween.MoveTo(bottomBar, iTween.Hash(
							"y", -1.6f, 
							"time", 0.5f, 
							"easetype", iTween.EaseType.easeInBack
						)
			);
		
		iTween.MoveTo(leftPane, iTween.Hash(
							"y", initialLeftPanePosition + 2, 
							"time", 0.5f, 
							"easetype", iTween.EaseType.easeInBack
						)
			);
		
		sideArrows.SetActive(false);
	}
	
	public void ToggleShowcaseMode()
	{
		// Public entry that flips the current mode.
		ToggleShowcaseMode(enable: !isInShowcaseMode);
	}
	
	private void ToggleShowcaseMode(bool enable, bool newCar = false)
	{		
		// Acts only when no transition is running and the request differs from the current mode.
		// For example, enable true with isInShowcaseMode false gives true ^ false = true and
		// starts the slide, while a repeated request gives false and is ignored. The lock lasts
		// 0.5 s, the same as the slides.
		if (!isInTransition && enable ^ isInShowcaseMode)
		{			
			isInTransition = true;
			
			if (enable)
			{
				MoveUIOut();
				
				carShowcase.ToggleShowcaseMode(enable: true, time: 0.5f, newCarSpin: newCar);
				isInShowcaseMode = true;
			}
			else
			{
				MoveUIIn();
				
				carShowcase.ToggleShowcaseMode(enable: false, time: 0.5f, newCarSpin: newCar);
				isInShowcaseMode = false;
				
				// Leaving showcase mode also hides the new-car label that a new car showed on
				// entry.
				if (newCarLabel.IsActive())
				{
					newCarLabel.Toggle(show: false);
				}
			}
			
			this.Reinvoke(ShowcaseModeToggleFinished, 0.5f);
		}
	}
	
	private void ShowcaseModeToggleFinished()
	{
		isInTransition = false;
	}
	
	protected override void WillShow()
	{
		// An upgrade window left open from before is closed before the base show logic runs.
		if (upgradeWindow.IsActive())
		{
			upgradeWindow.Hide();
		}
		
		base.WillShow();
	}
	
	public override void Show()
	{		
		WillShow();
		
		Invoke("ShowFinished", 0.5f);
		
		// A new car keeps the side UI out, matching the showcase mode that Refresh enters for new
		// cars.
		if (!carData.isNew)
		{
			MoveUIIn();
		}
			
		carShowcase.Show();
	}
	
	public override void Hide()
	{		
		WillHide();
		
		MoveUIOut();
		
		Invoke("HideFinished", 0.5f);
	}
	
	protected override void WillHide()
	{
		// The showcase and upgrade window close together with the pane.
		carShowcase.Hide();
		upgradeWindow.Hide();
		base.WillHide();
		
		// če je bil aktiven special offer tke asku za notifikacije
		if (SpecialOfferActive) {
			Notifications.Instance.AskForNotifs();
		}
	}
	
	public override bool CanHide()
	{
		// The menu must not leave this pane while an overlay, showcase mode or a showcase
		// transition is active.
		return !upgradeWindow.IsActive()
			&& !isInShowcaseMode
			&& !isInTransition
			&& !insufficientPowerWindow.IsActive();
	}
	
	/// <summary>
	/// Closes only the first open item, in the order power window, upgrade window, showcase.
	/// Several calls may therefore be needed before CanHide is true, and a running transition is
	/// left to finish.
	/// </summary>
	public override void PrepareToHide()
	{
		// Just in case...
		if (insufficientPowerWindow.IsActive())
		{
			insufficientPowerWindow.Hide();
		}
		else if (upgradeWindow.IsActive())
		{
			upgradeWindow.Hide();
		}
		else if (isInShowcaseMode)
		{
			ToggleShowcaseMode(enable: false);
		}
	}
	
	public void ShowInsufficientPowerWindow(int requiredPower)
	{
		insufficientPowerDisplay.text = requiredPower.ToString();
		insufficientPowerCurrent.text = carData.GetCurrentPower().ToString();
		
		// If the car's maximum power can reach the requirement, the window offers tuning;
		// otherwise it offers buying another car. With a requirement of 300, max 320 gives Tuning
		// and max 280 gives Buy.
		if (carData.GetMaxPower() >= requiredPower)
		{
			insufficientPowerBodyDisplay.text = "Your car needs" + "\n" + "more power!";
			insufficientPowerButtonDisplay.text = "Tuning";
		}
		else
		{
			insufficientPowerBodyDisplay.text = "You need car" + "\n" + "with more power!";
			insufficientPowerButtonDisplay.text = "Buy";
		}
		
		insufficientPowerWindow.Show();
		// Kept for InsufficientPowerConfirm, which repeats the same check.
		insufficientPowerRequired = requiredPower;
	}
	
	private void InsufficientPowerConfirm()
	{
		// When this car cannot reach the requirement, another car is shown; otherwise the upgrade
		// window opens. The power window closes in both cases.
		if (carData.GetMaxPower() < insufficientPowerRequired)
		{
			// Show next.
			CarDataManager cdm = DataManager.Instance.carDataManager;
			CarData fittingCarData = null;
			
			// Takes the first car in the manager's order whose max power is strictly above the
			// requirement. If none is, the loop ends on the last car, which is then shown. For a
			// requirement of 300 with cars at 250, 300 and 350, the 350 car is picked.
			foreach (var cd in cdm.datas)
			{
				fittingCarData = cd;
				
				if (cd.GetMaxPower() > insufficientPowerRequired)
				{
					break;	
				}
			}
			
			// LastChosen is updated so the menu treats the shown car as the current selection.
			cdm.LastChosen = fittingCarData;
			LoadCarDetails(fittingCarData);
		}
		else
		{
			// Upgrade this car
			UpgradesAction();
		}
		
		insufficientPowerWindow.Hide();
	}
	
	private void CloseInsufficientPowerWindow()
	{
		insufficientPowerWindow.Hide();
	}
	
	private void RepairAction()
	{
		if (carData.IsOwned)
		{
			Repair();
		}
	}
	
	private void ResprayAction()
	{
		CycleColor();
	}
		
	private void UpgradesAction()
	{
		// Opening upgrades hides the arrows and slides the side panels out. UpgradeWindowHidden
		// brings them back.
		if (carData.IsOwned)
		{
			upgradeWindow.Show(carData);
			sideArrows.SetActive(false);
			MoveUIOut();
		}
	}
	
	private void PlayAnywayAction()
	{
		// PlayAnywayAction and PlayAction differ only in the force flag passed on.
		if (carData.IsOwned)
		{
			ChooseCurrentCarAndContinue(force: true);
		}
	}
	
	private void PlayAction()
	{
		if (carData.IsOwned)
		{
			ChooseCurrentCarAndContinue();
		}
	}
	
	private void SkipAction()
	{
		SkipRepair();
	}
	
	private void UnlockAction()
	{
		Unlock();
	}
	
	private void BuyAction()
	{
		Buy();
	}
	
	#region Promo purchase
	
	// ta funkcija se nabijes z buy gumbom, pozanima na datamenagerju isci je sedanji promo
	private void BuyPromoAction(){
		// Starts the store purchase for the current pack's IAP id, then moves straight on to
		// ChooseHighestRace in the same call.
		PromoPackManager prom = DataManager.Instance.promoPackManager;
		StoreManager.PurchaseItem(prom.CurrentPack.iapId);
		MenuControl.instance.ChooseHighestRace();
	}
	
	#endregion
	
	
	#region Promo refresh
	
	private void Update() {
		// Polled every frame. Once the promo ends while its offer is on screen, the default bar
		// and arrows come back and the pane redraws. Because of the short-circuit, the promo
		// manager is not queried when no offer is shown.
		if (specialOfferActive && !DataManager.Instance.promoPackManager.IsPromoOngoing) {
			ClearPromo();
			Refresh();
		}
	}
	
	#endregion
}
