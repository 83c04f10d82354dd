// Stand-in for the Unity engine (UnityEngine): Renderer, Material, Shader, textures, Mesh, Light, RenderSettings (plain holders).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;

		public Material sharedMaterial { get { return shared; } set { shared = value; } }
		// As Unity: the first read gives this renderer its own copy of the shared material (a clone of the object copies again).
		public Material material
		{
			get
			{
				if (shared == null) return null;
				if (!ReferenceEquals(shared.owner, this)) { shared = new Material(shared) { owner = this }; shared.name += " (Instance)"; }
				return shared;
			}
			set { shared = value; }
		}

		// World box: a text mesh measures its text (lines x longest line); anything else is its scale around its position.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 s = t.lossyScale;
				TextMesh tm = GetComponent<TextMesh>();
				// Unity takes a renderer's bounds from its mesh's geometry, so a mesh that is not
				// a unit cube centred on its pivot gets a box of the wrong size or place here.
				if (tm == null) return new Bounds(t.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
				string[] lines = (tm.text ?? "").Split('\n');
				int longest = 0;
				foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
				float lineH = tm.characterSize * (tm.fontSize > 0 ? tm.fontSize : 13) * 0.1f;
				return new Bounds(t.position, new Vector3(Mathf.Abs(longest * lineH * 0.5f * s.x), Mathf.Abs(lines.Length * lineH * tm.lineSpacing * s.y), 0f));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		public static Shader Find(string name)
		{
			Shader s;
			// Any name, even one no shader has, yields a shader that is made and cached on first
			// request, while Unity's Shader.Find returns null for an unknown name.
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}

		public static void SetGlobalFloat(string propertyName, float value) { globals[propertyName] = value; }
		public static void SetGlobalColor(string propertyName, Color value) { globals[propertyName] = value; }
		public static void SetGlobalVector(string propertyName, Vector4 value) { globals[propertyName] = value; }
		public static float GetGlobalFloat(string propertyName) { object v; return globals.TryGetValue(propertyName, out v) && v is float f ? f : 0f; }
		public static Color GetGlobalColor(string propertyName) { object v; return globals.TryGetValue(propertyName, out v) && v is Color c ? c : new Color(0f, 0f, 0f, 0f); }
	}

	public class Material : Object
	{
		public Shader shader;
		internal Renderer owner;
		readonly Dictionary<string, object> props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (var kv in source.props) props[kv.Key] = kv.Value;
		}

		T Get<T>(string key, T def) { object v; return props.TryGetValue(key, out v) ? (T)v : def; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color value) { props[propertyName] = value; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
		public void SetInt(string propertyName, int value) { props[propertyName] = (float)value; }
		public void SetTexture(string propertyName, Texture value) { props[propertyName] = value; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { props[propertyName + ":offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + ":offset", Vector2.zero); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		/// <summary>
		/// Coordinates outside the texture always clamp to the edge here. Unity clamps or repeats
		/// them according to the texture's wrap mode, and a new Texture2D repeats by default.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		// Nothing to upload to: the pixels are kept as set.
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public int depth;

		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		// No graphics memory behind it, so nothing to free.
		public void Release() { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		internal MeshFilter owner;

		internal Mesh Copy()
		{
			return new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), uv = (Vector2[])uv.Clone(), triangles = (int[])triangles.Clone() };
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;

		public Mesh sharedMesh { get { return shared; } set { shared = value; } }
		// As Unity: the first read gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (shared == null) return null;
				if (!ReferenceEquals(shared.owner, this)) { shared = shared.Copy(); shared.owner = this; shared.name += " Instance"; }
				return shared;
			}
			set { shared = value; }
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
