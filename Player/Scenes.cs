/*
 * Builds the game's three scenes and each prefab its code loads by path, registering a builder
 * with the engine for each name so that every load or spawn runs the builder and makes a fresh
 * object tree. Each builder calls a SceneFiller's Add with a callback that assigns by hand the
 * references, texts and buttons a scene's author would place. Add runs that callback before
 * filling, and the filler makes only references and arrays still unset, so whatever the callback
 * assigned is kept. After Add returns, the builders adjust objects the filler made, so those lines
 * must follow the Add that made them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's scenes ("Loader", "Menu", "Race") and the prefabs its code loads by path, made as the
/// Unity project holds them: the components, the references between them, pane types, array sizes
/// and buttons wired by name. The filler makes what is only a matter of course; what is set here is
/// what a scene's author would have set by hand.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Array sizes by field name, shared by both fillers and read only for an array field still
	/// null when filled; any other such array is made empty. The musicClips size of 3 matches the
	/// three entries of the playlist set in Menu.
	/// </summary>
	static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
	{
		{ "chapterDisplays", 2 }, { "resultItems", 6 }, { "cars", 10 }, { "slots", 1 }, { "musicClips", 3 },
		{ "spinners", 1 }, { "speeds", 1 }, { "bars", 1 }, { "barMats", 1 }
	};

	/// <summary>
	/// The order here is the order of the shop's displays; each item becomes a ShopDisplay named
	/// after its enum name.
	/// </summary>
	static readonly StoreItemID[] shopItems =
	{
		StoreItemID.GoldPackFree, StoreItemID.VipPack1, StoreItemID.VipPack2, StoreItemID.VipPack3,
		StoreItemID.GoldPack1, StoreItemID.GoldPack2, StoreItemID.GoldPack3
	};

	/// <summary>
	/// Keys are MenuControl field names read back by reflection in Menu; a key with no such public
	/// field makes GetField return null and the GetValue call throw.
	/// </summary>
	static readonly Dictionary<string, PaneType> paneTypes = new Dictionary<string, PaneType>
	{
		{ "mainPane", PaneType.Main }, { "chapterPane", PaneType.ChooseChapter }, { "gameModePane", PaneType.ChooseMode },
		{ "mapPane", PaneType.ChooseMap }, { "carDetailsPane", PaneType.CarDetails }, { "resultsPane", PaneType.Results },
		{ "mapRewardsPane", PaneType.Rewards }, { "shopPane", PaneType.Shop }, { "optionsPane", PaneType.Options },
		{ "achievPane", PaneType.Achievements }, { "garagePane", PaneType.Garage }
	};

	/// <summary>
	/// Holds every pane type but Main, the only type that gets no top bar; a type missing here
	/// would throw KeyNotFoundException when its top bar label is made.
	/// </summary>
	static readonly Dictionary<PaneType, string> titles = new Dictionary<PaneType, string>
	{
		{ PaneType.ChooseChapter, "Chapters" }, { PaneType.ChooseMode, "Game modes" }, { PaneType.ChooseMap, "Maps" },
		{ PaneType.CarDetails, "Car" }, { PaneType.Results, "Results" }, { PaneType.Rewards, "Map rewards" },
		{ PaneType.Shop, "Shop" }, { PaneType.Options, "Options" }, { PaneType.Achievements, "Achievements" },
		{ PaneType.Garage, "Garage" }
	};

	/// <summary>
	/// The two fillers differ only in the button type they give to *Action methods; each keeps its
	/// own stack of types being filled.
	/// </summary>
	static readonly SceneFiller menu = new SceneFiller(typeof(MenuButton), sizes);
	static readonly SceneFiller race = new SceneFiller(typeof(Button), sizes);

	public static void Register()
	{
		// Only the name and the builder are registered here; nothing is built until the engine
		// loads the scene.
		Engine.RegisterScene("Loader", Loader);
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("Race", Race);

		Prefab<GameModeDisplay>("Prefabs/ModeDisplay", d =>
		{
			// The shine is added with its behaviour turned off; the callback runs before the
			// filler, which leaves the enabled flag as set.
			menu.Add<ButtonShineAnimation>(d.transform, "shine", s => s.enabled = false);
			d.modeNameDisplay = Text(d.transform, "modeNameDisplay", "");
			d.priceGroup = SceneFiller.Child("priceGroup", d.transform);		// the price shows only while locked
			d.priceDisplay = Text(d.priceGroup.transform, "priceDisplay", "");
		});
		Prefab<LevelLockOverlay>("Prefabs/ModeLock");
		Prefab<CompletionLockOverlay>("Prefabs/ModeCompletionLock");
		Prefab<MapDisplay>("Prefabs/MapDisplay");
		// The filler fills only references and arrays, so a number like this height keeps the
		// value set here and would otherwise stay zero.
		Prefab<MapRewardGroupDisplay>("Prefabs/MapRewardsGroup", g => g.displayHeight = 1);
		Prefab<MapRewardDisplay>("Prefabs/MapRewardDisplay");
		Prefab<GarageCarDisplay>("Prefabs/CarDisplay");
		Prefab<TimeLockOverlay>("Prefabs/CarTimeLock");
		Prefab<AchievementDisplay>("Prefabs/AchievementDisplay");
		Prefab<Popup>("Prefabs/Popups/Popup");
		Prefab<SpendPopup>("Prefabs/Popups/PopupSpend");
		Prefab<TwoButtonPopup>("Prefabs/Popups/PopupInsufficientCar");
		Prefab<TwoButtonPopup>("Prefabs/Popups/PopupInsufficientUpgrades");
		Prefab<InsufficientFundsPopup>("Prefabs/Popups/PopupInsufficientFunds", p =>
		{
			p.goldGroup = Text(p.transform, "goldGroup", "Not enough gold").gameObject;
			p.vipGroup = Text(p.transform, "vipGroup", "Not enough VIP").gameObject;
		});
		Prefab<RaterPopup>("Prefabs/Popups/PopupRater");
		Prefab<SFXManager>("Prefabs/SFXManager", s =>
		{
			s.buttonSound = Sound(s.transform, "buttonSound");
			s.bonusSound = Sound(s.transform, "bonusSound");
		});
		// The tutorial is built by the race filler, so its ButtonPressed button is a Button rather
		// than a MenuButton.
		Engine.RegisterPrefab("Prefabs/Tutorial", () => race.Add<TutorialWindow>(null, "Tutorial",
			w =>
			{
				Text(w.transform, "label", "Swipe down for nitro, up to brake. Tap to start");
				race.Button(w, "ButtonPressed", w.transform);
			}).gameObject);
		Engine.RegisterPrefab("AdLoader", () => menu.Add<LoadingSpinner>(null, "AdLoader",
			s => s.speeds = new float[] { -180 }).gameObject);
	}

	static void Prefab<T>(string path, Action<T> set = null) where T : Component
	{
		// The object is named after the last path segment: "Prefabs/Popups/PopupSpend" gives
		// "PopupSpend"; with no slash, LastIndexOf returns -1 and the whole path is used.
		Engine.RegisterPrefab(path, () => menu.Add<T>(null, path.Substring(path.LastIndexOf('/') + 1), set).gameObject);
	}

	static void Loader()
	{
		menu.Add<Loader>(null, "Loader", l => Text(l.transform, "label", "Loading"));
	}

	static void Menu()
	{
		// Every field assigned in this callback is already set when the filler runs, so it is
		// kept; the other fields (musicController, resultsPane, gameModePane and so on) are made
		// by the filler, which is why the lines after this call can reach them.
		MenuControl control = menu.Add<MenuControl>(null, "MenuControl", c =>
		{
			Transform t = c.transform;
			c.mainPane = menu.Add<MainPane>(t, "mainPane", MainPane);
			c.exitWindow = menu.Add<Window>(t, "exitWindow", w =>
			{
				Text(w.transform, "label", "Quit the game?");
				// The filler gives MenuControl a button for each *Action method only when no
				// object of that name lies below it, so this QuitAction under the exit window
				// keeps it from making a second one; HideExitWindow does not end in Action and has
				// no button unless made here.
				menu.Button(c, "QuitAction", w.transform);
				menu.Button(c, "HideExitWindow", w.transform);
			});
			c.galleryWindow = menu.Add<Window>(t, "galleryWindow", w => Text(w.transform, "label", "Gallery"));
			// Uses the window made on the line above, so the options pane and MenuControl share
			// one gallery window; swapping these two lines would give the options pane a gallery
			// window of its own, made by the filler.
			c.optionsPane = menu.Add<OptionsPane>(t, "optionsPane", o => o.galleryWindow = c.galleryWindow);
			c.carDetailsPane = menu.Add<CarDetailsPane>(t, "carDetailsPane", CarDetailsPane);
			c.shopPane = menu.Add<ShopPane>(t, "shopPane", ShopPane);
			c.playerInfoBar = menu.Add<PlayerInfoBar>(t, "playerInfoBar", b =>
			{
				b.shopButton = SceneFiller.Child("shopButton", b.transform);
				// Putting ShopAction here, under the bar, keeps the filler from adding a second
				// ShopAction button directly on the bar.
				menu.Button(b, "ShopAction", b.shopButton.transform);
			});
			c.achievPane = menu.Add<AchievementsPane>(t, "achievPane", a =>
			{
				a.claimGroup = SceneFiller.Child("claimGroup", a.transform);
				// ClaimAllRewards does not end in Action, so the filler would make no button for
				// it.
				menu.Button(a, "ClaimAllRewards", a.claimGroup.transform);
			});
		});

		// Indexes 0 to 2 match the three music clips made for the musicClips field.
		control.musicController.playlist = new int[] { 0, 1, 2 };
		menu.Add<XPDisplayBar>(control.playerInfoBar.xpBarDisplay.transform, "xpDisplay");
		menu.Add<MainPlayUnderlayBlinker>(control.mainPane.playBar.transform, "underlay");
		// ShowChapters does not end in Action, so its button must be made by hand.
		menu.Button(control.gameModePane, "ShowChapters", control.gameModePane.transform);
		control.carDetailsPane.carShowcase.cam.gameObject.AddComponent<Animator>();
		control.carDetailsPane.carShowcase.cam.gameObject.AddComponent<MenuCarShowcaseCameraCallback>();
		control.resultsPane.goalTiers.gameObject.SetActive(false);
		Text(control.resultsPane.congratsObject.transform, "label", "Congratulations!");
		// The label was made by the filler with no text; this gives it its text.
		control.resultsPane.variableLabel.text = "Time";
		ScrollArea(control.achievPane.scrollList);
		ScrollArea(control.mapRewardsPane.scrollList);
		foreach (HorizontalScrollList list in new[] { control.chapterPane.scrollList, control.gameModePane.scrollList, control.mapPane.scrollList, control.garagePane.scrollList })
			list.elementLength = 3;		// a display is 3 units wide; the screen is 2 * Device.UIRange

		// Every pane with its type, the bottom bar (not over the options) and, but for the main
		// pane, a top bar with the title and the back button; all hidden until shown.
		foreach (KeyValuePair<string, PaneType> pair in paneTypes)
		{
			// The pane is fetched from MenuControl by the field name in paneTypes.
			Pane pane = (Pane)typeof(MenuControl).GetField(pair.Key).GetValue(control);
			pane.type = pair.Value;
			pane.hasBottomBar = pane.type != PaneType.Options;
			if (pane.type != PaneType.Main)
				menu.Add<MenuDefaultTopBar>(pane.transform, "topBar", bar => bar.label = Text(bar.transform, "label", titles[pane.type]));
			pane.gameObject.SetActive(false);
		}
	}

	static void MainPane(MainPane main)
	{
		Text(main.transform, "title", "Main menu");
		main.promoDisplay = menu.Add<PromoPackMainDisplay>(main.transform, "promoDisplay", d =>
		{
			d.button = SceneFiller.Child("button", d.transform);
			// The SpecialPackAction button is built under the display's own button object, and
			// ShowAchievsAction is built on the line below. MainPane's filling runs after this
			// callback, finds both names already present and adds no second button for either.
			menu.Button(main, "SpecialPackAction", d.button.transform);
			Text(d.button.transform, "label", "Special pack");
		});
		// Button sets the fields control and methodToCall by reflection, so an AchievementsButton
		// needs both public fields or GetField returns null and the call throws.
		menu.Button(main, "ShowAchievsAction", main.transform, typeof(AchievementsButton));
	}

	static void CarDetailsPane(CarDetailsPane pane)
	{
		Transform t = pane.transform;
		// Each of the state buttons calls the pane's action of its name: playButton, PlayAction.
		pane.buttons = menu.Add<CarDetailsButtons>(t, "buttons", b => ButtonObjects(b, pane, ""));
		// With the prefix and the window as its own control, a field fooButton becomes the button
		// of the window's UpgradeFooAction.
		pane.upgradeWindow = menu.Add<CarDetailsUpgradeWindow>(t, "upgradeWindow", w => ButtonObjects(w, w, "Upgrade"));
		pane.sideArrows = SceneFiller.Child("sideArrows", t);
		pane.prevCarButton = menu.Button(pane, "CycleCarPrevAction", pane.sideArrows.transform).gameObject;
		pane.nextCarButton = menu.Button(pane, "CycleCarNextAction", pane.sideArrows.transform).gameObject;
		// Each lock's text lies on it, so hiding a lock hides its text.
		pane.lockDisplay = menu.Add<CarDetailsLock>(t, "lockDisplay", l =>
		{
			l.timeLock = SceneFiller.Child("timeLock", l.transform);
			l.timeDisplay = Text(l.timeLock.transform, "timeDisplay", "");
			l.levelLock = SceneFiller.Child("levelLock", l.transform);
			l.levelDisplay = Text(l.levelLock.transform, "levelDisplay", "");
		});
		pane.specialOffer = SceneFiller.Child("specialOffer", t);
		menu.Button(pane, "BuyPromoAction", pane.specialOffer.transform);
		pane.specialOfferVipDisplay = Text(pane.specialOffer.transform, "specialOfferVipDisplay", "");
		pane.specialOfferGoldDisplay = Text(pane.specialOffer.transform, "specialOfferGoldDisplay", "");
		// Being a Window, it is hidden by the filler once filled; its texts are stored on the
		// pane's own fields, not on the window.
		pane.insufficientPowerWindow = menu.Add<Window>(t, "insufficientPowerWindow", w =>
		{
			pane.insufficientPowerCurrent = Text(w.transform, "insufficientPowerCurrent", "");
			pane.insufficientPowerDisplay = Text(w.transform, "insufficientPowerDisplay", "");
			pane.insufficientPowerBodyDisplay = Text(w.transform, "insufficientPowerBodyDisplay", "");
			pane.insufficientPowerButtonDisplay = Text(w.transform, "insufficientPowerButtonDisplay", "");
			// Neither of these two method names ends in Action, so without these lines the filler
			// would make no buttons for them.
			menu.Button(pane, "InsufficientPowerConfirm", w.transform);
			menu.Button(pane, "CloseInsufficientPowerWindow", w.transform);
		});
		menu.Add<MenuCarShowcaseRotatorButton>(t, "Showcase", r => r.detailsPane = pane);
	}

	/// <summary>
	/// Each GameObject field fooButton of holder becomes the button of control's action
	/// prefix + "FooAction".
	/// </summary>
	static void ButtonObjects(MonoBehaviour holder, MonoBehaviour control, string prefix)
	{
		// GetFields() with no flags returns public fields only, static ones among them.
		foreach (FieldInfo field in holder.GetType().GetFields())
		{
			if (field.FieldType == typeof(GameObject) && field.Name.EndsWith("Button"))
			{
				// Replace changes every occurrence of "Button" in the name, not only the suffix:
				// playButton becomes playAction and then PlayAction.
				string action = prefix + Capitalized(field.Name.Replace("Button", "Action"));
				// The button lies under holder but calls control; holding the field, it is already
				// set when the holder is filled, so the filler makes no other object for it.
				field.SetValue(holder, menu.Button(control, action, holder.transform).gameObject);
			}
		}
	}

	static void ShopPane(ShopPane shop)
	{
		shop.animationAnchor = SceneFiller.Child("animationAnchor", shop.transform);
		// The filler never makes a plain Roller, which is in its notMade set, so one shared roller
		// is made here and handed to each shop button.
		Roller roller = menu.Add<Roller>(shop.animationAnchor.transform, "roller");
		// Setting the array here makes the filler skip it, so the shop holds exactly one display
		// per entry of shopItems, in order.
		shop.displays = new ShopDisplay[shopItems.Length];
		for (int i = 0; i < shopItems.Length; i++)
		{
			StoreItemID item = shopItems[i];
			shop.displays[i] = menu.Add<ShopDisplay>(shop.animationAnchor.transform, item.ToString(), d =>
			{
				d.type = item;
				menu.Add<MenuRollerIntButton>(d.transform, item.ToString(), b =>
				{
					b.receiver = d;
					b.roller = roller;
					// The id is the enum's integer value, so each button stands for its own store
					// item.
					b.id = (int)item;
				});
				if (item == StoreItemID.GoldPackFree)
					menu.Add<AdColonyRewardAmountDisplay>(d.transform, "rewardAmount");
			});
		}
	}

	static void Race()
	{
		GameController game = race.Add<GameController>(null, "GameController", g =>
		{
			g.swipeControl = race.Add<SwipeControl>(g.transform, "Swipe");
			g.uiControl = race.Add<UIControl>(g.transform, "uiControl", ui =>
			{
				ui.menuButton = race.Button(ui, "PauseAction", ui.transform).gameObject;
				// A plain GameObject, not a Window, so the filler does not hide it; Race hides it
				// after the Add.
				ui.pauseWindow = SceneFiller.Child("pauseWindow", ui.transform);
				Text(ui.pauseWindow.transform, "label", "Paused");
				race.Button(ui, "ResumeAction", ui.pauseWindow.transform);
				race.Button(ui, "MenuAction", ui.pauseWindow.transform);
				ui.gameStatus = race.Add<PlayerHUD>(ui.transform, "gameStatus",
					hud => hud.resetButton = race.Button(hud, "ResetAction", hud.transform).gameObject);
			});
		});

		UIControl ui = game.uiControl;
		ui.pauseWindow.SetActive(false);
		// The overlay and the wrong-way display were made by the filler while filling the game
		// controller; they start hidden here.
		ui.raceFinishedOverlay.gameObject.SetActive(false);
		ui.gameStatus.wrongWayDisplay.gameObject.SetActive(false);
		ui.gameStatus.resetButton.SetActive(false);
		game.swipeControl.transform.parent = ui.controlButtons.transform;		// the controls hide while paused
	}

	/// <summary>
	/// A drag area over a list: a roller button with no action.
	/// </summary>
	static void ScrollArea(Roller list)
	{
		menu.Add<RollerButton>(list.transform, "scrollArea", b => b.roller = list);
	}

	static AudioSource Sound(Transform parent, string name)
	{
		AudioSource source = SceneFiller.Child(name, parent).AddComponent<AudioSource>();
		// A one-second mono clip at 44100 samples a second, where the filler's own clips are 90
		// seconds long.
		source.clip = AudioClip.Create(name, 44100, 1, 44100, false);
		return source;
	}

	static TextMesh Text(Transform parent, string name, string text)
	{
		TextMesh mesh = SceneFiller.Child(name, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static string Capitalized(string s)
	{
		// Expects a non-empty string; s[0] throws on an empty one.
		return char.ToUpperInvariant(s[0]) + s.Substring(1);
	}
}
