// Stand-in for Unity's Time (UnityEngine): game time follows EngineLoop's fixed step; realtimeSinceStartup is the real clock.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static Stopwatch clock = Stopwatch.StartNew();
		static double sinceStart = (System.DateTime.Now - Process.GetCurrentProcess().StartTime).TotalSeconds;

		public static float time { get { return EngineLoop.time; } }
		public static float deltaTime { get { return EngineLoop.FixedStep; } }
		public static float realtimeSinceStartup { get { return (float)(sinceStart + clock.Elapsed.TotalSeconds); } }
	}
}
