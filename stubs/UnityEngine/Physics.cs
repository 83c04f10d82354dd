// Stand-in for the Unity engine (UnityEngine): plain physics (colliders as boxes, rays, triggers, rigidbodies).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	public struct LayerMask
	{
		// Layer names; Unity's built-in ones, the rest named by the host or on first use by name.
		internal static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask(int v) { return new LayerMask { m_Mask = v }; }

		public static int NameToLayer(string layerName)
		{
			int i = System.Array.IndexOf(names, layerName);
			if (i >= 0 || string.IsNullOrEmpty(layerName)) return i;
			// A name not yet known takes the first free slot from 8 up and keeps it. With slots 8
			// to 31 all free, NameToLayer("Enemy") gives 8, while Unity returns -1 for any layer
			// name not set up in the project.
			for (i = 8; i < 32; i++) if (names[i] == "") { names[i] = layerName; return i; }
			return -1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		// The box in the axes of that transform's rotation, around its position (casts and triggers test this).
		internal virtual Bounds BoxIn(Transform frame) { var b = bounds; b.center = Quaternion.Inverse(frame.rotation) * (b.center - frame.position); return b; }

		// Box around a local box (center, size) of this transform: in world axes, or in those of a frame.
		internal Bounds WorldBox(Vector3 center, Vector3 size, Transform frame = null)
		{
			var q = frame ? Quaternion.Inverse(frame.rotation) : Quaternion.identity;
			var o = frame ? frame.position : Vector3.zero;
			var b = new Bounds(q * (transform.TransformPoint(center) - o), Vector3.zero);
			var e = size * 0.5f;
			for (int i = 0; i < 8; i++)
				b.Encapsulate(q * (transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)) - o));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return WorldBox(center, size); } }
		internal override Bounds BoxIn(Transform frame) { return WorldBox(center, size, frame); }
	}

	/// <summary>
	/// Casts and trigger tests use this collider's bounding cube (side 2r), not a sphere, so a ray
	/// passing near a corner of that cube hits here where Unity's true sphere test misses.
	/// </summary>
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool isKinematic;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return Cast(origin, direction, 0f, distance, layerMask, out _); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Cast(origin, direction, 0f, distance, DefaultRaycastLayers, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Cast(ray.origin, ray.direction, 0f, distance, DefaultRaycastLayers, out hitInfo); }

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance) { return Cast(origin, direction, radius, distance, DefaultRaycastLayers, out hitInfo); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(origin, direction, radius, distance, layerMask, out hitInfo); }

		static List<Collider> Colliders()
		{
			var l = new List<Collider>();
			foreach (var g in EngineHost.scene)
				if (g.activeInHierarchy)
					foreach (var c in g.components) if (c is Collider col && col.enabled && !col.destroyed) l.Add(col);
			return l;
		}

		// Nearest collider whose box in its own rotation (grown by the radius) the ray enters within distance.
		// As in Unity, colliders that already hold the start point are not hit.
		static bool Cast(Vector3 origin, Vector3 direction, float radius, float distance, int layerMask, out RaycastHit hit)
		{
			hit = new RaycastHit();
			var ray = new Ray(origin, direction);
			float best = float.PositiveInfinity;
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				var b = c.BoxIn(c.transform);
				// The box is grown by the radius on each side, and the reported point is the one
				// on the ray at distance d, which is the sphere's centre at contact. Unity sweeps
				// a real sphere and reports the contact point on the collider's surface as
				// hit.point.
				if (radius > 0f) b.Expand(radius * 2f);
				var q = Quaternion.Inverse(c.transform.rotation);
				var own = new Ray(q * (origin - c.transform.position), q * ray.direction);
				if (b.Contains(own.origin) || !b.IntersectRay(own, out float d) || d > distance || d >= best) continue;
				best = d;
				var p = ray.GetPoint(d);
				hit = new RaycastHit { point = p, distance = d, collider = c };
			}
			return hit.collider != null;
		}

		internal static void Reset() { touching.Clear(); }

		// Called once a frame: rigidbodies move, then trigger pairs that start to overlap (each box tested in the other's
		// rotation) get OnTriggerEnter.
		internal static void Step(float dt)
		{
			foreach (var g in EngineHost.scene.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.components)
				{
					// Bodies only gain gravity and move, with no mass, drag or collision response,
					// so a falling body passes through a floor that would stop it in Unity.
					if (!(c is Rigidbody rb) || rb.isKinematic || rb.destroyed) continue;
					rb.velocity += gravity * dt;
					rb.transform.position += rb.velocity * dt;
				}
			}
			var cols = Colliders();
			var boxes = new Dictionary<Collider, Bounds>();
			var bodies = new Dictionary<Collider, Rigidbody>();
			foreach (var c in cols) { boxes[c] = c.bounds; bodies[c] = c.attachedRigidbody; }
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in cols)
			{
				if (!a.isTrigger) continue;
				foreach (var b in cols)
				{
					if (a == b || a.gameObject == b.gameObject || (b.isTrigger && b.GetInstanceID() < a.GetInstanceID())) continue;
					if (bodies[a] != null && ReferenceEquals(bodies[a], bodies[b])) continue; // parts of one body
					if (boxes[a].Intersects(boxes[b]) && a.BoxIn(b.transform).Intersects(b.BoxIn(b.transform))
						&& b.BoxIn(a.transform).Intersects(a.BoxIn(a.transform))) now.Add((a, b));
				}
			}
			// Only OnTriggerEnter and OnTriggerExit are sent, with no OnTriggerStay and no
			// OnCollision messages. A pair also fires when neither collider has a Rigidbody,
			// whereas Unity needs one on at least one of the two.
			foreach (var p in now) if (!touching.Contains(p)) Notify(p, "OnTriggerEnter");
			foreach (var p in touching) if (!now.Contains(p) && p.Item1 && p.Item2) Notify(p, "OnTriggerExit");
			touching = now;
		}

		static void Notify((Collider, Collider) p, string message)
		{
			Tell(p.Item1, p.Item2, message);
			if (p.Item1 && p.Item2) Tell(p.Item2, p.Item1, message);
		}
		static void Tell(Collider self, Collider other, string message)
		{
			if (!self || !other) return;
			self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			var rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
