/// <summary>
/// The menu's panes, keys of MenuControl's pane table.
/// </summary>
public enum PaneType
{
	Main,
	ChooseChapter,
	ChooseMode,
	ChooseMap,
	CarDetails,
	Results,
	Rewards,
	Shop,
	Options,
	Achievements,
	Garage
}
