/// <summary>
/// The trophy a goal step awards.
/// </summary>
public enum GoalTrophy
{
	Bronze,
	Silver,
	Gold
}
