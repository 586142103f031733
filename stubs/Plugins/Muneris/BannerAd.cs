// Stand-in for the Muneris SDK's banner ads (namespace Muneris.BannerAd).
using System;

namespace Muneris.BannerAd
{
	public enum BannerSize
	{
		NORMAL,
	}

	public static class BannerAds
	{
		public static void RegisterBannerAd(string zone, BannerSize size)
		{
			throw new NotImplementedException();
		}
	}

	public class BannerAdEvent
	{
	}

	public class BannerAdResponse
	{
		public NativeUIView BannerAdView { get; }

		public BannerAdResponse(NativeUIView bannerAdView)
		{
			BannerAdView = bannerAdView;
		}
	}

	public class BannerAdException : Exception
	{
		public BannerAdException(string message) : base(message)
		{
		}
	}

	public interface IBannerAdCallback
	{
		void OnBannerAdInit(BannerAdEvent bannerAdEvent);
		void OnBannerAdLoad(BannerAdEvent bannerAdEvent, BannerAdResponse bannerAdResponse);
		void OnBannerAdDismiss(BannerAdEvent bannerAdEvent);
		void OnBannerAdFail(BannerAdEvent bannerAdEvent, BannerAdException e);
	}
}
