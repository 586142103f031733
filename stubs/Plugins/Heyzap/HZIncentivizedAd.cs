// Stand-in for the Heyzap SDK's HZIncentivizedAd (namespace Heyzap): rewarded videos and their display listener.
using System;

namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		public static void setDisplayListener(HZIncentivizedAd.AdDisplayListener listener)
		{
			throw new NotImplementedException();
		}

		public static void fetch(string tag)
		{
			throw new NotImplementedException();
		}

		public static void show(string tag)
		{
			throw new NotImplementedException();
		}
	}
}
