using UnityEngine;

/// <summary>
/// The gold picked up on the track this race, as the race data counts it.
/// </summary>
public class CollectedGoldDisplay : MonoBehaviour
{
	public TextMesh display;

	// The track has already added the gold to the race data.
	public void AddCollected(int gold)
	{
		Refresh();
	}

	public void Refresh()
	{
		display.text = RaceData.current.collectedGold.ToString("n0", Helper.numberFormatter);
	}
}
