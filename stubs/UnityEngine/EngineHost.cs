// Stand-in for the Unity engine (UnityEngine): the host API that drives frames, scenes and assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameStep = 1f / 30f;
		// Builds the named scene (called by Application.LoadLevel after the old scene is gone).
		public static Action<string> SceneBuilder;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string PlayerPrefsPath = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt";
		public static List<string> Log = new List<string>();
		// While true, new GameObjects are assets (prefabs): outside the scene, no life cycle; Instantiate makes live copies.
		public static bool AssetMode;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> assetObjects = new List<GameObject>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingLevel;

		// A GameObject becomes a prefab (see MakePrefab); Resources.Load(path) returns the asset.
		public static void RegisterAsset(string path, Object asset)
		{
			if (asset is GameObject g && !g.isAsset) MakePrefab(g);
			assets[path] = asset;
		}

		public static bool IsAsset(GameObject g) { return g.isAsset; }

		// Takes a hierarchy out of the scene as a prefab: no life cycle, not found by Find/FindObjectsOfType,
		// survives LoadLevel and Reset; the root is set active so Instantiate gives active scene copies.
		public static GameObject MakePrefab(GameObject go)
		{
			if (go.transform.parentT != null) go.transform.SetParent(null, true);
			var all = new List<GameObject>();
			Tree(go, all);
			foreach (var g in all)
			{
				g.isAsset = true;
				scene.Remove(g);
				if (!assetObjects.Contains(g)) assetObjects.Add(g);
				foreach (var c in g.components)
					if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.awoken = mb.live = mb.started = false; }
			}
			go.activeSelfState = true;
			return go;
		}

		// Drops the PlayerPrefs in memory and reads PlayerPrefsPath again (as a new run would).
		public static void ReloadPlayerPrefs() { PlayerPrefs.Load(); }

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

		public static void Frame()
		{
			Time.Advance(FrameStep);

			StartPending();
			foreach (var mb in Behaviours()) if (mb.live && mb.started && !mb.destroyed) mb.CallLife("Update");
			RunCoroutines(false);
			foreach (var mb in Behaviours()) if (mb.live && mb.started && !mb.destroyed) mb.CallLife("LateUpdate");
			// As in Unity, what this frame made has its Start before it takes part in physics.
			StartPending();
			Physics.Step(Time.deltaTime);
			RunCoroutines(true);

			var due = destroyQueue.FindAll(p => p.Value <= Time.time);
			destroyQueue.RemoveAll(p => p.Value <= Time.time);
			foreach (var p in due) DestroyNow(p.Key);
			if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; LoadScene(l); }
			Input.OnFrameEnd();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var l = new List<MonoBehaviour>();
			foreach (var g in scene.ToArray())
				foreach (var c in g.components) if (c is MonoBehaviour mb) l.Add(mb);
			return l;
		}

		// Start runs once, before a behaviour's first Update (also for behaviours that a Start creates).
		static void StartPending()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				var todo = Behaviours().FindAll(mb => mb.live && !mb.started);
				if (todo.Count == 0) return;
				foreach (var mb in todo)
					if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; mb.CallLife("Start"); }
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray()) if (c.Due(endOfFrame)) c.Step();
			foreach (var c in coroutines) if (c.done) c.owner.coroutines.Remove(c);
			coroutines.RemoveAll(c => c.done);
		}

		// Destroys every scene object now (with OnDisable/OnDestroy), resets time, queues and the log.
		// Keeps the scene builder and the registered assets.
		public static void Reset()
		{
			foreach (var g in scene.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
			scene.Clear();
			destroyQueue.Clear(); coroutines.Clear();
			pendingLevel = null;
			Application.loadedLevelName = "";
			Time.Reset();
			Physics.Reset();
			Log.Clear();
		}

		// Loads a scene now: destroys what isn't DontDestroyOnLoad, builds the scene, sends OnLevelWasLoaded.
		public static void LoadScene(string name)
		{
			foreach (var g in scene.ToArray()) if (g.transform.parentT == null && !g.dontDestroy) DestroyNow(g);
			Application.loadedLevelName = name;
			if (SceneBuilder == null) Debug.LogError("Level '" + name + "' couldn't be loaded: no scene builder.");
			else SceneBuilder(name);
			foreach (var mb in Behaviours()) if (mb.live && !mb.destroyed) mb.CallLife("OnLevelWasLoaded", -1, true); // no build index here: level is -1
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				Tree(g, all);
				foreach (var x in all) foreach (var c in x.components.ToArray()) if (!c.destroyed) c.OnRemoved();
				foreach (var x in all)
				{
					foreach (var c in x.components) c.destroyed = true;
					x.destroyed = true;
					scene.Remove(x); assetObjects.Remove(x);
				}
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				return;
			}
			if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (o is Component comp)
			{
				comp.OnRemoved();
				comp.destroyed = true;
				comp.go?.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}
		static void Tree(GameObject g, List<GameObject> l) { l.Add(g); foreach (var c in g.transform.children) Tree(c.go, l); }

		// Objects of a type: active scene objects, or (all) also inactive ones, prefabs and registered assets.
		internal static Object[] Collect(Type type, bool all)
		{
			var l = new List<Object>();
			var gos = new List<GameObject>(scene);
			if (all) gos.AddRange(assetObjects);
			foreach (var g in gos)
			{
				if (g.destroyed || (!all && !g.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(g)) l.Add(g);
				foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
			}
			if (all) foreach (var a in assets.Values) if (!(a is GameObject) && !(a is Component) && a && type.IsInstanceOfType(a) && !l.Contains(a)) l.Add(a);
			var arr = (Object[])Array.CreateInstance(type, l.Count);
			l.CopyTo(arr);
			return arr;
		}
	}
}
