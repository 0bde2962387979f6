using UnityEngine;

/// <summary>
/// Runs the race scene: builds the cars from RaceData.current, shows the tutorial on the player's
/// first race, counts down, steps the race, and at the end fills the results, applies the damage,
/// counts the game and goes back to the menu. The back key pauses and resumes through UIControl.
/// </summary>
public class GameController : MonoBehaviour, IEscapeBackable
{
	public static GameController instance;

	private const string tutorialShownKey = "TutorialShown";
	private const int countdownSeconds = 3;
	private const float menuDelay = 3f;			// seconds of the finish overlay before the menu

	public UIControl uiControl;
	public TrackController track;
	public Timer timer;
	public SwipeControl swipeControl;

	public bool isPaused;

	private Car[] cars;
	private bool racing;
	private bool leaving;

	// The cars exist before any Start, so the HUD parts can read the track from their own Start.
	private void Awake()
	{
		instance = this;

		RaceData data = RaceData.current;
		cars = new Car[data.RacerCount];
		for (int i = 0; i < cars.Length; i++)
		{
			GameObject carObject = new GameObject("Car" + i);
			carObject.transform.parent = transform;
			carObject.AddComponent<Drivetrain>();
			carObject.AddComponent<Nitro>();
			cars[i] = carObject.AddComponent<Car>();
			cars[i].Init(i, data.racers[i].carParams, i == 0 ? swipeControl : null);
		}
		track.Init(data, cars);
	}

	private void Start()
	{
		EscapeButtonHandler.Register(this);

		uiControl.Init();
		uiControl.LateInit();
		uiControl.gameStatus.SetTarget(cars[0]);

		if (PlayerPrefs.GetInt(tutorialShownKey, 0) == 0)
		{
			uiControl.ToggleButtonsAndHUD(false);
			TutorialWindow.Create(uiControl.transform, TutorialFinished);
		}
		else
		{
			StartCountdown();
		}
	}

	private void OnDestroy()
	{
		EscapeButtonHandler.Deregister(this);
		if (instance == this)
			instance = null;
	}

	private void TutorialFinished()
	{
		PlayerPrefs.SetInt(tutorialShownKey, 1);
		PlayerPrefs.Save();
		uiControl.ToggleButtonsAndHUD(!isPaused);	// a pause during the tutorial keeps them off until resumed
		StartCountdown();
	}

	private void StartCountdown()
	{
		uiControl.StartCountdown(countdownSeconds);
		Invoke("StartRace", countdownSeconds);
	}

	private void StartRace()
	{
		racing = true;
	}

	private void Update()
	{
		if (!racing)
			return;

		float deltaTime = Time.deltaTime;
		timer.Advance(deltaTime);
		foreach (Car car in cars)
			car.Step(deltaTime);
		track.Step(timer.time, deltaTime);

		if (track.IsRaceOver())
			FinishRace();
	}

	private void FinishRace()
	{
		racing = false;

		RaceData data = RaceData.current;
		data.racerResults = track.GetResults(timer.time);
		DataManager.Instance.carDataManager.LastChosen.ApplyRaceDamage(cars[0].hitPointsLost);

		int position = System.Array.FindIndex(data.racerResults, r => r.racerID == 0);
		bool won = data.raceType == RaceType.Checkpoints ? cars[0].finished : position == 0;

		uiControl.SetForRaceFinished();
		if (cars[0].destroyed)
			uiControl.SetRaceFinishedText("Destroyed");
		else if (data.raceType == RaceType.Checkpoints)
			uiControl.SetRaceFinishedText("Finished");
		else
			uiControl.SetRaceFinishedText(Helper.IntToOrdinal(position + 1));

		SessionInfo.AddGameCount();
		if (won)
			SessionInfo.AddGameBalance();
		else
			SessionInfo.RemoveGameBalance();

		Invoke("GoBackToMenu", menuDelay);
	}

	public void Pause()
	{
		isPaused = true;
		Time.timeScale = 0;
	}

	public void Resume()
	{
		isPaused = false;
		Time.timeScale = 1;
	}

	// In one dimension a car never leaves the track: a reset only stops it where it is.
	public void ResetCar(int id)
	{
		cars[id].drivetrain.speed = 0;
	}

	// Leaves for the menu; from a finished race the menu opens on the results.
	public void GoBackToMenu()
	{
		if (leaving)
			return;

		leaving = true;
		racing = false;
		Resume();
		Application.LoadLevel("Menu");
	}

	public void EscapeButtonAction()
	{
		uiControl.EscapeAction();
	}
}
