/// <summary>
/// How the car is steered.
/// </summary>
public enum SteeringMethod
{
	Tilt,
	Buttons
}
