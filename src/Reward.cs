/// <summary>
/// Gold, VIP cards and experience given to the player at once.
/// </summary>
public class Reward
{
	public int Gold;
	public int Vip;
	public int Exp;

	public Reward(int gold, int vip, int exp)
	{
		Gold = gold;
		Vip = vip;
		Exp = exp;
	}

	public bool IsEmpty()
	{
		return Gold == 0 && Vip == 0 && Exp == 0;
	}
}
