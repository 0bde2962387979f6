using UnityEngine;

/// <summary>
/// A racer's car: its distance along the track, hit points and state in the race. The player's car
/// reads the swipe control (brake, nitro); opponents drive flat out without nitro.
/// </summary>
public class Car : MonoBehaviour
{
	public int id;
	public int hitPoints;
	public int hitPointsLost;
	public bool destroyed;
	public bool eliminated;
	public bool finished;
	public float finishTime;
	public float outTime;				// race time when destroyed or eliminated
	public float distance;				// along the track, negative on the grid
	public float previousDistance;		// before this frame's move
	public int checkpointsPassed;
	public Drivetrain drivetrain;
	public Nitro nitro;

	private SwipeControl input;

	public bool IsOut
	{
		get { return destroyed || eliminated; }
	}

	public bool IsRacing
	{
		get { return !finished && !IsOut; }
	}

	public void Init(int id, CarParams carParams, SwipeControl input)
	{
		this.id = id;
		this.input = input;
		hitPoints = carParams.hitPoints;
		drivetrain = GetComponent<Drivetrain>();
		drivetrain.Init(carParams);
		nitro = GetComponent<Nitro>();
		nitro.Init(carParams);
	}

	public void Step(float deltaTime)
	{
		previousDistance = distance;
		if (!IsRacing)
			return;

		bool brake = input != null && input.brake;
		nitro.Step(deltaTime, input != null && input.nitro);
		drivetrain.Step(deltaTime, brake, nitro);
		distance += drivetrain.speed * deltaTime;
	}

	public void Damage(int amount, float time)
	{
		int lost = Mathf.Min(amount, hitPoints);
		hitPoints -= lost;
		hitPointsLost += lost;
		if (hitPoints <= 0)
		{
			destroyed = true;
			outTime = time;
			drivetrain.speed = 0;
			nitro.on = false;
		}
	}
}
