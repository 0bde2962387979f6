/*
 * Pane listing one reward group per map of a game mode in a vertical scroll list; Load rebuilds
 * the list and Refresh updates each existing group.
 */
using UnityEngine;

public class MapRewardsPane : Pane
{
	public VerticalScrollList scrollList;
	private MapRewardGroupDisplay[] groupDisplays;

	public override void Init()
	{
		base.Init();
		scrollList.Init();
	}

	public void Load(GameModeData modeData)
	{
		ClearDisplays();

		// Sized by MapCount, so maps must hold at least that many entries.
		groupDisplays = new MapRewardGroupDisplay[modeData.MapCount];
		MapData[] maps = modeData.maps;
		for (int i = 0; i < groupDisplays.Length; i ++)
		{
			groupDisplays[i] = MapRewardGroupDisplay.Create(maps[i]);
			scrollList.AddElement(groupDisplays[i].transform, groupDisplays[i].GetHeight());
		}

		scrollList.RefreshEnd();
	}

	public override void Refresh()
	{
		// Needs Load to have run first, since groupDisplays is only assigned there.
		foreach (MapRewardGroupDisplay groupDisplay in groupDisplays)
		{
			groupDisplay.Refresh();
		}
	}

	private void ClearDisplays()
	{
		scrollList.Clear();
	}

	protected override void WillShow()
	{
		base.WillShow();
	}

	private void CloseAction()
	{
		MenuControl.instance.GoBack();
	}
}
