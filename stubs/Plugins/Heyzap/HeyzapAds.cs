// Stand-in for the Heyzap SDK's HeyzapAds (namespace Heyzap): starting the ad SDK.
using System;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void start(string publisherId, int options)
		{
			throw new NotImplementedException();
		}
	}
}
