/// <summary>
/// Why the car details pane is open: picking a car for a race, or browsing from the garage.
/// </summary>
public enum CarDetailFlow
{
	Race,
	Garage
}
