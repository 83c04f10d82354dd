// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, SendMessage delivery.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A component reaches its GameObject through the go field and forwards lookups and SendMessage
	/// to it. Behaviour calls Refresh whenever enabled really changes, so the life cycle follows at
	/// once. Messages finds script methods by reflection, caching the result per type and name. It
	/// sends to every MonoBehaviour on an active object, picking a one-parameter overload that
	/// accepts the value, else a parameterless one. It logs a script exception and goes on, and
	/// logs an error for a missing receiver only when RequireReceiver is given.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		// Called when the owner's activity may have changed (MonoBehaviour runs its life cycle here).
		internal virtual void Refresh(bool objectActive) { }
		internal virtual void OnRemoved() { }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponentInChildren(Type t) { return go.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type t) { return go.GetComponentsInChildren(t); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledState = true;
		public bool enabled
		{
			get { return enabledState; }
			set { if (enabledState == value) return; enabledState = value; if (go != null) Refresh(go.activeInHierarchy); }
		}
	}

	// Finds script methods by name (any access, base classes too) and delivers messages as Unity does.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Methods(Type t, string name)
		{
			if (cache.TryGetValue((t, name), out var m)) return m;
			var l = new List<MethodInfo>();
			for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
				foreach (var mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1 && !l.Exists(x => x.GetBaseDefinition() == mi.GetBaseDefinition())) l.Add(mi);
			return cache[(t, name)] = l.ToArray();
		}

		// Picks the overload for the argument: one parameter that takes the value, else the one without parameters.
		internal static MethodInfo Pick(Type t, string name, object value, bool hasValue, out object[] args)
		{
			MethodInfo zero = null;
			foreach (var mi in Methods(t, name))
			{
				var ps = mi.GetParameters();
				if (ps.Length == 0) { zero = zero ?? mi; continue; }
				var pt = ps[0].ParameterType;
				if (hasValue && (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value))) { args = new[] { value }; return mi; }
			}
			args = Array.Empty<object>();
			return zero;
		}

		// Calls method on target; an IEnumerator result is started as a coroutine. Script exceptions are logged.
		internal static bool Call(Component target, string name, object value, bool hasValue)
		{
			var mi = Pick(target.GetType(), name, value, hasValue, out var args);
			if (mi == null) return false;
			Invoke(target, mi, args);
			return true;
		}

		internal static object Invoke(Component target, MethodInfo mi, object[] args)
		{
			try
			{
				var r = mi.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) return mb.StartCoroutine(e);
				return r;
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			return null;
		}

		static bool Deliver(GameObject g, string name, object value, bool hasValue)
		{
			bool any = false;
			if (g == null || !g.activeInHierarchy) return false;
			foreach (var c in g.components.ToArray())
				if (!c.destroyed && c is MonoBehaviour && Call(c, name, value, hasValue)) any = true;
			return any;
		}

		static void Missing(GameObject g, string name, SendMessageOptions o)
		{
			if (o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver! (" + (g == null ? "null" : g.name) + ")");
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions o)
		{
			if (!Deliver(g, name, value, hasValue)) Missing(g, name, o);
		}

	}
}
