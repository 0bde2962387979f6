// Stand-in for the Unibill billing library's initialisation state; the game only names the type.
namespace Unibill
{
	public enum UnibillState
	{
	}
}
