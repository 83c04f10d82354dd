/// <summary>
/// Holds the cloud-save scene's name as a static, changeable string.
/// </summary>
[System.Serializable]
public class CloudSave_Config
{
	public static string cloudSaveSceneName = "CloudSave";
}
