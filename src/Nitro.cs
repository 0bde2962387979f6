using UnityEngine;

/// <summary>
/// Nitro tanks: on while the driver asks for it and there is fuel left, burning a tank in a few
/// seconds; the fuel refills slowly while off. The race starts with full tanks.
/// </summary>
public class Nitro : MonoBehaviour
{
	private const float burnSeconds = 2.5f;		// one tank lasts this long
	private const float refillSeconds = 15f;	// one tank refills in this time

	public bool on;
	public float maxSpeed;

	public int TankCount { get; private set; }
	public float FillPercent { get; private set; }		// fuel of all tanks, 0..1

	public void Init(CarParams carParams)
	{
		TankCount = Mathf.Max(1, carParams.nitroTanks);
		maxSpeed = carParams.nitroMaxSpeed;
		FillPercent = 1f;
	}

	public void Step(float deltaTime, bool wanted)
	{
		on = wanted && FillPercent > 0f;
		float tanksPerSecond = on ? -1f / burnSeconds : 1f / refillSeconds;
		FillPercent = Mathf.Clamp01(FillPercent + tanksPerSecond * deltaTime / TankCount);
	}
}
