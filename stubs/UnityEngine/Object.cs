// Stand-in for the Unity engine (UnityEngine): Object (null semantics, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal bool destroyed;
		internal string objName = "";
		readonly int id = ++nextId;

		public string name
		{
			get { var c = this as Component; return c != null && c.go != null ? c.go.objName : objName; }
			set { var c = this as Component; if (c != null && c.go != null) c.go.objName = value; else objName = value; }
		}

		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && destroyed); }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// ---- Instantiate: deep copy of a GameObject hierarchy; references into the original point into the copy
		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.go;
			if (srcGo == null)
			{
				// Any other Object is copied field by field with MemberwiseClone, so its reference
				// fields (a Material's property table, a Mesh's arrays) stay shared with the
				// original. Unity's Instantiate gives such an object its own independent data.
				var copy = (Object)original.MemberwiseClone();
				copy.destroyed = false;
				copy.objName = original.objName + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(srcGo, null, map);
			clone.objName = srcGo.objName + "(Clone)";
			foreach (var kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
			if (pos.HasValue) clone.transform.position = pos.Value;
			if (rot.HasValue) clone.transform.rotation = rot.Value;
			GameObject.RefreshTree(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.objName, src.activeSelf);
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.go = go;
				if (c is Behaviour b) ((Behaviour)nc).enabledState = b.enabledState;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var ch in st.children.ToArray()) CloneTree(ch.go, t, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] CopyableFields(Type t)
		{
			if (fieldCache.TryGetValue(t, out var fs)) return fs;
			var list = new List<FieldInfo>();
			// Every instance field of the game's classes is gathered, including private fields
			// without SerializeField, NonSerialized fields, and readonly value or string fields.
			// Unity copies only public or SerializeField fields that are not readonly, so such
			// fields keep their values in the clone here but restart at their initial values in
			// Unity.
			for (var k = t; k != null && k != typeof(Object) && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly || f.FieldType.IsValueType || f.FieldType == typeof(string)) list.Add(f);
			return fieldCache[t] = list.ToArray();
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in CopyableFields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (CopyValue(v, f.FieldType, map, out object nv)) f.SetValue(dst, nv);
			}
		}

		// The game's own [Serializable] classes are copied as Unity serialises them; other classes (Dictionary...) are not.
		static bool Serializable(Type t) { return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"); }

		// Returns false when the field keeps the copy's own initial value (not serialised by Unity: delegates, other classes).
		static bool CopyValue(object v, Type declared, Dictionary<object, object> map, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
			if (v.GetType().IsValueType) return true;
			// An object reached twice, through two fields or list entries, maps to one copy, so
			// the clone keeps that sharing. Unity's serialiser, without SerializeReference, gives
			// the clone distinct copies.
			if (map.TryGetValue(v, out var done)) { result = done; return true; }
			if (v is Array arr)
			{
				var et = arr.GetType().GetElementType();
				var na = Array.CreateInstance(et, arr.Length);
				map[v] = na;
				for (int i = 0; i < arr.Length; i++) { CopyValue(arr.GetValue(i), et, map, out var e); na.SetValue(e, i); }
				result = na; return true;
			}
			var vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var src = (IList)v;
				var nl = (IList)Activator.CreateInstance(vt);
				map[v] = nl;
				var et = vt.GetGenericArguments()[0];
				foreach (var e in src) { CopyValue(e, et, map, out var ne); nl.Add(ne); }
				result = nl; return true;
			}
			if (v is Delegate || !Serializable(vt)) return false;
			object copy;
			try { copy = Activator.CreateInstance(vt, true); } catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt); }
			map[v] = copy;
			CopyFields(v, copy, map);
			result = copy; return true;
		}

		// ---- Destroy
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineHost.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.go;
			if (go != null) go.transform.root.go.dontDestroy = true;
		}

		// ---- Find (scene objects that are active, as Unity)
		public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return EngineHost.Collect(type, false); }
	}
}
