// Stand-in for the plug-ins' native side calling back into Unity (as Reign's services object and UnitySendMessage do): posted events run on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginServices : MonoBehaviour
{
	static PluginServices runner;
	static readonly List<Action> queue = new List<Action>();

	public static void Post(Action a)
	{
		if (!runner)
		{
			// A new engine run (or the first post) gets a fresh runner; events of an old run are dropped.
			queue.Clear();
			GameObject go = new GameObject("PluginServices");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<PluginServices>();
		}
		queue.Add(a);
	}

	public void Update()
	{
		Action[] now = queue.ToArray();
		queue.Clear();
		foreach (Action a in now) a();
	}
}
