/// <summary>
/// The ten car models; MenuCarShowcase holds one menu car for each.
/// </summary>
public enum CarModel
{
	Car1,
	Car2,
	Car3,
	Car4,
	Car5,
	Car6,
	Car7,
	Car8,
	Car9,
	Car10
}
