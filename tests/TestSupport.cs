using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine and the game keep static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the example does (its scene builders and step grammar), with a PlayerPrefs file of its own.
static class TestGame
{
	// Before any test touches the game.
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Init()
	{
		EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");
		File.Delete(EngineHost.PlayerPrefsPath);
		// The tests read English texts: the machine's language is set by the tests that want another.
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
	}

	// A new game in that scene, 60 frames run.
	public static void New(string scene)
	{
		EngineHost.Log.Clear();
		Game.Start(scene, true);
	}

	// A new game in that scene, changed by setup, saved and gone on from as the example does without --new.
	public static void Resume(string scene, Action setup)
	{
		New(scene);
		setup();
		Player.Save();
		EngineHost.Log.Clear();
		Game.Start(scene, false);
	}

	// Each step as on the example's command line, then its frames.
	public static void Steps(params string[] steps)
	{
		foreach (string s in steps) Game.Step(s);
	}

	// In the open world: the ship sails up to that port's place on the map (the scene's origin is the port that
	// the trip began from) and lies there, and the docking window's checks run.
	public static void SailTo(int area)
	{
		Vector3 d = (Map.GetLocationPos(area) - Map.GetLocationPos(Player.area)) / OpenWorldGenerator.mapMulUI;
		Ship s = ShipControl.GetShip();
		s.Stop();
		s.transform.position = CameraMovement.worldOffset + new Vector3(d.x, 0, d.y);
		Steps("frames=150");
	}

	// The live component of that type, as a step would reach it.
	public static T Get<T>() where T : MonoBehaviour
	{
		return (T)Game.Find(typeof(T).Name);
	}

	// The texts of every active TextMesh, one a line.
	public static string Texts()
	{
		return string.Join("\n", Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>()
			.Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text)).Select(t => t.text));
	}

	public static string Log()
	{
		return string.Join("\n", EngineHost.Log);
	}
}
