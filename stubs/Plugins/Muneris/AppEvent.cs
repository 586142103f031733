// Stand-in for the Muneris SDK's app events (namespace Muneris.AppEvent): each report is recorded, none is sent.
using System.Collections;
using System.Collections.Generic;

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
		}
	}
}
