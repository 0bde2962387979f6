/// <summary>
/// Units of the speedometer.
/// </summary>
public enum SpeedDisplayUnits
{
	KPH,
	MPH
}
