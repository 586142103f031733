// Stand-in for Unity's Debug (UnityEngine): each message is one line on Console.Out.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			// The stack trace is dropped; Unity also logs the exception's stack trace.
			Console.Out.WriteLine("Error: " + exception.GetType().FullName + ": " + exception.Message);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}
	}
}
