using UnityEngine;

/// <summary>
/// Moves the car's speed toward its top speed (half of it while braking, the nitro's top speed
/// while the nitro is on), reaching the top speed from standing in the car's acceleration time.
/// </summary>
public class Drivetrain : MonoBehaviour
{
	private const float brakeSpeedRatio = 0.5f;

	public float maxSpeed;
	public float accelTime;
	public float speed;

	public void Init(CarParams carParams)
	{
		maxSpeed = carParams.maxSpeed;
		accelTime = Mathf.Max(carParams.accelTime, 0.1f);
	}

	public void Step(float deltaTime, bool brake, Nitro nitro)
	{
		float target = nitro.on ? Mathf.Max(nitro.maxSpeed, maxSpeed) : brake ? maxSpeed * brakeSpeedRatio : maxSpeed;
		float accel = maxSpeed / accelTime;
		// Nitro pushes and brakes bite twice as hard as the engine.
		if (nitro.on || speed > target)
			accel *= 2;
		speed = Mathf.MoveTowards(speed, target, accel * deltaTime);
	}

	public float GetDisplaySpeed()
	{
		return speed;
	}
}
