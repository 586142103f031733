// Stand-in for the Muneris SDK's banner ads (namespace Muneris.BannerAd): registered zones are kept, no banner is fetched.
using System;
using System.Collections.Generic;

namespace Muneris.BannerAd
{
	public enum BannerSize
	{
		NORMAL,
	}

	public static class BannerAds
	{
		// Stand-in only: the zones registered, with their banner size.
		public static readonly Dictionary<string, BannerSize> Registered = new Dictionary<string, BannerSize>();

		public static void RegisterBannerAd(string zone, BannerSize size)
		{
			Registered[zone] = size;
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
