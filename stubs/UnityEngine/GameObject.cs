// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, tags, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each new GameObject joins the scene list, or the asset list while EngineHost.AssetMode is
	/// set, with its Transform as first component. activeInHierarchy needs its own flag and every
	/// parent's, and is never true for prefabs, so child and parent searches test activeChain for
	/// those. SetActive and AddComponent call Refresh so behaviours run Awake, OnEnable or
	/// OnDisable at once. Find matches active scene objects on the last path part, then walks up
	/// the parents comparing each earlier part; a leading slash also requires the top match to be a
	/// root.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfState = true, isAsset, dontDestroy;
		string tagName = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool active)
		{
			objName = name;
			activeSelfState = active;
			isAsset = EngineHost.AssetMode;
			transform = new Transform();
			transform.go = this;
			this.components.Add(transform);
			(isAsset ? EngineHost.assetObjects : EngineHost.scene).Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }

		// ---- activation
		public bool activeSelf { get { return activeSelfState; } }
		public bool activeInHierarchy
		{
			get { return !isAsset && !destroyed && activeChain; }
		}
		internal bool activeChain { get { return activeSelfState && (transform.parentT == null || transform.parentT.go.activeChain); } }
		public void SetActive(bool value)
		{
			if (activeSelfState == value) return;
			activeSelfState = value;
			RefreshTree(this);
		}

		// Brings every behaviour below go in line with its object's activity (Awake/OnEnable/OnDisable, coroutines).
		internal static void RefreshTree(GameObject go)
		{
			if (go.destroyed) return;
			bool act = go.activeInHierarchy;
			foreach (var c in go.components.ToArray()) if (!c.destroyed && c.go == go) c.Refresh(act);
			foreach (var ch in go.transform.children.ToArray()) RefreshTree(ch.go);
		}

		// ---- components
		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			c.Refresh(activeInHierarchy);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal static bool Match(Component c, Type t) { return !c.destroyed && t.IsInstanceOfType(c); }
		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (Match(c, type)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			var a = GetComponentsInChildren(type, false);
			return a.Length > 0 ? a[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var l = new List<Component>();
			Collect(this, type, includeInactive, l);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
		static void Collect(GameObject g, Type type, bool inactive, List<Component> l)
		{
			if (!inactive && !(g.isAsset ? g.activeChain : g.activeInHierarchy)) return;
			foreach (var c in g.components) if (Match(c, type)) l.Add(c);
			foreach (var ch in g.transform.children) Collect(ch.go, type, inactive, l);
		}
		public Component GetComponentInParent(Type type)
		{
			for (var t = transform; t != null; t = t.parentT)
				if (t.go.isAsset ? t.go.activeChain : t.go.activeInHierarchy) { var c = t.go.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		static T[] Cast<T>(Component[] a) { var r = new T[a.Length]; for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i]; return r; }

		// ---- Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		// ---- messages
		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

		// ---- finding (active scene objects)
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			var parts = name.TrimStart('/').Split('/');
			foreach (var g in EngineHost.scene.ToArray())
			{
				if (!g.activeInHierarchy || g.objName != parts[parts.Length - 1]) continue;
				var t = g.transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--) { t = t.parentT; if (t == null || t.go.objName != parts[i]) break; }
				if (i < 0 && (!rooted || t.parentT == null)) return g;
			}
			return null;
		}
	}
}
