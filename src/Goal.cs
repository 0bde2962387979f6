/// <summary>
/// A map's goal: steps reached in order of difficulty, each with its reward and trophy.
/// A step's value is the finishing position to reach (one-based) in position races and the number
/// of checkpoints to pass in checkpoint races.
/// </summary>
public class Goal
{
	public class GoalStep
	{
		public int value;
		public Reward reward;
		public GoalTrophy trophy;
		public bool completed;
	}

	public GoalStep[] steps;

	public Goal(GoalStep[] steps)
	{
		this.steps = steps;
	}

	public int TotalSteps
	{
		get { return steps.Length; }
	}

	public int CompletedSteps
	{
		get
		{
			int count = 0;
			foreach (GoalStep step in steps)
			{
				if (step.completed)
					count++;
			}
			return count;
		}
	}
}
