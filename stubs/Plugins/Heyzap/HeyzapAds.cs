// Stand-in for the Heyzap SDK's HeyzapAds (namespace Heyzap): starting the ad SDK, which only marks it started.
namespace Heyzap
{
	public static class HeyzapAds
	{
		internal static bool started;

		public static void start(string publisherId, int options)
		{
			started = true;
		}
	}
}
