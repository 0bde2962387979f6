/// <summary>
/// What a race needs of the player's car, taken from its current upgrade levels and hit points.
/// </summary>
public class CarParams
{
	public string displayName;
	public int power;
	public CarModel model;
	public float maxSpeed;
	public float accelTime;
	public float nitroMaxSpeed;
	public int nitroTanks;
	public int hitPoints;	// hit points at race start
}
