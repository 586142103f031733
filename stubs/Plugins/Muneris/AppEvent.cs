// Stand-in for the Muneris SDK's app events (namespace Muneris.AppEvent): each report is recorded, none is sent. A
// report of a registered banner zone loads a banner, and one of a takeover placement that the settings file lists plays
// that takeover, both through the callbacks the game added.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Muneris.BannerAd;
using Muneris.Takeover;

namespace Muneris.AppEvent
{
	public static class AppEvents
	{
		// Stand-in only: every event reported, in order, with its parameters (null when it had none).
		public static readonly List<KeyValuePair<string, Hashtable>> Reported = new List<KeyValuePair<string, Hashtable>>();

		public static void Report(string eventName)
		{
			Report(eventName, null);
		}

		public static void Report(string eventName, Hashtable parameters)
		{
			Reported.Add(new KeyValuePair<string, Hashtable>(eventName, parameters));
			if (BannerAds.Registered.ContainsKey(eventName)) {
				BannerAdEvent banner = new BannerAdEvent();
				Settings.Call<IBannerAdCallback>(c => c.OnBannerAdInit(banner));
				Settings.Call<IBannerAdCallback>(c => c.OnBannerAdLoad(banner, new BannerAdResponse(new NativeUIView())));
				return;
			}
			JsonNode takeovers = Settings.Section("takeovers");
			if (takeovers == null || takeovers[eventName] == null)
				return;
			// The takeover shows and the player closes it at once; with none available it fails.
			TakeoverEvent takeover = new TakeoverEvent(eventName);
			Settings.Call<ITakeoverCallback>(c => c.OnTakeoverRequestStart(takeover));
			if (takeovers[eventName].GetValue<int>() > 0) {
				Settings.Call<ITakeoverCallback>(c => c.OnTakeoverLoaded(takeover));
				Settings.Call<ITakeoverCallback>(c => c.OnTakeoverDismiss(takeover));
			} else {
				Settings.Call<ITakeoverCallback>(c => c.OnTakeoverFail(takeover, new TakeoverException("No takeover available for " + eventName)));
			}
			Settings.Call<ITakeoverCallback>(c => c.OnTakeoveRequestEnd(takeover));
		}
	}
}
