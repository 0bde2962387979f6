using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The track, stood in by one dimension: each car has a distance along laps of a fixed length
/// (negative on the starting grid). It ranks the racers and runs the rules: contacts when cars pass
/// each other, gold pickups for the player, checkpoints and eliminations for those race types.
/// </summary>
public class TrackController : MonoBehaviour
{
	public static TrackController instance;

	private const float lapSeconds = 28f;				// a lap takes this long at the opponents' mean top speed
	private const float gridGap = 0.005f;				// between grid slots, as a share of a lap
	private const int goldPickupsPerLap = 3;
	private const int checkpointsPerLap = 4;
	private const float checkpointSeconds = lapSeconds / checkpointsPerLap;
	private const float checkpointBonusRatio = 0.92f;	// of the time between checkpoints at the mean top speed
	private const float cleanPassRatio = 0.15f;			// a pass faster than this share of the passer's speed is clean
	private const int contactDamage = 5;

	public int lapCount;
	public int racerCount;
	public float checkpointTimeLeft;		// seconds left in a checkpoint race

	private RaceData data;
	private RaceType raceType;
	private Car[] cars;
	private List<Car> standings;		// ranked by CompareStandings after each step's moves
	private float referenceSpeed;
	private float lapLength;
	private int goldPerPickup;
	private int goldPickupsTaken;
	private int eliminations;

	private float RaceLength
	{
		get { return lapLength * lapCount; }
	}

	private void Awake()
	{
		instance = this;
	}

	public void Init(RaceData data, Car[] cars)
	{
		instance = this;
		this.data = data;
		this.cars = cars;
		standings = new List<Car>(cars);
		raceType = data.raceType;
		lapCount = data.map.lapCount;
		racerCount = cars.Length;

		referenceSpeed = cars[0].drivetrain.maxSpeed;
		if (cars.Length > 1)
		{
			referenceSpeed = 0;
			for (int i = 1; i < cars.Length; i++)
				referenceSpeed += cars[i].drivetrain.maxSpeed;
			referenceSpeed /= cars.Length - 1;
		}
		lapLength = referenceSpeed * lapSeconds;

		// The player starts last, the opponents ahead in order of strength.
		for (int i = 0; i < cars.Length; i++)
		{
			int slot = i == 0 ? cars.Length - 1 : i - 1;
			cars[i].distance = cars[i].previousDistance = -slot * gridGap * lapLength;
		}

		goldPerPickup = Mathf.Max(1, data.map.goal.steps[0].reward.Gold / 20);
		checkpointTimeLeft = 2 * checkpointSeconds;
		standings.Sort(CompareStandings);
	}

	public bool ShouldShowLaps()
	{
		return lapCount > 1;
	}

	public bool IsCheckpointRace()
	{
		return raceType == RaceType.Checkpoints;
	}

	public bool IsEliminationRace()
	{
		return raceType == RaceType.Elimination;
	}

	public int GetTotalCheckpoints()
	{
		return checkpointsPerLap * lapCount;
	}

	public int GetRacerCheckpoints(int id)
	{
		return cars[id].checkpointsPassed;
	}

	// Zero-based rank: finishers by time, then cars on track by distance, then those out (the last out first).
	public int GetRacerPosition(int id)
	{
		return standings.IndexOf(cars[id]);
	}

	// Zero-based lap, the last lap once finished.
	public int GetRacerDisplayLap(int id)
	{
		return Mathf.Clamp(Mathf.FloorToInt(cars[id].distance / lapLength), 0, lapCount - 1);
	}

	public float GetRacerProgress(int id)
	{
		return Mathf.Clamp01(cars[id].distance / RaceLength);
	}

	/// <summary>
	/// Seconds until the leader reaches the next elimination point at its current pace (0 when none is left).
	/// </summary>
	public float GetEliminationCountdown()
	{
		if (eliminations >= racerCount - 1)
			return 0;
		Car leader = standings[0];
		return (EliminationPoint(eliminations + 1) - leader.distance) / Mathf.Max(leader.drivetrain.speed, referenceSpeed / 2);
	}

	/// <summary>
	/// Runs the rules once the cars have moved this frame; time is the race time.
	/// </summary>
	public void Step(float time, float deltaTime)
	{
		CheckContacts(time);

		foreach (Car car in cars)
		{
			if (car.IsRacing && car.distance >= RaceLength)
			{
				car.finished = true;
				car.finishTime = time - (car.distance - RaceLength) / car.drivetrain.speed;
			}
		}
		standings.Sort(CompareStandings);

		CollectGold();

		if (raceType == RaceType.Checkpoints)
			UpdateCheckpoints(deltaTime);
		else if (raceType == RaceType.Elimination)
			UpdateEliminations(time);
	}

	public bool IsRaceOver()
	{
		return !cars[0].IsRacing || (raceType == RaceType.Checkpoints && checkpointTimeLeft <= 0);
	}

