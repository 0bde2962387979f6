using UnityEngine;
using UnityEngine.UI;

public class PlayerHUD : MonoBehaviour 
{
	public static PlayerHUD instance;			// Holds the instance of this script.
	private bool initialized = false;			// Indicates whether the initialization happened already.

	public LapDisplay lapDisplay;								// Holds a reference to the lap-counter of this HUD.
	public PositionDisplay positionDisplay;						// Holds a reference to the position-counter of this HUD.
	public TimeDisplay timeDisplay;								// Holds a reference to the time-indicator of this HUD.
	public NitroDisplay nitroDisplay; 							// Holds a reference to the nitro-gauge of this HUD.
	public SpeedDisplay speedDisplay;							// Holds a reference to the speedometer of this HUD.
	public CollectedGoldDisplay collectedGoldDisplay;			// Holds a reference to the gold-indicator of this HUD.
	public HitpointDisplay hitpointDisplay;						// Holds a reference to the hitpoint display of this HUD.
	public CheckpointDisplay checkpointDisplay;					// Holds a reference to the checkpoint display of this HUD.
	public EliminationCountdownDisplay eliminationCountdownDisplay;	// Holds a reference to the countdown till the next elimination.
	public CheckpointCountdownDisplay checkpointCountdownDisplay;	// Holds a reference to the countdown till the next checkpoint.
	public WrongWayDisplay wrongWayDisplay;						// Holds a reference to the wrongWayDisplay gameobject.
	public RaceProgressBar raceProgressBar;						// Holds a reference to the race progress bar.

	private int targetID;							// Holds the id of the target racer.
	private Timer timer;							// Holds a reference to the timer (to read & display the current race time).
	private TrackController track;					// Holds a reference to the track, to know track-related stuff like position.
	private bool minimapEnabled = false;			// Indicates whether the minimap mode is enabled or not.
	public GameObject minimap;						// Holds a reference to the minimap in the UI.
	private bool shouldShowPosition;				// Holds whether we have to display position or the checkpoints.

	public GameObject resetButton;							// Holds a reference to the reset car button.
	private bool resettableByWatcher = false;				// Holds if the track queried a reset policy or not.
	private bool resettableByTrack = false;					// Holds if the racecar lost control and is recoverable or not.

	// Intializes all local HUD-related widget.
	public void Init()
	{
		// The static instance is set here rather than in Awake, so it stays unset until Init or
		// SetTarget runs.
		instance = this;

		timer = Timer.instance;
		track = TrackController.instance;

		// The lap counter is always initialised, even when it is hidden afterwards, so Update can
		// keep calling Set on it.
		lapDisplay.Init(track.lapCount);

		if (!track.ShouldShowLaps())
			lapDisplay.Hide();
		
		// Checkpoint races show the checkpoint counter instead of the position, and Update then
		// skips position refreshes.
		shouldShowPosition = !track.IsCheckpointRace();

		if (!shouldShowPosition)
		{
			checkpointDisplay.Init(track.GetTotalCheckpoints());
			checkpointDisplay.Toggle(true);
			positionDisplay.Toggle(false);
		}
		else
		{
			positionDisplay.Init(track.racerCount);
			positionDisplay.Toggle(true);
			checkpointDisplay.Toggle(false);
		}

		// Forced off, so the minimap branch below never creates the camera and the minimap object
		// is always hidden.
		minimapEnabled = false;

		if (minimapEnabled)
			MinimapCam.Create();
		else
			minimap.SetActive(false);

		eliminationCountdownDisplay.Init();
		
		initialized = true;
	}

	// Tracks the given target, i.e. refreshes the indicators in the HUD based on it's parameters.
	public void SetTarget(Car target)
	{
		// Allows SetTarget to be called before Init; it then uses TrackController and Timer, which
		// must already exist.
		if (!initialized)
			Init();

		targetID = target.id;
		speedDisplay.SetTarget(target.GetComponent<Drivetrain>());
		nitroDisplay.SetTarget(target.GetComponent<Nitro>());
		hitpointDisplay.SetTarget(target);
		collectedGoldDisplay.Refresh();
	}

	// Refreshes all HUD widgets (like timer)
	private void Update ()
	{
		timeDisplay.SetTime(timer.FormattedTime);
		nitroDisplay.Refresh();
		speedDisplay.Refresh();
		hitpointDisplay.Refresh();

		if (shouldShowPosition)
			positionDisplay.Set(track.GetRacerPosition(targetID));

		lapDisplay.Set(track.GetRacerDisplayLap(targetID));
	}

	// Adds the given amount of gold to the total collected in the HUD.
	public void CollectedGold(int gold)
	{
		collectedGoldDisplay.AddCollected(gold);
	}

	// Called when a new best lap time is achieved.
	public void BestLapAchieved(float time)
	{
	}

	// Shows the wrong-way indicator.
	public void ShowWrongWay()
	{
		wrongWayDisplay.Toggle(true);
	}

	// Hides the wrong-way indicator.
	public void HideWrongWay()
	{
		wrongWayDisplay.Toggle(false);
	}

	// Toggles the reset-car button.
	public void ToggleResetButton(bool enable, ResetSourceID id)
	{
		if (id == ResetSourceID.Track)
			resettableByTrack = enable;
		else
			resettableByWatcher = enable;

		// The button stays visible while either source still allows a reset; both must clear
		// before it hides.
		resetButton.SetActive(resettableByTrack || resettableByWatcher);
	}

	// Resets the car.
	private void ResetAction()
	{
		// Always resets racer 0, whichever target the HUD is tracking.
		GameController.instance.ResetCar(0);
	}

	// Toggles the whole hud.
	public void Toggle(bool enable)
	{
		gameObject.SetActive(enable);
	}

	// Track the death of any racer, to update our progress bar.
	public void RacerEliminated(int racerID)
	{
		raceProgressBar.RemoveRacer(racerID);
	}
}
