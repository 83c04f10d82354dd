// Stand-in for the Unity engine (UnityEngine): Debug (console and EngineHost.Log).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Prints each message and adds it to EngineHost.Log; levels are only text prefixes.
	/// </summary>
	public static class Debug
	{
		static void Write(string line)
		{
			Console.WriteLine(line);
			EngineHost.Log.Add(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception exception)
		{
			var at = exception.StackTrace?.Split('\n')[0].Trim();
			Write("Exception: " + exception.GetType().Name + ": " + exception.Message + (at != null ? " (" + at + ")" : ""));
		}

	}
}
