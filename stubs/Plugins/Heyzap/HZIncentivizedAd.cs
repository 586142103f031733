// Stand-in for the Heyzap SDK's HZIncentivizedAd (namespace Heyzap): rewarded videos and their display listener. Once the
// SDK is started a fetched video is available at once, and a shown one plays to its end at once; before, both fail.
namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		static AdDisplayListener listener;

		public static void setDisplayListener(HZIncentivizedAd.AdDisplayListener listener)
		{
			HZIncentivizedAd.listener = listener;
		}

		public static void fetch(string tag)
		{
			Tell(HeyzapAds.started ? "available" : "fetch_failed", tag);
		}

		public static void show(string tag)
		{
			if (!HeyzapAds.started) {
				Tell("failed", tag);
				return;
			}
			Tell("show", tag);
			Tell("incentivized_result_complete", tag);
			Tell("hide", tag);
		}

		static void Tell(string state, string tag)
		{
			if (listener != null)
				listener(state, tag);
		}
	}
}
