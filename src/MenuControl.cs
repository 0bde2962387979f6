/*
 * Drives the front-end menu. It owns the pane navigation stack, the chosen car, chapter, mode and
 * map, and the hand-off into a race. Awake registers each pane under its PaneType and initialises
 * it. Start puts the main pane at the bottom of the stack, adds the mode and results panes when
 * returning from a finished race, and shows the top pane. Navigation first edits the stack and
 * then hides the old top pane. PaneHidden shows whatever is now on top, and PaneWillHide and
 * PaneShown clear and restore inputEnabled around each transition. Picking a chapter, then a mode,
 * map and car leads through ShowPane steps to GoRace, which builds RaceData.current and loads the
 * race.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuControl : MonoBehaviour, IEscapeBackable
{
    /// <summary>
    /// Both are static. instance is assigned in Awake. inputEnabled is cleared when a pane starts
    /// hiding and when a race launches, and set when a pane is shown; escape presses and resume
    /// refreshes do nothing while it is false.
    /// </summary>
    public static MenuControl instance;
    public static bool inputEnabled;
	
    #region Panes
    Pane currentPane;               // pane which is visible
    /// <summary>
    /// The top of the stack is the visible pane, and the main pane sits at the bottom. GoBack pops
    /// only while more than one pane remains, so it never removes the main pane.
    /// </summary>
    Stack<Pane> paneStack = new Stack<Pane>(); // pane nagivation stack 

    public MainPane     mainPane;
    public ChapterPane  chapterPane;
    public GameModePane gameModePane;
    public MapPane      mapPane;
    public CarDetailsPane carDetailsPane;
    public ResultsPane  resultsPane;
    public MapRewardsPane mapRewardsPane;
    public ShopPane shopPane;
    public OptionsPane optionsPane;
    public AchievementsPane achievPane;
    public GaragePane garagePane;
    /// <summary>
    /// ShowPane and GoBackTo look up panes by type in this map, so a type missing from it throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<PaneType, Pane> panes;
    #endregion

    public PlayerInfoBar playerInfoBar;

    CarDataManager carDatas;
    ChapterDataManager chapterDatas;

    #region Managers
    CarData chosenCar;
    ChapterData chosenChapter;
    GameModeData chosenGameMode;
    MapData chosenMap;
    #endregion

    public Window exitWindow;
    public Window galleryWindow;
    public MusicController musicController;
    public LevelUpWindow levelUpWindow;

    #region Unity Methods
    void Awake()
    {
        instance = this;
        Global.Init();

        inputEnabled = true;
        DataManager dataManager = DataManager.Instance;

        carDatas = dataManager.carDataManager;
        chapterDatas = dataManager.chapterDataManager;

        panes = new Dictionary<PaneType, Pane>()
        {
            {PaneType.Main, mainPane},
            {PaneType.CarDetails, carDetailsPane},
            {PaneType.ChooseMap, mapPane},
            {PaneType.ChooseMode, gameModePane},
            {PaneType.ChooseChapter, chapterPane},
            {PaneType.Results, resultsPane},
            {PaneType.Rewards, mapRewardsPane},
            {PaneType.Shop, shopPane},
            {PaneType.Options, optionsPane},
            {PaneType.Achievements, achievPane},
            {PaneType.Garage, garagePane},
        };

        // Each pane is initialised once here, before Start shows any of them.
        foreach (KeyValuePair<PaneType, Pane> pair in panes)
        {
            pair.Value.Init();
        }

        ChooseLastCar();
        ChooseLastChapter();

        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    IEnumerator Start()
    {
        Global.LateInit();

        paneStack.Push(mainPane);
        playerInfoBar.Init();

        // After a finished race that is not a debug race, the stack becomes Main, ChooseMode,
        // Results. ShowTopPane below then shows the results, and going back from them lands on the
        // mode list.
        if (RaceData.IsCurrentFinished() && !RaceData.IsDebug())
        {
            StartFromRaceResults();
            StandardRater.Instance.Show("show_apprater_1");
        }

        ShowTopPane();
        levelUpWindow.Init();
        PlayerData.ChangedEvent += PlayerDataChanged;

        // Waits one frame at a time until Loader.instance is gone. Only then does it register for
        // escape, so back presses do nothing while the loader exists.
        while (Loader.instance)
        {
            yield return null;
        }
        EscapeButtonHandler.Register(this);
    }
    #endregion

    #region External Actions
    public void StartFromRaceResults()
    {
        RaceData race = RaceData.current;

        // The mode comes from the finished race's map parent. Loading the mode pane relies on
        // chosenChapter, which ChooseLastChapter may have set in Awake.
        chosenGameMode = race.map.parent;
        paneStack.Push(gameModePane);
        gameModePane.Load(chosenChapter, true);
        paneStack.Push(resultsPane);
    }

    /// <summary>
    /// Does nothing if the target pane is already on top. Passing false for canBackToPrevious
    /// removes the current pane first, so the new pane replaces it instead of stacking above it.
    /// </summary>
    public void ShowPane(PaneType paneToShow, bool canBackToPrevious = true)
    {
        Pane paneToHide = paneStack.Peek();
        Pane newTopPane = panes[paneToShow];
        if (paneToHide != newTopPane)
        {
            if (!canBackToPrevious) paneStack.Pop();
            // The pane is pushed only if the pane now on top is not already of that type. For
            // example, with the stack Main, ChooseMode, ChooseMap, calling ShowPane(ChooseMode,
            // false) pops ChooseMap and pushes nothing, which returns to the existing mode pane.
            if (paneStack.Peek().type != paneToShow) paneStack.Push(newTopPane);
            ToggleBottomBar(newTopPane.hasBottomBar);
            // Only the old pane is hidden here; the new top pane is shown later by PaneHidden.
            paneToHide.Hide();
        }
    }

    public void ToggleBottomBar(bool shouldShow)
    {
        // Show or Hide is called only when isShowing differs from the wanted state.
        if (shouldShow && !playerInfoBar.isShowing)
            playerInfoBar.Show();
        else if (!shouldShow && playerInfoBar.isShowing)
            playerInfoBar.Hide();
    }

    public void GoBack()
    {
        Debug.Log("+++ GoBack");

        if (paneStack.Count > 1)
        {
            Pane paneToHide = paneStack.Peek();
            // A pane that refuses to hide stays on the stack and is asked to PrepareToHide
            // instead. At the root of the stack, escape toggles the exit window.
            if (paneToHide.CanHide())
            {
                paneStack.Pop();
                paneToHide.Hide();
            }
            else
            {
                paneToHide.PrepareToHide();
            }
        }
        else if (IsExitWindowVisible())
        {
            HideExitWindow();
        }
        else
        {
            ShowExitWindow();
        }
    }

    public void GoBackTo(PaneType paneToBackTo)
    {
        Debug.Log("+++ GoBackTo");
        // Requests a video ad and registers OnRewardVideoOver as its callback on every call,
        // whatever the navigation below then does.
        Adunion4Unity.Instance.ShowVideoAd("30");
        AdVedioCallBack.Instance.SetCallback(OnRewardVideoOver);
        if (paneStack.Count > 1)
        {
            Pane paneToHide = paneStack.Peek();
            if (paneToHide.CanHide())
            {
                paneStack.Pop();
                // Unlike GoBack, the popped pane is replaced by the requested pane pushed on top,
                // and the panes beneath are left as they are.
                paneStack.Push(panes[paneToBackTo]);
                paneToHide.Hide();
            }
            else
            {
                paneToHide.PrepareToHide();
            }
        }
        else if (IsExitWindowVisible())
        {
            HideExitWindow();
        }
        else
        {
            ShowExitWindow();
        }
    }

    public void ShowTopPane()
    {
        // Called from Start and after every hide. It shows the current top and matches the bottom
        // bar to that pane's hasBottomBar.
        Pane top = paneStack.Peek();
        top.Show();
        ToggleBottomBar(top.hasBottomBar);
    }

    public void RefreshCurrentPane()
    {
        if (paneStack.Count > 0)
        {
            paneStack.Peek().Refresh();
        }
    }

    public PaneType GetCurrentPaneType()
    {
        // Peek throws InvalidOperationException on an empty stack; Start pushes the main pane
        // before anything uses this.
        return paneStack.Peek().type;
    }

    public void PaneWillHide(Pane pane)
    {
        inputEnabled = false;
    }
    public void PaneHidden(Pane pane)
    {
        ShowTopPane();
    }

    public void PaneShown(Pane pane)
    {
        inputEnabled = true;
    }
    #endregion

    #region Event handling
    public void ShowSinglePlayer()
    {
        Debug.Log("+++ ShowSinglePlayer");

        // Ignored while the exit window is up. With a remembered chapter it goes straight to that
        // chapter's modes; otherwise it opens the chapter list.
        if (!IsExitWindowVisible())
        {
            if (chosenChapter != null)
            {
                gameModePane.Load(chosenChapter, true);
                ShowPane(PaneType.ChooseMode);
            }
            else
            {
                ShowPane(PaneType.ChooseChapter);
            }
        }
    }

    public void ShowOptions()
    {
        Debug.Log("+++ Show Options");
        Adunion4Unity.Instance.ShowFullScreenAd("16");
        ShowPane(PaneType.Options);
    }

    public void ShowShop()
    {
        Debug.Log("+++ ShowShop");
        Adunion4Unity.Instance.ShowFullScreenAd("18");
        ShowPane(PaneType.Shop);
    }

    void ChooseLastCar()
    {
        chosenCar = carDatas.LastChosen;
    }

    void ChooseLastChapter()
    {
        // Leaves chosenChapter unchanged, possibly null, when no default chapter exists.
        if (chapterDatas.HasDefaultChapter())
            chosenChapter = chapterDatas.Default;
    }
    /// <summary>
    /// Each car-stepping method updates chosenCar and reloads the details only when the car details
    /// pane is the current one.
    /// </summary>
    public void ChoosePreviousCar()
    {
        chosenCar = carDatas.ChoosePrevious();
        if (GetCurrentPaneType() == PaneType.CarDetails)
        {
            carDetailsPane.LoadCarDetails(chosenCar);
        }
    }

    public void ChoosePreviousOwnedCar()
    {
        chosenCar = carDatas.ChoosePreviousOwned();
        if (GetCurrentPaneType() == PaneType.CarDetails)
        {
            carDetailsPane.LoadCarDetails(chosenCar);
        }
    }

    public void ChooseNextCar()
    {
        chosenCar = carDatas.ChooseNext();
        if (GetCurrentPaneType() == PaneType.CarDetails)
        {
            carDetailsPane.LoadCarDetails(chosenCar);
        }
    }

    public void ChooseNextOwnedCar()
    {
        chosenCar = carDatas.ChooseNextOwned();
        if (GetCurrentPaneType() == PaneType.CarDetails)
        {
            carDetailsPane.LoadCarDetails(chosenCar);
        }
    }

    public void ShowCarDetails(CarData car)
    {
        Debug.Log("+++ ShowCar Details");
        chosenCar = car;
        // Also stored as LastChosen, so ChooseLastCar and PlayerDataChanged pick it up again
        // later.
        carDatas.LastChosen = car;
        carDetailsPane.LoadCarDetails(chosenCar, CarDetailFlow.Garage);
        carDetailsPane.ClearPromo();
        ShowPane(PaneType.CarDetails);
    }

    public void ShowExitWindow()
    {
        Adunion4Unity.Instance.ShowFullScreenAd("13");
        Adunion4Unity.Instance.ShowBanner("8");
        exitWindow.Show();
    }

    public void HideExitWindow()
    {
        Debug.Log("+++ HideExitWindow");
        Adunion4Unity.Instance.CloseBanner();
        exitWindow.Hide();
    }

    public bool IsExitWindowVisible()
    {
        return exitWindow.IsActive();
    }

    public void ShowGalleryWindow()
    {
        Debug.Log("+++ ShowGalleryWindow");
        galleryWindow.Show();
    }

    public void ChooseHighestRace()
    {
        Debug.Log("+++ ChooseHighestRace_MenuControl");
        ChooseLastChapter();
        // Relies on chosenChapter being non-null after ChooseLastChapter. chosenMap is left
        // unchanged when no unlocked mode is returned.
        chosenGameMode = chosenChapter.GetLastUnlockedMode();
        if (chosenGameMode)
        {
            chosenMap = chosenGameMode.GetLastUnlockedMap();
        }
    }

    public void ChapterPicked(ChapterData chapterData)
    {
        Debug.Log("+++ ChapterPicked_MenuControl");
        chosenChapter = chapterData;
        chapterDatas.Default = chapterData;
        gameModePane.Load(chapterData, true);
        // Passing false makes the mode pane replace the chapter pane, so going back skips the
        // chapter list.
        ShowPane(PaneType.ChooseMode, false); 
    }

    public void GameModePicked(GameModeData gameModeData)
    {
        Debug.Log("+++ GameModePicked_MenuControl");
        Adunion4Unity.Instance.ShowFullScreenAd("20");
        chosenGameMode = gameModeData;
        chosenGameMode.SetNotNew();
        mapPane.Load(gameModeData);
        ShowPane(PaneType.ChooseMap);
    }

    public void MapPicked(MapData map)
    {
        Debug.Log("+++ MapPicked");
        Adunion4Unity.Instance.ShowFullScreenAd("22");
        chosenMap = map;
        // Affordability is checked only when the map has a price. If the player cannot pay, a
        // popup is shown and the pane stays; TryGoRace repeats the same check before racing.
        if (!chosenMap.costToPlay.HasNoPrices() && !PlayerData.CanSpendResources(chosenMap.costToPlay))
        {
            PopupManager.CreateInsufficientFundsPopup(chosenMap.costToPlay);
        }
        else
        {
            carDetailsPane.LoadCarDetails(chosenCar, CarDetailFlow.Race);
            carDetailsPane.ClearPromo();
            ShowPane(PaneType.CarDetails);
        }
    }

    public void ShowRewardsForCurrentGameMode()
    {
        Debug.Log("+++ ShowRewardsForCurrentGameMode");
        Adunion4Unity.Instance.ShowFullScreenAd("21");
        mapRewardsPane.Load(chosenGameMode);
        ShowPane(PaneType.Rewards);
    }
    #endregion

    #region Race Actions
    public void CarPicked(CarData car, bool force = false)
    {
        Debug.Log("+++ CarPicked_MenuControl");
        chosenCar = car;
        carDatas.LastChosen = car;

        // force skips both the cost check and the power check in TryGoRace.
        if (force)
        {
            GoRace();
        }
        else
        {
            TryGoRace();
        }
    }

    public void TryGoRace()
    {
        if (!chosenMap.costToPlay.HasNoPrices() && !PlayerData.CanSpendResources(chosenMap.costToPlay))
        {
            PopupManager.CreateInsufficientFundsPopup(chosenMap.costToPlay);
            return;
        }
        // Equal power passes. For example, with a recommended power of 100, a car at 120 or 100
        // races, while a car at 90 opens the insufficient-power window.
        bool canPass = (chosenCar.GetCurrentPower() >= chosenMap.mapAIData.recommendedPower);

        if (canPass)
        {
            GoRace();
        }
        else
        {
            carDetailsPane.ShowInsufficientPowerWindow(chosenMap.mapAIData.recommendedPower);
        }
    }

    public void GoRace()
    {
        Debug.Log("+++ GoRace_MenuControl");
        Adunion4Unity.Instance.ShowFullScreenAd("24");
        // RaceData.current is built from the chosen map and the car's current parameters before
        // the race starts loading. The cost is spent afterwards, and only for priced maps.
        RaceData.current = new RaceData(chosenMap, new RacePlayerData("Player", chosenCar.GetCurrentParams()));
        RaceLoader.LoadCurrentRace();
        musicController.FadeOut();

        if (!chosenMap.costToPlay.HasNoPrices())
        {
            PlayerData.TrySpendingResources(chosenMap.costToPlay);
        }
        // Input stays disabled, so escape does nothing while the race loads.
        inputEnabled = false;
    }

    public void ShowRecommendedCar()
    {
        // Needs chosenMap to be set. It also records the recommended car as LastChosen.
        chosenCar = carDatas.GetCar(chosenMap.mapAIData.recommendedLevel);
        carDatas.LastChosen = chosenCar;
        carDetailsPane.LoadCarDetails(chosenCar, CarDetailFlow.Race);
    }

    public void ShowPromo(bool withBack)
    {
        // If no map has been chosen yet, picks the highest unlocked mode and map first.
        if (!chosenMap) ChooseHighestRace();

        carDetailsPane.SetForPromo();
        if (withBack)
        {
            GoBackTo(PaneType.CarDetails);
        }
        else
        {
            ShowPane(PaneType.CarDetails);
        }
    }

    public void LeftResults()
    {
        MapData map = RaceData.current.map;

        PromoPackManager promoPackManager = DataManager.Instance.promoPackManager;
        // Checked in priority order: a new promo pack, then going back when the chapter can unlock
        // modes at the player's level, then returning to the map list.
        if (!promoPackManager.IsPromoOngoing && promoPackManager.CanShowAnyNewPromoPack())
        {
            promoPackManager.StartNewPack();
            ShowPromo(true);
        }
        else if (map.parent.parent.CanUnlockAnyModes(PlayerData.Level))
        {
            instance.GoBack();
        }
        else
        {
            int index = map.GetIndex();
            // Clamps the index to at least 1; for example, index 0 becomes 1 and index 3 stays 3.
            index = Mathf.Max(index, 1);
            mapPane.Load(chosenGameMode, index);
            instance.GoBackTo(PaneType.ChooseMap);
        }
        InstantVideo.CanShowPromo(true);
    }

    public void LevelupWindowHidden()
    {
        Debug.Log("+++ LevelupWindowHiden");
        gameModePane.LevelupWindowHidden();
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Subscribed in Start and removed in OnDestroy. It unlocks cars for the player's new level and
    /// re-reads chosenCar from LastChosen.
    /// </summary>
    void PlayerDataChanged()
    {
        carDatas.UnlockCarsByLevel(PlayerData.Level);
        ChooseLastCar();
    }

    void QuitAction()
    {
        Application.Quit();
    }

    public void EscapeButtonAction()
    {
        if (inputEnabled) GoBack();
    }
    #endregion

    void OnApplicationPause(bool paused)
    {
        // On resume, refreshes the top pane, but only when no transition is in progress.
        if (!paused && inputEnabled) RefreshCurrentPane();
    }

    void OnDestroy()
    {
        EscapeButtonHandler.Deregister(this);
        shopPane.WillDestroy();
        PlayerData.ChangedEvent -= PlayerDataChanged;
    }

    public void OnRewardVideoOver()
    {
        // Callback registered by GoBackTo; it grants 3 VIP cards and shows a toast.
        PlayerData.AddVip(3);
        Adunion4Unity.Instance.ShowToast("Get 3 VIP Cards!");
    }
}
