// Stand-in for the Unity engine (UnityEngine): Time (advanced by EngineHost.Frame).
namespace UnityEngine
{
	public static class Time
	{
		internal static System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static float levelLoadTime;
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		static double gameTime, realTime;
		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			realTime += step; gameTime += (double)step * timeScale;
			unscaledTime = (float)realTime;
			time = (float)gameTime;
		}

		internal static void Reset()
		{
			gameTime = realTime = 0;
			time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
