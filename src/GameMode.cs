/// <summary>
/// Game modes; the first chapter holds the first four, the second chapter the last four.
/// </summary>
public enum GameMode
{
	Classic,
	Duel,
	Checkpoints,
	Elimination,
	Beginner,
	Standard,
	Expert,
	Master
}
