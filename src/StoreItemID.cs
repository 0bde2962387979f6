/// <summary>
/// Items sold in the store: currency packs and promo packs.
/// </summary>
public enum StoreItemID
{
	VipPack1,
	VipPack2,
	VipPack3,
	GoldPack1,
	GoldPack2,
	GoldPack3,
	GoldPackFree,
	Pack1,
	Pack2,
	Pack3,
	Pack4,
	Pack5,
	Pack6,
	Pack7,
	Pack8,
	Pack9
}
