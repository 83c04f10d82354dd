// Stand-in for the Unity engine (UnityEngine): Application (levels, language, screenshots).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate = -1;

		// Unity loads the level once the current frame is over.
		public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }

		// From the LANG environment variable (de_DE.UTF-8 -> German); English when unset or unknown.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
				string code = lang.Length >= 2 ? lang.Substring(0, 2) : "";
				const string table = "de German,en English,fr French,es Spanish,it Italian,pl Polish,ru Russian,pt Portuguese,nl Dutch,ja Japanese,ko Korean,zh Chinese,tr Turkish,sv Swedish,cs Czech,da Danish,fi Finnish,nb Norwegian,no Norwegian,hu Hungarian,el Greek,uk Ukrainian";
				foreach (var e in table.Split(','))
					if (e.StartsWith(code + " ") && code != "") return (SystemLanguage)Enum.Parse(typeof(SystemLanguage), e.Substring(3));
				return SystemLanguage.English;
			}
		}

		// Nothing is drawn, so the shot is a blank (empty) file under the given name.
		public static void CaptureScreenshot(string filename) { File.WriteAllBytes(filename, new byte[0]); }
	}
}
