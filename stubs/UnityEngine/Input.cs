// Stand-in for the Unity engine (UnityEngine): Input, Touch, Screen and TouchScreenKeyboard, set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		// Host: the characters typed this frame (cleared when the frame ends).
		public static string inputString { get; set; } = "";

		// Host: press or release a key; GetKeyDown answers true until the frame ends.
		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown && held.Add(key)) down.Add(key);
			else if (!isDown) held.Remove(key);
		}
		public static void SetMouseButton(int button, bool isDown) { SetKey(KeyCode.Mouse0 + button, isDown); }
		public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

		// Called by EngineHost.Frame() after LateUpdate.
		public static void OnFrameEnd() { down.Clear(); inputString = ""; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = -2;

		public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
	}

	public class TouchScreenKeyboard
	{
		// No on-screen keyboard here; the host may say otherwise.
		public static bool isSupported { get; set; }
	}
}
