/*
 * Holds the active translation table and language code as static state, filled lazily: the first
 * Get, Has or GetLanguage runs Init. Init picks a code from the loaded language, the saved
 * preference or the system language, with EN when GameConfig has no data for it. It then loads EN
 * and lays the chosen language over it. The public setters save the choice in PlayerPrefs and
 * reload through the private SetLanguage, which also sets changed and MUI_data.lineBreak.
 */
using System.Collections;
using System;
using UnityEngine;
	
[System.Serializable]
public partial class Localization : MonoBehaviour
{
	/// <summary>
	/// Set to true by every private SetLanguage call that gets past the current-language check,
	/// even when no data is found; nothing here clears it.
	/// </summary>
	public static bool changed = false;
	
	static string current = string.Empty;
	static Hashtable data;
	static bool initialized = false;	
	public static bool updatedCHangedSystemLanguageID = false;	
	
	
	/// <summary>
	/// Maps Application.systemLanguage to the game's own two-letter codes, such as "GE" for German;
	/// any language not listed gives "EN".
	/// </summary>
	public static string GetSystemLanguageID ()
	{
		SystemLanguage lan = Application.systemLanguage;
		
		string result = "EN";
		
		switch (lan)
		{
		case SystemLanguage.Afrikaans:
			result = "AF";
			break;
		case SystemLanguage.Arabic:
			result = "AR";
			break;
		case SystemLanguage.Basque:
			result = "BS";
			break;
		case SystemLanguage.Belarusian:
			result = "BL";
			break;
		case SystemLanguage.Bulgarian:
			result = "BG";
			break;
		case SystemLanguage.Catalan:
			result = "CL";
			break;
		case SystemLanguage.Chinese:
			result = "CH";
			break;
		case SystemLanguage.Czech:
			result = "CZ";
			break;
		case SystemLanguage.Danish:
			result = "DN";
			break;
		case SystemLanguage.Dutch:
			result = "NL";
			break;
		case SystemLanguage.English:
			result = "EN";
			break;
		case SystemLanguage.Estonian:
			result = "ET";
			break;
		case SystemLanguage.Faroese:
			result = "FA";
			break;
		case SystemLanguage.Finnish:
			result = "FI";
			break;
		case SystemLanguage.French:
			result = "FR";
			break;
		case SystemLanguage.German:
			result = "GE";
			break;
		case SystemLanguage.Greek:
			result = "GR";
			break;
		case SystemLanguage.Hebrew:
			result = "IL";
			break;
		case SystemLanguage.Icelandic:
			result = "IC";
			break;
		case SystemLanguage.Indonesian:
			result = "IN";
			break;
		case SystemLanguage.Italian:
			result = "IT";
			break;
		case SystemLanguage.Japanese:
			result = "JP";
			break;
		case SystemLanguage.Korean:
			result = "KO";
			break;
		case SystemLanguage.Latvian:
			result = "LV";
			break;
		case SystemLanguage.Lithuanian:
			result = "LT";
			break;
		case SystemLanguage.Norwegian:
			result = "NO";
			break;
		case SystemLanguage.Polish:
			result = "PL";
			break;
		case SystemLanguage.Portuguese:
			result = "PT";
			break;
		case SystemLanguage.Romanian:
			result = "RO";
			break;
		case SystemLanguage.Russian:
			result = "RU";
			break;
		case SystemLanguage.SerboCroatian:
			result = "SC";
			break;
		case SystemLanguage.Slovak:
			result = "SK";
			break;
		case SystemLanguage.Slovenian:
			result = "SL";
			break;
		case SystemLanguage.Spanish:
			result = "ES";
			break;
		case SystemLanguage.Swedish:
			result = "SE";
			break;
		case SystemLanguage.Thai:
			result = "TH";
			break;
		case SystemLanguage.Turkish:
			result = "TR";
			break;
		case SystemLanguage.Ukrainian:
			result = "UA";
			break;
		case SystemLanguage.Vietnamese:
			result = "VT";
			break;
		case SystemLanguage.Hungarian:
			result = "HU";
			break;
		default:
			result = "EN";
			break;
		}
		
		return result;
	}
	
	
	/// <summary>
	/// Runs once per session. When the system language differs from the one stored last time, the
	/// saved language choice and both languages' "_syschecked" keys are deleted, so
	/// GetCurrentLanguageCode falls back to the new system language.
	/// </summary>
	public static void UpdateChangedSystemLanguageID ()
	{	
		if (updatedCHangedSystemLanguageID)
			return;
		
		updatedCHangedSystemLanguageID = true;
		
		string sysLang = GetSystemLanguageID ();
		
		if (PlayerPrefs.HasKey ("LastSystemLanguageID")) {
			
			string lastSysLang = PlayerPrefs.GetString ("LastSystemLanguageID");
			
			if (lastSysLang != sysLang) {
				
				PlayerPrefs.DeleteKey (GameConfig.languagePlayerProfileKey);
				PlayerPrefs.DeleteKey (GameConfig.languageFilePrefix + lastSysLang + "_syschecked");
				PlayerPrefs.DeleteKey (GameConfig.languageFilePrefix + sysLang + "_syschecked");
			}
		}
		
		PlayerPrefs.SetString ("LastSystemLanguageID", sysLang);
	}
	
