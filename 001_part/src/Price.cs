/// <summary>
/// A cost in gold and VIP cards; either part may be zero.
/// </summary>
public class Price
{
	public int Gold;
	public int Vip;

	public Price(int gold, int vip)
	{
		Gold = gold;
		Vip = vip;
	}

	public bool HasGoldPrice()
	{
		return Gold > 0;
	}

	public bool HasVipPrice()
	{
		return Vip > 0;
	}

	public bool HasBothPrices()
	{
		return HasGoldPrice() && HasVipPrice();
	}

	public bool HasNoPrices()
	{
		return !HasGoldPrice() && !HasVipPrice();
	}
}
