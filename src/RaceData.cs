using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race being run or just run: the map, the racers (the player is racer 0, opponents built from
/// the map's AI data), and once it ends the results and the reward they earn.
/// </summary>
public class RaceData
{
	public static RaceData current;

	private static readonly string[] opponentNames = { "Alex", "Mia", "Leo", "Zoe", "Max", "Ivy", "Sam" };

	public MapData map;
	public RaceType raceType;
	public List<RacePlayerData> racers = new List<RacePlayerData>();
	public RaceResult[] racerResults;		// in finishing order; null until the race ends
	public bool playerReceivedAnyDamage;
	public int collectedGold;
	public bool rewardCollected;

	public RaceData(MapData map, RacePlayerData player)
	{
		this.map = map;
		raceType = ToRaceType(map.parent.mode);

		racers.Add(player);
		for (int i = 1; i < map.racerCount; i++)
			racers.Add(CreateOpponent(i, player.carParams));
	}

	public int RacerCount
	{
		get { return racers.Count; }
	}

	public static bool IsCurrentFinished()
	{
		return current != null && current.racerResults != null;
	}

	public static bool IsDebug()
	{
		return false;
	}

	/// <summary>
	/// The rewards of the goal steps reached by this race and not completed before, plus the gold
	/// picked up on the track.
	/// </summary>
	public Reward GetTotalReward()
	{
		Reward total = new Reward(collectedGold, 0, 0);
		foreach (Goal.GoalStep step in GetNewlyReachedSteps())
		{
			total.Gold += step.reward.Gold;
			total.Vip += step.reward.Vip;
			total.Exp += step.reward.Exp;
		}
		return total;
	}

	/// <summary>
	/// Marks the newly reached steps completed; the caller saves the map.
	/// </summary>
	public void MarkRewardAsCollected()
	{
		if (rewardCollected)
			return;

		foreach (Goal.GoalStep step in GetNewlyReachedSteps())
			step.completed = true;
		rewardCollected = true;
	}

	private List<Goal.GoalStep> GetNewlyReachedSteps()
	{
		List<Goal.GoalStep> steps = new List<Goal.GoalStep>();
		int index = System.Array.FindIndex(racerResults, r => r.racerID == 0);
		RaceResult result = racerResults[index];

		foreach (Goal.GoalStep step in map.goal.steps)
		{
			// Checkpoint races count checkpoints passed; the others need a finishing position (one-based)
			// at least as good as the step's, and a car that was not destroyed.
			bool reached = raceType == RaceType.Checkpoints
				? result.otherGoalCount >= step.value
				: !result.destroyed && index + 1 <= step.value;
			if (reached && !step.completed)
				steps.Add(step);
		}
		return steps;
	}

	private static RaceType ToRaceType(GameMode mode)
	{
		switch (mode)
		{
			case GameMode.Duel:
			case GameMode.Standard:
				return RaceType.Duel;
			case GameMode.Checkpoints:
			case GameMode.Expert:
				return RaceType.Checkpoints;
			case GameMode.Elimination:
			case GameMode.Master:
				return RaceType.Elimination;
			default:
				return RaceType.Classic;
		}
	}

	/// <summary>
	/// An opponent in the map's recommended car. Their power spreads from 102% (racer 1, the one to
	/// beat) down to 90% of the recommended power, and their speeds follow the player's car by the
	/// square root of the power ratio: a player at the recommended power needs nitro to win.
	/// </summary>
	private RacePlayerData CreateOpponent(int index, CarParams player)
	{
		float share = map.racerCount > 2 ? (index - 1f) / (map.racerCount - 2f) : 0f;
		int power = Mathf.RoundToInt(map.mapAIData.recommendedPower * Mathf.Lerp(1.02f, 0.9f, share));
		float speedRatio = Mathf.Sqrt((float) power / Mathf.Max(1, player.power));
		CarData car = System.Array.FindLast(DataManager.Instance.carDataManager.datas, c => c.unlockLevel <= map.mapAIData.recommendedLevel);

		CarParams p = new CarParams();
		p.displayName = car.displayName;
		p.model = car.model;
		p.hitPoints = (int) car.hitPoints.CurrentValue;
		p.power = power;
		p.maxSpeed = player.maxSpeed * speedRatio;
		p.accelTime = player.accelTime;
		p.nitroMaxSpeed = player.nitroMaxSpeed * speedRatio;
		p.nitroTanks = player.nitroTanks;
		return new RacePlayerData(opponentNames[(index - 1) % opponentNames.Length], p);
	}
}