	public static void Test (string lan)
	{	
		SetLanguage ("EN", true, false);		
		Hashtable enData = data;		
		data = null;
		initialized = false;
		current = string.Empty;
		// Because data is null, SetLanguageFromText starts lan from an empty table rather than a
		// copy of EN, so the missing-key check below sees only lan's own keys.
		SetLanguage (lan, true, false);
		
		int extras = 0;
		string extraLog = string.Empty;
		foreach (DictionaryEntry entry in data) {
			if (!enData.ContainsKey (entry.Key)) {
				extraLog += entry.Key + "\n"; 
				extras++;
			}
		}
		
		if (extras > 0)
			Debug.Log ("----------- loc" + lan + " - " + extras + " extra keys:\n" + extraLog);	
		
		extraLog = string.Empty;
		
		string fullLog = string.Empty;
		extras = 0;
		foreach (DictionaryEntry entry in enData) {
			if (!data.ContainsKey (entry.Key)) {	
				extraLog += entry.Key + "\n";  
				// Each value is written back in file format: every newline gets a leading space so
				// that it reads as a continuation line.
				fullLog += entry.Key + "=" + (entry.Value as string).Replace ("\n", "\n ") + "\n";
				extras++;
			}
		}
		
		if (extras > 0)
			Debug.Log ("----------- loc " + lan + " - " + extras + " missing keys:\n" + extraLog + "\n\n----------- Full\n" + fullLog);
		
		
		// Cleared so the next Get or Has runs Init and reloads the player's language.
		data = null;
		initialized = false;
		current = string.Empty;
	}
	
	public static bool LoadTestedLocalization ()
	{	
		return false;
	}
	
	public static void Init ()
	{
		if (LoadTestedLocalization ()) {
			initialized = true;
			return;
		}
		
		UpdateChangedSystemLanguageID ();
		
		string lang = GetCurrentLanguageCode ();
		
		// EN goes first, so that the second call finds data set and current not EN and lays lang
		// over a copy of English; keys lang lacks keep their English text.
		SetLanguage ("EN", true, false );
		if (lang != "EN")
			SetLanguage (lang, false, false);
			
		PlayerPrefs.SetString (GameConfig.languagePlayerProfileKey, lang);
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Order of choice: the loaded language, then the saved preference, then the system language.
	/// </summary>
	public static string GetCurrentLanguageCode ()
	{
		if (current.Length > 0)
			return current;
		
		string code = null;
		
		if (PlayerPrefs.HasKey (GameConfig.languagePlayerProfileKey))
			code = PlayerPrefs.GetString (GameConfig.languagePlayerProfileKey);
		else
			code = GetSystemLanguageID ();
		
		if (!GameConfig.HaveLanguageData (code))
			code = "EN";		
		
		return code; 
	}
	
	public static void Reload ()
	{
		Debug.Log ("Trl.Reload()");
		
		initialized = false;
		data = null; 
		
		// GetLanguage runs Init because initialized is false, which rebuilds the tables;
		// SetLanguage then saves that code and, as it is already current, loads nothing more.
		SetLanguage (GetLanguage ());	
	}
	
	public static string GetLanguage ()
	{
		if (!initialized)
			Init ( );
	
		return current;
	}	
		
	public static void SetLanguage (string lan)
	{					
		PlayerPrefs.SetString (GameConfig.languagePlayerProfileKey, lan);
		PlayerPrefs.Save ();
		
		SetLanguage (lan, false, false);
	}
	
	/// <summary>
	/// could be EN first if is not setted
	/// </summary>
	/// <param name="lan">
	/// A <see cref="System.String"/>
	/// </param>
	public static void SetDownloadedLanguage (string lan, bool setInPrefs)
	{		
		// Loading EN first lets the downloaded language be laid over English.
		if (!initialized)
			SetLanguage ("EN", true, false);
			
		if (setInPrefs) {
			PlayerPrefs.SetString (GameConfig.languagePlayerProfileKey, lan);
			PlayerPrefs.Save ();
		}
		
		// setIfIsCurrent forces a reload even when lan is already current. FindObjectsOfTypeAll
		// also returns inactive LocalizedText objects, so they are retranslated too.
		SetLanguage (lan, false, true);
		foreach (LocalizedText localizedText in Resources.FindObjectsOfTypeAll(typeof(LocalizedText)))
			localizedText.Translate();
	}
	
	
	static void SetLanguage (string lan, bool reportDuplicates, bool setIfIsCurrent)
	{
		// Skipped when lan is already loaded, unless setIfIsCurrent is true.
		if (initialized)
			if (lan == current && !setIfIsCurrent)
				return;
		
		changed = true;
		initialized = true;
		
		string langData = GameConfig.GetLanguageData (lan);
		
		// With no data, current and the table stay as they were.
		if (langData.Length == 0) {
			
			Debug.Log ("Trl.SetLanguage " + lan + " no langauge data -> not changing");
			
			return;	
		}
		
		// Set before SetLanguageFromText, which reads current to choose between starting afresh
		// for EN and copying English.
		current = lan;
		
		if (current == "CH")
			MUI_data.lineBreak = false;
		else MUI_data.lineBreak = true;
		
		SetLanguageFromText (langData, reportDuplicates);
	}
	
	public static bool Has (string key)
	{
		if (!initialized)
			Init ();
	
		return data.ContainsKey (key);
	}
	
	public static string Get (string key)
	{	
		if (!initialized)
			Init ();
		
		if (data.ContainsKey (key)) {
			return data [key] as string;
		}
		
		// An unknown key returns the key itself, so missing texts show their key instead of
		// failing.
		return key;
	}
}
