/// <summary>
/// The two currencies a price can ask for.
/// </summary>
public enum CurrencyType
{
	Gold,
	VIP
}
