using UnityEngine;

/// <summary>
/// Graphics quality from the settings' graphics slider, and the current preset's water colours.
/// </summary>
[System.Serializable]
public class Quality
{
	public static Color colorWater = Color.white;
	public static Color colorWaterNoSurface = Color.white;
	
	// Moving waves from the middle of the graphics slider up.
	public static bool WaterWaves ()
	{
		return MUI_data.GetFloat (eSlider.graphics) >= 0.5f;
	}
}
