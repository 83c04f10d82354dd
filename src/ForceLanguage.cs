/*
 * Writes the language code to player prefs and saves it, from the component's Force context-menu
 * item.
 */
using UnityEngine;
using UnityEngine.Internal;


public class ForceLanguage : MonoBehaviour
{
	public string language = "EN";
	
	[ContextMenu ("Force" )]
	public void Force ()
	{
		PlayerPrefs.SetString (GameConfig.languagePlayerProfileKey, language);
		PlayerPrefs.Save ();
	}
}
