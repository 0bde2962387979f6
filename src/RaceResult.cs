/// <summary>
/// How one racer ended a race; RaceData.racerResults holds them in finishing order.
/// </summary>
public class RaceResult
{
	public int racerID;
	public float time;				// seconds; for a racer still on track at the end, the time it would have finished in
	public bool destroyed;
	public bool cancelled;			// did not cross the finish line (out, or still on track when the race ended)
	public int otherGoalCount;		// checkpoints passed
}
