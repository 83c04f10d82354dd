using UnityEngine;

/// <summary>
/// The build's store platform: this is the Google Play build.
/// </summary>
[System.Serializable]
public class Platform
{
	public static bool google = true;
	public static bool amazon = false;
	public static bool amazonAppstore = false;
	public static bool amazonUnderground = false;
	public static bool androidAppsClub = false;
	public static bool winPhone = false;
	public static bool winStore = false;
	public static bool winStandalone = false;
	public static bool iOS = false;
	public static bool macOsStandalone = false;
	
	public static bool noIAPshop = false;
	public static bool noAds = false;
	public static bool noRewardAds = false;
	
	// Developer screenshot keys (TestingHelper); off in a release build.
	public static bool testScreenshotsActive = false;
	
	/// <summary>
	/// The Android API level from the system's name ("... API-19" gives 19), 0 when none.
	/// </summary>
	public static int GetAndroidVersion ()
	{
		string os = SystemInfo.operatingSystem;
		int i = os.IndexOf ("API-");
		int v = 0;
		if (i >= 0) {
			string n = os.Substring (i + 4);
			int len = 0;
			while (len < n.Length && char.IsDigit (n [len]))
				len++;
			int.TryParse (n.Substring (0, len), out v);
		}
		return v;
	}
}
