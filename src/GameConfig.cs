using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Config values from Resources/Config/GameConfig.txt ("key=value" lines, a key may repeat,
/// "#" starts a comment line) and the language files Resources/Localization/Lang_XX.txt.
/// </summary>
[System.Serializable]
public class GameConfig
{
	[System.Serializable]
	public class LocalizationInfo
	{
		public string languageCode;
	}
	
	public static string languagePlayerProfileKey = "Language";
	public static string languageFilePrefix = "Lang_";
	public static string languageFolder = "Localization/";
	public static string configFile = "Config/GameConfig";
	static List<string[]> values;
	
	static void Load ()
	{
		if (values != null)
			return;
		values = new List<string[]> ();
		TextAsset ta = Resources.Load (configFile, typeof(TextAsset)) as TextAsset;
		if (!ta) {
			Debug.Log ("GameConfig: cant load " + configFile);
			return;
		}
		foreach (string raw in ta.text.Split ('\n')) {
			string line = raw.Trim ();
			int eq = line.IndexOf ('=');
			if (eq > 0 && !line.StartsWith ("#"))
				values.Add (new string[] { line.Substring (0, eq).Trim (), line.Substring (eq + 1).Trim () });
		}
	}
	
	/// <summary>
	/// Every value given for the key, in file order.
	/// </summary>
	public static string[] GetConfigValues (string key)
	{
		Load ();
		List<string> r = new List<string> ();
		foreach (string[] kv in values)
			if (kv [0] == key)
				r.Add (kv [1]);
		return r.ToArray ();
	}
	
	public static string GetConfigValue (string key)
	{
		string[] v = GetConfigValues (key);
		return v.Length > 0 ? v [0] : string.Empty;
	}
	
	// A missing or unreadable value gives 0 / false.
	public static int GetConfigValueAsInt (string key)
	{
		int v;
		int.TryParse (GetConfigValue (key), out v);
		return v;
	}
	
	public static bool GetConfigValueAsBool (string key)
	{
		string v = GetConfigValue (key).ToLower ();
		return v == "true" || v == "1";
	}
	
	public static string GetApplicationVersion ()
	{
		return GetConfigValue ("ApplicationVersion");
	}
	
	/// <summary>
	/// Major and minor as one number: "1.20.3" gives 120.
	/// </summary>
	public static int GetVersionNumberShort (string version)
	{
		string[] p = version.Split ('.');
		int major = 0, minor = 0;
		int.TryParse (p [0], out major);
		if (p.Length > 1)
			int.TryParse (p [1], out minor);
		return major * 100 + minor;
	}
	
	/// <summary>
	/// The languages offered, from the config's "Language=CODE" entries.
	/// </summary>
	public static LocalizationInfo[] GetLocalizationsInfo ()
	{
		string[] v = GetConfigValues ("Language");
		LocalizationInfo[] r = new LocalizationInfo[v.Length];
		for (int i = 0; i < v.Length; i++) {
			r [i] = new LocalizationInfo ();
			r [i].languageCode = v [i];
		}
		return r;
	}
	
	public static bool HaveLanguageData (string code)
	{
		return GetLanguageData (code).Length > 0;
	}
	
	/// <summary>
	/// The language file's text, empty when there is none.
	/// </summary>
	public static string GetLanguageData (string code)
	{
		TextAsset ta = Resources.Load (languageFolder + languageFilePrefix + code, typeof(TextAsset)) as TextAsset;
		return ta ? ta.text : string.Empty;
	}
}
