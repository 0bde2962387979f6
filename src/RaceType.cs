/// <summary>
/// The rules a race is run by, taken from its game mode.
/// </summary>
public enum RaceType
{
	Classic,
	Duel,
	Checkpoints,
	Elimination
}
