/// <summary>
/// A special offer: a car with VIP and gold, sold as one store item.
/// </summary>
public class PromoPackData
{
	public readonly StoreItemID iapId;
	public readonly CarModel carModel;
	public readonly int vipAmount;
	public readonly int cashAmount;

	public PromoPackData(StoreItemID iapId, CarModel carModel, int vipAmount, int cashAmount)
	{
		this.iapId = iapId;
		this.carModel = carModel;
		this.vipAmount = vipAmount;
		this.cashAmount = cashAmount;
	}
}
