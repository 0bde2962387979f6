// Stand-in for the Unibill billing library's store item; nothing creates one, as nothing pays.
namespace Unibill
{
	public class PurchasableItem
	{
		public string Id;
	}
}
