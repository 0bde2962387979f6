// Stand-in for the ad library's JSON namespace, MIVEFEN.MoPubLib.MyMiniJSON: the game only names it
// in a using directive, so it holds this one placeholder to exist.
namespace MIVEFEN.MoPubLib.MyMiniJSON
{
	internal static class Placeholder
	{
	}
}
