// Stand-in for the Unity engine (UnityEngine): Time (advanced by EngineHost.Frame).
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;

		static double gameTime;
		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			// No cap by maximumDeltaTime here, unlike Unity, which limits deltaTime to it.
			deltaTime = step * timeScale;
			gameTime += (double)step * timeScale;
			time = (float)gameTime;
		}

		internal static void Reset()
		{
			gameTime = 0;
			time = deltaTime = unscaledDeltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
