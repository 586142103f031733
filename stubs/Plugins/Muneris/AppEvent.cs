// Stand-in for the Muneris SDK's app events (namespace Muneris.AppEvent).
using System;
using System.Collections;

namespace Muneris.AppEvent
{
	public static class AppEvents
	{
		public static void Report(string eventName)
		{
			throw new NotImplementedException();
		}

		public static void Report(string eventName, Hashtable parameters)
		{
			throw new NotImplementedException();
		}
	}
}
