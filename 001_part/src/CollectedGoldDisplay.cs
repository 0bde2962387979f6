using UnityEngine;

/// <summary>
/// The gold picked up on the track this race.
/// </summary>
public class CollectedGoldDisplay : MonoBehaviour
{
	public TextMesh display;

	private int collected;

	public void AddCollected(int gold)
	{
		collected += gold;
		Refresh();
	}

	public void Refresh()
	{
		display.text = collected.ToString("n0", Helper.numberFormatter);
	}
}
