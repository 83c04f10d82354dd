/*
 * Decides on Awake whether its GameObject stays active, from the platform flags in Platform
 * against per-platform options, and can destroy the object when hidden.
 */
using UnityEngine;

[System.Serializable]
public class PlatformCondition : MonoBehaviour 
{
	public bool showIfGoogle                   = true;
	public bool showIfAmazonUnderground        = true;
	public bool showIfAmazonAppstore           = true;
	public bool showIfAndroidAppsClub          = true;
	public bool showIfWindowsPhone             = true;
	public bool showIfWindowsStore             = true;
	public bool showIfWindowsStandalone        = true;
	public bool showIfIOS                      = true;
	public bool showIfMacOsStandalone          = true;
	public bool destroyIfNotShow               = false;
	
	void Awake()
	{
		// The options are OR-ed: one enabled option whose platform flag is set is enough to show
		// the object, and with every option false it is always hidden.
		bool show = false;
		if (showIfGoogle && Platform.google) show = true;
		if (showIfAmazonUnderground && Platform.amazonUnderground) show = true;
		if (showIfAmazonAppstore && Platform.amazonAppstore) show = true;
		if (showIfAndroidAppsClub && Platform.androidAppsClub) show = true;
		if (showIfWindowsPhone && Platform.winPhone) show = true;
		if (showIfWindowsStore && Platform.winStore) show = true;
		if (showIfWindowsStandalone && Platform.winStandalone) show = true;
		if (showIfIOS && Platform.iOS) show = true;
		if (showIfMacOsStandalone && Platform.macOsStandalone) show = true;
		
		gameObject.SetActive(show);

		// activeSelf reflects the SetActive just above, so destruction happens only when no option
		// matched.
		if (!gameObject.activeSelf && destroyIfNotShow)
			Destroy(gameObject);
	}
}
