// Stand-in for the Unity engine (UnityEngine): Resources (text files under Resources, host-registered assets) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (EngineHost.assets.TryGetValue(path, out var a) && a && systemTypeInstance.IsInstanceOfType(a)) return a;
			// Only host-registered assets and text files are found in this stub, unlike Unity,
			// which loads any asset type stored under a Resources folder.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			return LoadText(path);
		}

		// path without extension, relative to EngineHost.ResourcesPath; any extension; case-insensitive file name.
		static TextAsset LoadText(string path)
		{
			if (texts.TryGetValue(path, out var t)) return t;
			string dir = Path.Combine(EngineHost.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (var f in Directory.GetFiles(dir))
				if (string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase))
					return texts[path] = new TextAsset { objName = file, data = File.ReadAllBytes(f) };
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return EngineHost.Collect(type, true); }
	}
}
