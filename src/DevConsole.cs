/*
 * Forwards developer console text straight to Unity's log through Debug.Log.
 */
using UnityEngine;

[System.Serializable]
public class DevConsole
{
	public static void Log (string text)
	{
		Debug.Log (text);
	}
}
