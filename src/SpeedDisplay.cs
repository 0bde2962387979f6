using UnityEngine;

public class SpeedDisplay : MonoBehaviour 
{
	public TextMesh display;			// Holds a reference to the main speed display.
	public TextMesh unitsDisplay;		// Holds a reference to the units display.
	private Drivetrain target;			// Reference to the drivetrain on the target (to get the displayed speed).

	private float lastSpeed;			// Holds the last displayed speed value.
	private float currentSpeed;			// Holds the current displayed speed value.

	private float speedFactor;			// The factor by which we multiply the real speed.

	// Sets the target for the speedometer.
	public void SetTarget(Drivetrain newTarget)
	{
		target = newTarget;

		bool kph = Options.SpeedUnits == SpeedDisplayUnits.KPH;
		unitsDisplay.text = kph ? "KMH" : "MPH";
		// Both units use a fixed multiplier of the drivetrain's display speed; the MPH factor is 2
		// / 1.609.
		speedFactor = kph ? 2f : 1.2430081f;

		Refresh();
		// The first Refresh smooths from an old lastSpeed, so both values are set afterwards to
		// start the gauge at the current speed.
		lastSpeed = currentSpeed = target.GetDisplaySpeed() * speedFactor;
	}

	// Updates the value of the speedometer.
	public void Refresh()
	{
		currentSpeed = target.GetDisplaySpeed() * speedFactor; 
		float smoothedSpeed = Mathf.Lerp(lastSpeed, currentSpeed, Time.deltaTime * 2);

		lastSpeed = smoothedSpeed;
		display.text = ((int)smoothedSpeed).ToString();
	}
}
