// The example host doing Unity's part: the scene dispatcher and the helpers that make blank scene objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	static readonly List<GameObject> roots = new List<GameObject>();
	static readonly HashSet<GameObject> hidden = new HashSet<GameObject>();
	public const string Menu = "shipyard";

	// Builds what the scene file holds; Application.LoadLevel reaches this through EngineHost.SceneBuilder.
	public static void Build(string name)
	{
		Prefabs.Register();
		roots.Clear();
		hidden.Clear();
		switch (name.ToLowerInvariant())
		{
			case "sea": SeaScene.Build(); break;
			case "treasureisland": TreasureIslandScene.Build(); break;
			case "dailyreward": DailyRewardScene.Build(); break;
			default: MenuScene.Build(); break;
		}
		if (Object.FindObjectOfType(typeof(GameAdsController)) == null)
			Add<GameAdsController>(Root("GameAdsController"));
		// Unity wakes a loaded scene's objects once all of them exist.
		foreach (GameObject r in roots.ToArray())
			if (!hidden.Contains(r)) r.SetActive(true);
	}

	// A scene root, built inactive and woken at the end of Build.
	public static GameObject Root(string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		if (!active) hidden.Add(go);
		return go;
	}

	// A child object; art gives it a blank renderer.
	public static GameObject Child(GameObject parent, string name, bool art = true, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent) { go.transform.parent = parent.transform; go.transform.localPosition = Vector3.zero; }
		if (art) Art(go);
		if (!active) go.SetActive(false);
		return go;
	}

	public static GameObject Art(GameObject go)
	{
		if (!go.GetComponent<MeshFilter>()) go.AddComponent<MeshFilter>();
		if (!go.GetComponent<MeshRenderer>()) go.AddComponent<MeshRenderer>().material = Mat(go.name);
		return go;
	}

	public static Material Mat(string name)
	{
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		return m;
	}

	// A text label; a key makes it a translated label (LocalizedText), as the scene's static texts are.
	public static TextMesh Text(GameObject parent, string name, string key = null)
	{
		GameObject go = Child(parent, name);
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = key ?? string.Empty;
		if (key != null) go.AddComponent<LocalizedText>();
		return t;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		Defaults(c);
		return c;
	}

	// Unity's deserialisation: serialised fields are never null (empty string, empty array, new list, new [Serializable] object).
	public static void Defaults(object o)
	{
		for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!Serialized(f) || f.GetValue(o) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(o, string.Empty);
				else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
				else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null && ft != o.GetType())
				{
					object v = Activator.CreateInstance(ft);
					f.SetValue(o, v);
					Defaults(v);
				}
			}
	}

	static bool Serialized(FieldInfo f)
	{
		if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
		return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
	}

	// Sets the component's engine-object fields that are still empty to blank objects of their kind, as the
	// scene file holds them: "name=N" gives an array its length, "-name" leaves a field empty.
	public static T Fill<T>(T c, params string[] spec) where T : Component
	{
		Dictionary<string, int> len = new Dictionary<string, int>();
		HashSet<string> skip = new HashSet<string>();
		foreach (string s in spec)
			if (s.StartsWith("-")) skip.Add(s.Substring(1));
			else { string[] p = s.Split('='); len[p[0]] = int.Parse(p[1]); }
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (skip.Contains(f.Name) || f.IsNotSerialized) continue;
			Type ft = f.FieldType;
			object v = f.GetValue(c);
			if (ft.IsArray)
			{
				if (!len.ContainsKey(f.Name) || (v != null && ((Array)v).Length > 0)) continue;
				Array a = Array.CreateInstance(ft.GetElementType(), len[f.Name]);
				for (int i = 0; i < a.Length; i++) a.SetValue(Blank(ft.GetElementType(), c.gameObject, f.Name + i), i);
				f.SetValue(c, a);
			}
			else if (v == null || (v is Object uo && !uo))
			{
				object b = Blank(ft, c.gameObject, f.Name);
				if (b != null) f.SetValue(c, b);
			}
		}
		return c;
	}

	static object Blank(Type t, GameObject parent, string name)
	{
		if (t == typeof(Material)) return Mat(name);
		if (t == typeof(Texture2D) || t == typeof(Texture)) return new Texture2D(16, 16);
		if (t == typeof(GameObject)) return Child(parent, name);
		if (!typeof(Component).IsAssignableFrom(t) || t.Namespace != "UnityEngine") return null;
		GameObject go = Child(parent, name, t != typeof(Camera) && t != typeof(Light));
		if (t == typeof(Transform)) return go.transform;
		if (t == typeof(TextMesh)) return go.AddComponent<TextMesh>();
		if (typeof(Renderer).IsAssignableFrom(t)) return go.GetComponent<MeshRenderer>();
		if (t == typeof(Collider)) return go.AddComponent<BoxCollider>();
		return go.AddComponent(t);
	}

	// A text that its window breaks into lines (TextChanged, BreakNow): 26 wide, 40 characters of the default font.
	public static TextMesh LineBreak(TextMesh t)
	{
		Add<TextLineBreak>(t.gameObject).width = 26;
		return t;
	}

	public static TextMesh[] Texts(GameObject parent, string name, int n)
	{
		TextMesh[] a = new TextMesh[n];
		for (int i = 0; i < n; i++) a[i] = Text(parent, name + i);
		return a;
	}

	public static GameObject[] Objs(GameObject parent, string name, int n, bool active = true)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++) a[i] = Child(parent, name + i, true, active);
		return a;
	}

	// A MUI button that sends function(param) to target when clicked, as the scene's buttons are set up.
	public static GameObject Button(GameObject parent, string name, GameObject target, string function, object param = null, string label = null)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<BoxCollider>();
		MUI_Button b = Add<MUI_Button>(go);
		b.target = target;
		b.function = function ?? string.Empty;
		if (param != null) { b.param = param; b.hasParam = true; }
		if (label != null) Text(go, "Text", label);
		return go;
	}

	// What every scene holds besides its own content: the loading fade, the nations' flags, the message box.
	public static Mission_UI Common()
	{
		GameObject ui = Root("UI");
		MUI_Fade fade = Add<MUI_Fade>(Child(ui, "Fade", false));
		fade.overlay = Art(Child(fade.gameObject, "Overlay")).GetComponent<MeshRenderer>();
		fade.textMesh = Text(fade.gameObject, "Hint");
		Fill(Add<Party>(Child(ui, "Party", false)), "flag=22");
		Mission_UI m = Add<Mission_UI>(Child(ui, "Mission_UI", false));
		m.messageBox = Child(ui, "MessageBox", true, false);
		m.messageText = Text(m.messageBox, "Text");
		Button(m.messageBox, "OK", m.gameObject, "OnMessageBoxOK");
		m.map = Child(ui, "Map", true, false);
		m.multiplayerFinishMissionWindow = Child(ui, "MultiplayerFinish", true, false);
		return m;
	}

	// The cameras every scene holds: the 3D camera and the UI camera that CargoHold finds by name.
	public static Camera Cameras(out Camera mui)
	{
		GameObject cam = Root("Main Camera");
		cam.tag = "MainCamera";
		Camera c = cam.AddComponent<Camera>();
		GameObject ui = Root("MUI Camera");
		ui.transform.position = new Vector3(0, 0, -1000);
		mui = ui.AddComponent<Camera>();
		return c;
	}
}
