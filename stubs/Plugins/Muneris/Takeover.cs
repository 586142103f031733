// Stand-in for the Muneris SDK's takeovers (namespace Muneris.Takeover): full-screen offers shown on app events, as many
// available per event as the settings file's "takeovers" lists.
using System;
using System.Text.Json.Nodes;

namespace Muneris.Takeover
{
	public static class Takeovers
	{
		public static bool ShowBuiltinUI { get; set; }

		// No count for an event the settings file does not list.
		public static TakeoverEligibilityStatus CheckAvailability(string eventName)
		{
			JsonNode takeovers = Settings.Section("takeovers");
			JsonNode count = takeovers == null ? null : takeovers[eventName];
			return new TakeoverEligibilityStatus(count == null ? null : count.GetValue<int>());
		}
	}

	public class TakeoverEligibilityStatus
	{
		public int? AvailableCount { get; }

		public TakeoverEligibilityStatus(int? availableCount)
		{
			AvailableCount = availableCount;
		}
	}

	public class TakeoverEvent
	{
		public string Event { get; }

		public TakeoverEvent(string eventName)
		{
			Event = eventName;
		}
	}

	public class TakeoverException : Exception
	{
		public TakeoverException(string message) : base(message)
		{
		}
	}

	public interface ITakeoverCallback
	{
		void OnTakeoverRequestStart(TakeoverEvent takeoverEvent);
		void OnTakeoverLoaded(TakeoverEvent takeoverEvent);
		void OnTakeoverDismiss(TakeoverEvent takeoverEvent);
		void OnTakeoverFail(TakeoverEvent takeoverEvent, TakeoverException exception);
		// Spelled as MunerisCallback spells it.
		void OnTakeoveRequestEnd(TakeoverEvent takeoverEvent);
	}
}
