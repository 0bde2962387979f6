/*
 * Shows the player's XP against the next level's XP. It refreshes on enable and then on each
 * player data change while enabled.
 */
using UnityEngine;

public class XPDisplayBar : MonoBehaviour
{
	public TextMesh display;

	private void OnEnable()
	{
		Refresh();
		PlayerData.ChangedEvent += Refresh;
	}

	private void OnDisable()
	{
		PlayerData.ChangedEvent -= Refresh;
	}

	private void Refresh()
	{
		display.text = PlayerData.Xp.ToString("n0", Helper.numberFormatter) + " / " + PlayerData.NextLevelXP().ToString("n0", Helper.numberFormatter);
	}
}
