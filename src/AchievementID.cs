/// <summary>
/// The achievements, in the order they are listed.
/// </summary>
public enum AchievementID
{
	Trophies5,
	Trophies20,
	Trophies50,
	NoDamageRaces1,
	NoDamageRaces5,
	NoDamageRaces20
}
