using UnityEngine;

/// <summary>
/// One map card of the map list: its name, status (locked with its price, cooldown time left or
/// ready) and goal completion. Refreshes every second while a cooldown runs.
/// </summary>
public class MapDisplay : ScrollListItem
{
	const string prefabName = "Prefabs/MapDisplay";

	private MapData map;
	private MapPane pane;

	public TextMesh nameDisplay;
	public TextMesh statusDisplay;
	public TextMesh completionDisplay;

	public static MapDisplay Create()
	{
		return CreationHelper.Spawn<MapDisplay>(prefabName, default(Vector3));
	}

	public void Load(MapPane pane, MapData map, HorizontalScrollList scrollList)
	{
		this.pane = pane;
		this.map = map;

		InitButtons(scrollList);
		Refresh();
	}

	public void Refresh()
	{
		nameDisplay.text = map.displayName;
		completionDisplay.text = map.goal.CompletedSteps * 100 / map.goal.TotalSteps + "%";

		if (!map.isUnlocked)
		{
			statusDisplay.text = "Locked: " + map.costToUnlock;
		}
		else if (map.HasCooldown)
		{
			statusDisplay.text = "Ready in " + Helper.SecondsToTimeString(map.CooldownSecondsLeft);
			this.Reinvoke(Refresh, 1f);
		}
		else
		{
			statusDisplay.text = map.costToPlay.HasNoPrices() ? "Ready" : "Ready: " + map.costToPlay;
		}
	}

	private void ClickedAction()
	{
		pane.MapClicked(map);
	}
}
