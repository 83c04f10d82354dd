using UnityEngine;

/// <summary>
/// The settings' checks and sliders (kept in PlayerPrefs) and the UI layout values.
/// </summary>
[System.Serializable]
public class MUI_data : MonoBehaviour
{
	// UI layout scale for items placed by code.
	public static float scale = 1;
	// Off for languages written without spaces (Chinese).
	public static bool lineBreak = true;
	public static float accelerometerSensitivity = 1;
	
	// Tilt steering is off until chosen; the other checks start on.
	static bool[] checkDefaults = { true, true, true, true, false };
	// resolution, graphics, SettingsLOD, fx, sfxVolume, windSound, helperMoveAmount
	static float[] sliderDefaults = { 1, 1, 0.5f, 1, 1, 1, 0 };
	
	// On a settings control: the slider that it moves.
	public eSlider slider;
	
	public virtual void OnSliderChanged (float value)
	{
		SetFloat (slider, value);
	}
	
	public static bool Get (eCheck check)
	{
		return PlayerPrefs.GetInt ("MUI_check_" + check, checkDefaults [(int)check] ? 1 : 0) != 0;
	}
	
	public static void Set (eCheck check, bool on)
	{
		PlayerPrefs.SetInt ("MUI_check_" + check, on ? 1 : 0);
		PlayerPrefs.Save ();
	}
	
	// Sliders run 0..1.
	public static float GetFloat (eSlider slider)
	{
		return PlayerPrefs.GetFloat ("MUI_slider_" + slider, sliderDefaults [(int)slider]);
	}
	
	public static void SetFloat (eSlider slider, float value)
	{
		PlayerPrefs.SetFloat ("MUI_slider_" + slider, Mathf.Clamp01 (value));
		PlayerPrefs.Save ();
	}
	
	public static float GetAccelerometerSensitivity ()
	{
		return accelerometerSensitivity;
	}
}
