/// <summary>
/// What a map asks of the player's car: the power the opponents are set for and the player level
/// whose car fits the map.
/// </summary>
public class MapAIData
{
	public int recommendedPower;
	public int recommendedLevel;

	public MapAIData(int recommendedPower, int recommendedLevel)
	{
		this.recommendedPower = recommendedPower;
		this.recommendedLevel = recommendedLevel;
	}
}
