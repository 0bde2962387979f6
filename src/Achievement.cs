/// <summary>
/// A goal counted by one counter (trophies reached or races without damage) with a reward that is
/// claimed once it is completed.
/// </summary>
public class Achievement
{
	public enum Kind
	{
		Trophies,
		NoDamageRaces
	}

	public readonly AchievementID id;
	public readonly Kind kind;
	public readonly string displayName;
	public readonly int target;
	public readonly Reward reward;
	public bool claimed;

	private readonly int[] counts;	// the manager's counters, by kind

	public Achievement(int[] counts, AchievementID id, Kind kind, string displayName, int target, Reward reward)
	{
		this.counts = counts;
		this.id = id;
		this.kind = kind;
		this.displayName = displayName;
		this.target = target;
		this.reward = reward;
	}

	public int progress
	{
		get { return counts[(int)kind]; }
	}

	public bool IsCompleted
	{
		get { return progress >= target; }
	}
}
