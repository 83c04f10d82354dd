using UnityEngine;

[System.Serializable]
public class LoadingLevel : MonoBehaviour
{
	public static string levelStart = "start";
	public static string levelMainMenu = "shipyard";
	
	/// <summary>
	/// Loads the level through the engine; showLoadingScreen blacks the screen with the next hint
	/// first.
	/// </summary>
	public static void LoadLevel (string level, bool showLoadingScreen)
	{
		Debug.Log ("LoadingLevel.LoadLevel " + level);
		if (showLoadingScreen) {
			MUI_Fade.Out (0);
			MUI_Fade.SetText (Trl.Get ("tHint" + MUI_Fade.hint));
		}
		Application.LoadLevel (level);
	}
}
