// Stand-in for the Unity engine (UnityEngine): Debug (console and EngineHost.Log).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		static void Write(string line)
		{
			Console.WriteLine(line);
			EngineHost.Log.Add(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception)
		{
			var at = exception.StackTrace?.Split('\n')[0].Trim();
			Write("Exception: " + exception.GetType().Name + ": " + exception.Message + (at != null ? " (" + at + ")" : ""));
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		// Nothing is drawn.
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}
