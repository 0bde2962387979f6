// Stand-in for the ad SDK's AdsImplementations namespace: the game only names it in a using
// directive, so it holds this one placeholder to exist.
namespace AdsImplementations
{
	internal static class Placeholder
	{
	}
}
