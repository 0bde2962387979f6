/// <summary>
/// The stats that the car details pane shows as bars.
/// </summary>
public enum CarStatType
{
	HitPoints,
	Acceleration,
	MaxSpeed,
	NitroSpeed,
	NitroAmount
}
