/*
 * Builds a map's reward list. Create spawns the group and one reward display per goal step, then
 * stacks the displays down from a placement marker. It places a separator below them and fills in
 * the collectable gold and experience totals. Refresh updates the totals and every row.
 */
using UnityEngine;

public class MapRewardGroupDisplay : MonoBehaviour
{
	const string prefabPath = "Prefabs/MapRewardsGroup";

	public TextMesh mapNameDisplay;
	public TextMesh bonusGoldDisplay;
	public TextMesh bonusExpDisplay;

    MapData data;
	MapRewardDisplay[] displays;

	public Transform separator;
	public Transform displayPlacement;

	public float displayHeight;

	private float initialPlacementPos;

	public static MapRewardGroupDisplay Create(MapData data)
	{
		MapRewardGroupDisplay group = CreationHelper.Spawn<MapRewardGroupDisplay>(prefabPath, default(Vector3));

		group.data = data;
		group.mapNameDisplay.text = data.displayName;

		Goal goal = group.data.goal;
		group.displays = new MapRewardDisplay[goal.TotalSteps];

		for (int i = 0; i < group.displays.Length; i++)
		{
			group.displays[i] = MapRewardDisplay.Create(goal.steps[i]);
		}

		group.PlaceDisplays();
		group.PlaceSeparator();
		group.SetBonusValues();

		return group;
	}

	public float GetHeight()
	{
		// Never less than five rows. Example: displayHeight 1, 3 steps and a start y of 0.5 give 4
		// - 1 = 3, so 5 is returned.
		return Mathf.Max((displays.Length + 1) * displayHeight - 2 * initialPlacementPos, 5 * displayHeight);
	}

	private void PlaceDisplays()
	{
		initialPlacementPos = displayPlacement.localPosition.y;

		Transform parent = transform;
		for (int i = 0; i < displays.Length; i++)
		{
			Transform current = displays[i].transform;
			current.parent = parent;
			current.localPosition = displayPlacement.localPosition;
			// Moves the marker itself. After the loop it sits one row below the last display,
			// which is where PlaceSeparator reads it.
			displayPlacement.localPosition += -Vector3.up * displayHeight;
		}
	}

	private void PlaceSeparator()
	{
		Vector3 pos = displayPlacement.localPosition;
		// Keeps the separator at least three rows down, even when there are fewer displays.
		pos.y = Mathf.Min(-3 * displayHeight, pos.y);
		separator.localPosition = pos;
	}

	private void SetBonusValues()
	{
		bonusGoldDisplay.text = data.GetCollectableGold().ToString("n0", Helper.numberFormatter);
		bonusExpDisplay.text = data.GetCollectableExp().ToString("n0", Helper.numberFormatter);
	}

	public void Refresh()
	{
		SetBonusValues();

		for (int i = 0; i < displays.Length; i++)
		{
			displays[i].Refresh();
		}
	}
}
