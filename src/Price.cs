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

	/// <summary>
	/// The price as the menus show it: "1 500 Gold", "10 VIP", both joined with " + ", or "Free".
	/// </summary>
	public override string ToString()
	{
		string gold = Gold.ToString("n0", Helper.numberFormatter) + " Gold";
		string vip = Vip + " VIP";
		if (HasBothPrices())
			return gold + " + " + vip;
		if (HasVipPrice())
			return vip;
		return HasGoldPrice() ? gold : "Free";
	}
}
