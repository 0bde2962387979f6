using UnityEngine;

public class UIControl : MonoBehaviour 
{
	public RaceStartCountdown countdown;					// Holds a reference to the countdown at the start of a race.
	public ControlButtons controlButtons;					// Holds a reference to the in-game buttons widget.
	public PlayerHUD gameStatus;							// Holds a reference to the player HUD widget.
	public RaceFinishedOverlay raceFinishedOverlay;			// Holds a reference to the screen overlay.
	public GameObject menuButton;							// Holds a reference to the menu button.
	public GameObject pauseWindow;							// Holds a reference to the  pause window.

	private bool raceFinished;								// Holds wether the race has ended or not.
	private bool inputEnabled = true;

	public void Init()
	{
		countdown.Init();
	}

	// Late-init methods are called in the second step of the state initialization.
	public void LateInit()
	{
		// HUD init needs track and timer singletons, hence the second initialisation step.
		gameStatus.Init();
	}

	// Starts the countdown in most states.
	public void StartCountdown(int seconds)
	{
		countdown.Play(seconds);
	}

	public void SetRaceFinishedText(string text)
	{
		raceFinishedOverlay.SetText(text);
	}

	// Sets the HUD up for the state after the race ends.
	public void SetForRaceFinished()
	{
		menuButton.SetActive(false);

		// Clears the pause window too, so a race ending during pause leaves no overlay behind.
		controlButtons.Toggle(false);
		gameStatus.Toggle(false);
		raceFinishedOverlay.Show(true);

		pauseWindow.SetActive(false);

		raceFinished = true;
	}

	// Will toggle the  in-game pause window.
	private void TogglePauseWindow(bool enable)
	{
		pauseWindow.SetActive(enable);
		// Pause and HUD are mutually exclusive: every HUD element is hidden while paused.
		gameStatus.Toggle(!enable);
		controlButtons.Toggle(!enable);
		menuButton.SetActive(!enable);
	}

	// Enables/Disables player HUD
	public void ToggleButtonsAndHUD(bool enable)
	{
		controlButtons.gameObject.SetActive(enable);
		gameStatus.gameObject.SetActive(enable);
	}

	// Handles escape presses.
	public void EscapeAction()
	{
		// Escape does nothing after the race ends or once leaving for the menu has begun.
		if (inputEnabled && !raceFinished)
		{
			if (GameController.instance.isPaused)
				ResumeAction();
			else
				PauseAction();
		}
	}

	// Pauses the game and open  in-game pane.
	private void PauseAction()
	{
		if (inputEnabled)
		{
			TogglePauseWindow(true);
			GameController.instance.Pause();
		}
	}

	// Hides the  in-game pause window, and continues the race.
	private void ResumeAction()
	{
		if (inputEnabled)
		{
			TogglePauseWindow(false);
			GameController.instance.Resume();
		}
	}

	// Goes to the menu screen.
	private void MenuAction()
	{
		// Disabled first so no escape or pause input acts during the scene transition.
		inputEnabled = false;

		GameController.instance.GoBackToMenu();
		pauseWindow.SetActive(false);
		raceFinishedOverlay.Show(false);
	}
}
