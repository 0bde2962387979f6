// Stand-in for the Unity engine: the UnityEngine.UI namespace, which the game only names in `using`.
namespace UnityEngine.UI
{
	internal static class Placeholder
	{
	}
}
