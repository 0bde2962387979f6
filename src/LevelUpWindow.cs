using UnityEngine;

/// <summary>
/// Shows the new level whenever the player gains one; closing it lets the menu refresh the modes
/// that the level may have opened.
/// </summary>
public class LevelUpWindow : Window
{
	public TextMesh levelDisplay;

	private int lastLevel;

	public void Init()
	{
		lastLevel = PlayerData.Level;
		PlayerData.ChangedEvent += PlayerDataChanged;
	}

	private void PlayerDataChanged()
	{
		// A window that never woke gets no OnDestroy: it leaves the event once it is gone.
		if (!this)
		{
			PlayerData.ChangedEvent -= PlayerDataChanged;
			return;
		}
		if (PlayerData.Level > lastLevel)
		{
			levelDisplay.text = "Level " + (PlayerData.Level + 1);
			Show();
		}
		lastLevel = PlayerData.Level;
	}

	private new void CloseAction()
	{
		Hide();
		MenuControl.instance.LevelupWindowHidden();
	}

	private void OnDestroy()
	{
		PlayerData.ChangedEvent -= PlayerDataChanged;
	}
}
