/// <summary>
/// One racer of a race: its name and what its car can do.
/// </summary>
public class RacePlayerData
{
	public string name;
	public CarParams carParams;

	public RacePlayerData(string name, CarParams carParams)
	{
		this.name = name;
		this.carParams = carParams;
	}
}
