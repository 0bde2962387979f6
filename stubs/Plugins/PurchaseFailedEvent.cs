// Stand-in for the Unibill billing library's purchase failure report; the game only names the type.
namespace Unibill
{
	public class PurchaseFailedEvent
	{
	}
}
