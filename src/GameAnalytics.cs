using UnityEngine;

/// <summary>
/// The game's analytics wrapper: events are written to the log.
/// </summary>
[System.Serializable]
public class GameAnalytics
{
	public static void LogAnalyticsEvent (string category, string action, string label, long value)
	{
		Debug.Log ("Analytics: " + category + " / " + action + " / " + label + " / " + value);
	}
}
