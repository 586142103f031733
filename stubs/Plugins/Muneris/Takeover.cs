// Stand-in for the Muneris SDK's takeovers (namespace Muneris.Takeover): full-screen offers shown on app events.
using System;

namespace Muneris.Takeover
{
	public static class Takeovers
	{
		public static bool ShowBuiltinUI { get; set; }

		public static TakeoverEligibilityStatus CheckAvailability(string eventName)
		{
			throw new NotImplementedException();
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
