// The example host doing Unity's part: starts the game in a scene, runs the steps, prints the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static int Main(string[] args)
	{
		List<string> a = args.Where(s => s != "--new").ToList();
		int seed = a.IndexOf("--seed");
		if (seed >= 0 && seed + 1 < a.Count) { UnityEngine.Random.seed = int.Parse(a[seed + 1]); a.RemoveRange(seed, 2); }
		if (a.Count == 0)
		{
			Console.WriteLine("usage: dotnet run --project example -- [--new] [--seed N] <scene> [Component.Method[=arg] | key=KeyCode[:frames] | frames=N] ...");
			Console.WriteLine("scenes: shipyard (menu), sea, TreasureIsland, DailyReward");
			return 1;
		}
		if (Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") == null)
			EngineHost.PlayerPrefsPath = System.IO.Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
		EngineHost.ReloadPlayerPrefs();
		Game.Start(a[0], args.Contains("--new"));
		foreach (string s in a.Skip(1)) Game.Step(s);
		Game.Print();
		Game.Save();
		return 0;
	}
}

public static class Game
{
	public const int Frames = 60;

	// Starts over (PlayerPrefs.DeleteAll) or goes on from the saved PlayerPrefs, builds the scene, runs 60 frames.
	public static void Start(string scene, bool newGame)
	{
		EngineHost.Reset();
		// As a fresh run: a new game, or the saved one read again from PlayerPrefs.
		if (newGame) { PlayerPrefs.DeleteAll(); Player.NewGame(); }
		else { Player.Init(); if (!Player.Load()) Player.NewGame(); }
		EngineHost.SceneBuilder = Scenes.Build;
		EngineHost.LoadScene(scene);
		EngineHost.Run(Frames);
	}

	// Component.Method[=arg] | key=KeyCode[:frames] | frames=N
	public static void Step(string step)
	{
		Console.WriteLine("> " + step);
		int eq = step.IndexOf('=');
		string head = eq < 0 ? step : step.Substring(0, eq), arg = eq < 0 ? null : step.Substring(eq + 1);
		if (head == "frames") { EngineHost.Run(int.Parse(arg)); return; }
		if (head == "key")
		{
			string[] p = arg.Split(':');
			KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), p[0], true);
			Input.SetKey(k, true);
			EngineHost.Run(p.Length > 1 ? int.Parse(p[1]) : 1);
			Input.SetKey(k, false);
			EngineHost.Frame();
			return;
		}
		int dot = head.IndexOf('.');
		if (dot < 0) throw new ArgumentException("unknown step " + step);
		Send(head.Substring(0, dot), head.Substring(dot + 1), arg);
		EngineHost.Run(Frames);
	}

	// Sends the message to the object holding the live component, as a UI button does. A component in a closed
	// window is reached through the window, which its menu button opens first.
	public static void Send(string component, string method, string arg)
	{
		MonoBehaviour c = Find(component);
		// Else a stand-in's static method, as the device or the engine calls it (a detector's report, a level load).
		Type type = c ? c.GetType() : typeof(EngineHost).Assembly.GetTypes().FirstOrDefault(t => t.Name == component);
		if (type == null) throw new ArgumentException("no live component " + component);
		MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
		if (m == null) throw new ArgumentException(component + " has no " + method + (arg == null ? "()" : "(arg)"));
		object v = arg == null ? null : Convert(arg, m.GetParameters()[0].ParameterType);
		if (c && !c.gameObject.activeInHierarchy)
		{
			Console.WriteLine("(opens " + Path(c.transform) + ")");
			for (Transform t = c.transform; t; t = t.parent) t.gameObject.SetActive(true);
			EngineHost.Run(Frames);
		}
		if (m.IsStatic) m.Invoke(null, arg == null ? null : new[] { v });
		else if (arg == null) c.gameObject.SendMessage(method);
		else c.gameObject.SendMessage(method, v);
	}

	public static MonoBehaviour Find(string component)
	{
		MonoBehaviour found = null;
		foreach (MonoBehaviour c in Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)))
		{
			// Prefabs and the ship types' templates (inactive roots) are not live.
			if (!c || c.GetType().Name != component || EngineHost.IsAsset(c.gameObject) || !c.transform.root.gameObject.activeSelf) continue;
			if (c.gameObject.activeInHierarchy) return c;
			if (!found) found = c;
		}
		return found;
	}

	public static object Convert(string s, Type t)
	{
		if (t == typeof(string)) return s;
		if (t.IsEnum) return int.TryParse(s, out int n) ? Enum.ToObject(t, n) : Enum.Parse(t, s, true);
		if (t == typeof(Vector3))
		{
			float[] f = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(f[0], f[1], f[2]);
		}
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// The text of each active TextMesh, then the player's gold, day, area and fleet; at sea the player's ship and each other.
	public static void Print()
	{
		Console.WriteLine("== scene " + Application.loadedLevelName + ", texts:");
		foreach (TextMesh t in Object.FindObjectsOfType(typeof(TextMesh)))
			if (t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text))
				Console.WriteLine(Path(t.transform) + ": " + t.text.Replace("\n", " | "));
		Console.WriteLine("== player: gold " + Player.GetGold() + ", day " + Player.day + ", hour " + Player.hour + ", area " + Player.area
			+ " (" + (Player.openWorld ? "open world" : Player.IsInBaseOrTown() ? "port" : "sea") + ")");
		Console.WriteLine("== fleet:");
		foreach (Manifest m in Player.manifest)
			if (m != null && m.IsShip())
				Console.WriteLine("  " + m.myName + " (" + ShipData.GetTypeName(m.typeID) + ") area " + m.area + ", crew " + m.crew + (m.activeShip ? ", sailing" : ""));
		Ship me = ShipControl.GetShip();
		if (!me) return;
		Console.WriteLine(FormattableString.Invariant($"== ship: heading {me.transform.eulerAngles.y:0}, speed {me.GetSpeed():0.0}, {Hull(me)}"));
		foreach (Ship s in ShipsManager.GetShips())
		{
			if (s == me) continue;
			Vector3 d = s.transform.position - me.transform.position;
			ShipAI ai = s.GetComponent<ShipAI>();
			Flag flag = s.GetComponentInChildren<Flag>();
			Console.WriteLine(FormattableString.Invariant($"  {s.manifest?.myName} ({s.name}) {s.party}, flag {(flag ? flag.renderer.sharedMaterial.name : "-")}, distance {d.magnitude:0}, bearing {(Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg + 360) % 360:0}, heading {s.transform.eulerAngles.y:0}, {Hull(s)}, crew {s.manifest?.crew}, {(ai ? ai.type.ToString() : "no AI")}"));
		}
	}

	static string Hull(Ship s) => FormattableString.Invariant($"hull left {s.HullCondition(false):0.00} right {s.HullCondition(true):0.00}");

	static string Path(Transform t) => t.parent ? Path(t.parent) + "/" + t.name : t.name;

	// The game's own save path, then PlayerPrefs to the file the next run reads.
	public static void Save()
	{
		Player.Save();
		PlayerPrefs.Save();
	}
}
