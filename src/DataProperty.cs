using System;

/// <summary>
/// One car property with a value per level and the gold cost of each level. Buying a level raises it
/// at once and starts a short real-time upgrade delay.
/// </summary>
public class DataProperty
{
	private readonly float[] values;
	private readonly int[] costs;	// costs[i] is the gold for reaching level i

	public int level;
	public DateTime upgradeEnd;

	/// <summary>
	/// Level i is worth start + step * i and costs costStep * i gold.
	/// </summary>
	public DataProperty(float start, float step, int levelCount, int costStep)
	{
		values = new float[levelCount];
		costs = new int[levelCount];
		for (int i = 0; i < levelCount; i++)
		{
			values[i] = start + step * i;
			costs[i] = costStep * i;
		}
	}

	public float CurrentValue
	{
		get { return values[level]; }
	}

	public float NextValue
	{
		get { return values[level + 1]; }
	}

	public int TopLevel
	{
		get { return values.Length - 1; }
	}

	public bool HasNextLevel
	{
		get { return level < TopLevel; }
	}

	public int NextCost
	{
		get { return costs[level + 1]; }
	}

	public bool IsUpgrading
	{
		get { return upgradeEnd > DateTime.UtcNow; }
	}

	/// <summary>
	/// Seconds until the upgrade ends; zero or less when none runs.
	/// </summary>
	public float UpgradeDelay
	{
		get { return (float)(upgradeEnd - DateTime.UtcNow).TotalSeconds; }
	}
}
