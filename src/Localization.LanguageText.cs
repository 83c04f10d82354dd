using System.Collections;
using UnityEngine;

public partial class Localization
{
	// The pure EN table; other languages are laid over a copy of it.
	static Hashtable english;

	/// <summary>
	/// Lines are key=value; a line starting with a space or tab continues the previous value on a
	/// new line. EN (or a table cleared to null) starts afresh; other languages start from EN.
	/// </summary>
	public static void SetLanguageFromText (string text, bool reportDuplicates)
	{
		if (data == null || current == "EN")
			data = new Hashtable ();
		else if (english != null)
			data = (Hashtable)english.Clone ();
		
		Hashtable seen = new Hashtable ();
		string key = null;
		foreach (string raw in text.Split ('\n')) {
			string line = raw.TrimEnd ('\r');
			if (key != null && line.Length > 0 && (line [0] == ' ' || line [0] == '\t')) {
				data [key] = data [key] + "\n" + line.Substring (1);
				continue;
			}
			int eq = line.IndexOf ('=');
			key = null;
			if (eq <= 0 || line.StartsWith ("//"))
				continue;
			key = line.Substring (0, eq).Trim ();
			if (reportDuplicates && seen.ContainsKey (key))
				Debug.Log ("Trl." + current + " duplicate key " + key);
			seen [key] = true;
			data [key] = line.Substring (eq + 1);
		}
		
		if (current == "EN")
			english = data;
	}
	
	/// <summary>
	/// The key's text with {0}, {1} ... filled from args.
	/// </summary>
	public static string GetFormat (string key, params object[] args)
	{
		return string.Format (Get (key), args);
	}
}