	/// <summary>
	/// Results in finishing order. A car still on track gets the time it would finish in at its top speed.
	/// </summary>
	public RaceResult[] GetResults(float time)
	{
		RaceResult[] results = new RaceResult[standings.Count];
		float lastTime = 0;
		for (int i = 0; i < standings.Count; i++)
		{
			Car car = standings[i];
			RaceResult result = new RaceResult();
			result.racerID = car.id;
			result.destroyed = car.destroyed;
			result.cancelled = !car.finished;
			result.otherGoalCount = car.checkpointsPassed;
			if (car.finished)
				result.time = car.finishTime;
			else if (car.IsOut)
				result.time = car.outTime;
			else
				result.time = Mathf.Max(lastTime, time + (RaceLength - car.distance) / car.drivetrain.maxSpeed);

			if (!car.IsOut)
				lastTime = result.time;
			results[i] = result;
		}
		return results;
	}

	// A car passing another without a clear speed margin touches it: both lose hit points.
	private void CheckContacts(float time)
	{
		foreach (Car passer in cars)
		{
			foreach (Car passed in cars)
			{
				if (passer == passed || !passer.IsRacing || !passed.IsRacing)
					continue;

				bool passing = passer.previousDistance < passed.previousDistance && passer.distance >= passed.distance;
				float speed = passer.drivetrain.speed;
				if (passing && speed - passed.drivetrain.speed < cleanPassRatio * speed)
				{
					Damage(passer, time);
					Damage(passed, time);
				}
			}
		}
	}

	private void Damage(Car car, float time)
	{
		car.Damage(contactDamage, time);
		if (car.id == 0)
			data.playerReceivedAnyDamage = true;
		if (car.destroyed)
			PlayerHUD.instance.RacerEliminated(car.id);
	}

	// Pickups spread evenly within each lap, for the player only.
	private void CollectGold()
	{
		Car player = cars[0];
		while (!player.IsOut && goldPickupsTaken < goldPickupsPerLap * lapCount)
		{
			int lap = goldPickupsTaken / goldPickupsPerLap;
			int slot = goldPickupsTaken % goldPickupsPerLap;
			if (player.distance < lapLength * (lap + (slot + 1f) / (goldPickupsPerLap + 1)))
				break;

			goldPickupsTaken++;
			data.collectedGold += goldPerPickup;
			PlayerHUD.instance.CollectedGold(goldPerPickup);
		}
	}

	// Checkpoints spread evenly within each lap, the last on the finish line; each one the player
	// passes adds time.
	private void UpdateCheckpoints(float deltaTime)
	{
		checkpointTimeLeft = Mathf.Max(0, checkpointTimeLeft - deltaTime);
		float spacing = lapLength / checkpointsPerLap;
		foreach (Car car in cars)
		{
			if (car.IsOut)
				continue;

			int passed = Mathf.Clamp(Mathf.FloorToInt(car.distance / spacing), 0, GetTotalCheckpoints());
			if (car.id == 0 && checkpointTimeLeft > 0)
				checkpointTimeLeft += (passed - car.checkpointsPassed) * checkpointSeconds * checkpointBonusRatio;
			car.checkpointsPassed = passed;
		}
	}

	// racerCount - 1 elimination points, evenly spread and the last on the finish line (on a race of
	// racerCount - 1 laps they are the lap ends): each time the leader reaches one, the last car on
	// track is out. The last car standing wins. Putting a car out moves neither the leader nor the
	// order of the cars still racing, so the standings are ranked again only at the end.
	private void UpdateEliminations(float time)
	{
		while (eliminations < racerCount - 1 && standings[0].distance >= EliminationPoint(eliminations + 1))
		{
			eliminations++;
			Car last = standings.FindLast(car => car.IsRacing);
			if (last != null && CarsIn() > 1)
			{
				last.eliminated = true;
				last.outTime = time;
				PlayerHUD.instance.RacerEliminated(last.id);
			}
		}

		if (CarsIn() == 1)
		{
			foreach (Car car in cars)
			{
				if (car.IsRacing)
				{
					car.finished = true;
					car.finishTime = time;
				}
			}
		}
		standings.Sort(CompareStandings);
	}

	private float EliminationPoint(int index)
	{
		return RaceLength * index / (racerCount - 1);
	}

	public int CarsIn()
	{
		int count = 0;
		foreach (Car car in cars)
		{
			if (!car.IsOut)
				count++;
		}
		return count;
	}

	private static int CompareStandings(Car a, Car b)
	{
		int result = StandingGroup(a).CompareTo(StandingGroup(b));
		if (result == 0)
		{
			if (a.finished)
				result = a.finishTime.CompareTo(b.finishTime);
			else if (a.IsOut)
				result = b.outTime.CompareTo(a.outTime);
			if (result == 0)
				result = b.distance.CompareTo(a.distance);
		}
		return result != 0 ? result : a.id.CompareTo(b.id);
	}

	private static int StandingGroup(Car car)
	{
		return car.finished ? 0 : car.IsOut ? 2 : 1;
	}
}
