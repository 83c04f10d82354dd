// Stand-in for the Anti-Cheat Toolkit's detectors (CodeStage.AntiCheat.Detectors): each holds its callback from StartDetection until a detection, StopDetection or Dispose; a test reports a detection through ReportDetection.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	internal class DetectorState
	{
		Action callback;

		public void Start(Action cb) { callback = cb; }
		public void Stop() { callback = null; }

		// As the toolkit's detectors do, a detection calls the callback once and ends the detection.
		public void Report()
		{
			Action cb = callback;
			callback = null;
			if (cb != null) cb();
		}
	}

	public static class SpeedHackDetector
	{
		static readonly DetectorState state = new DetectorState();
		public static void StartDetection(Action callback) { state.Start(callback); }
		public static void StopDetection() { state.Stop(); }
		public static void Dispose() { state.Stop(); }
		// Test-only: a speed hack was seen; calls the callback only while detection runs.
		public static void ReportDetection() { state.Report(); }
	}

	public static class ObscuredCheatingDetector
	{
		static readonly DetectorState state = new DetectorState();
		public static void StartDetection(Action callback) { state.Start(callback); }
		public static void StopDetection() { state.Stop(); }
		public static void Dispose() { state.Stop(); }
		// Test-only: an obscured value was altered; calls the callback only while detection runs.
		public static void ReportDetection() { state.Report(); }
	}
}
