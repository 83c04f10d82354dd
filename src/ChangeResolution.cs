/*
 * Applies the resolution slider by rendering the camera into a smaller RenderTexture that a scaled
 * quad displays, or by rendering directly when the slider is at full or the screen is short.
 * OnEnable must run first, because the static Change works through instance.
 */
using UnityEngine;

[System.Serializable]
public class ChangeResolution : MonoBehaviour {

	[System.NonSerialized]
	public static float resolution = -1;
	private static RenderTexture renderTexture;
	public Material material;
	public GameObject quad;
	public Camera cam;
	[System.NonSerialized]
	public static ChangeResolution instance;

	public virtual void OnEnable() {
		instance = this;
		resolution = -1; // forces "Change()" to apply the setting
		Change();
	}

	public static bool Change()
	{
		// The work runs only when the slider differs from the stored value, and the method returns
		// true in that case.
		if (resolution != MUI_data.GetFloat(eSlider.resolution)) {
			
			resolution = MUI_data.GetFloat(eSlider.resolution);
			
			// Downscaling applies only below 1 and on screens taller than 480. The scale 0.5 * (1
			// + resolution) makes a slider of 0 render at half size and 0.5 at 0.75.
			if (resolution < 1 && Screen.height > 480 ) {
				
				// The previous texture is released before a new one is allocated at the new size.
				if (renderTexture) {
					renderTexture.Release();
					Destroy(renderTexture);
				}
				float res = 0.5f * (1+resolution);
				// adjust resolution for not so cool devices - but dont paint empty screen
				renderTexture = new RenderTexture((int) (Screen.width*res), (int) (Screen.height*res), 24);
				
				instance.material.SetTexture("_MainTex", renderTexture);
				instance.cam.targetTexture = renderTexture;
				// texture artefacts, no better solution at the moment, clears and repaints background twice
				instance.cam.clearFlags = CameraClearFlags.SolidColor;
				

				instance.quad.SetActive(true);
				Vector3 scale = instance.quad.transform.localScale;
				scale.y = 10;
				instance.quad.transform.localScale = scale;
				scale = instance.quad.transform.localScale;
				// The quad's height is fixed at 10 and its width follows the aspect ratio, so a
				// 1920x1080 screen gives 17.78.
				scale.x = 10f * Screen.width / Screen.height;
				instance.quad.transform.localScale = scale;
				
			} else {

				instance.cam.targetTexture = null;
				instance.cam.clearFlags = CameraClearFlags.Depth;
				instance.quad.SetActive(false);
				if (renderTexture) {	
					renderTexture.Release();
					Destroy(renderTexture);
				}
			}
			return true;
		}
		return false;
	}
	
	public static string GetResolutionText()
	{
		int w,h;
		
		w = Screen.width;
		h = Screen.height;	
		// This uses the last applied resolution value rather than reading the slider.
		float res = 0.5f * (1+resolution);
		w = (int) (w * res);
		h = (int) (h * res);		
		
		return "" + w + "x" + h;
	}
}
