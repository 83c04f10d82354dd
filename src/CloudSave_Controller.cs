using UnityEngine;

[System.Serializable]
public class CloudSave_Controller : MonoBehaviour
{
	// Set when a cloud save waits to be offered in the cloud-save scene; this build has no cloud
	// storage service, so nothing sets it.
	public static bool openCloudStorageScene;
	
	public static bool WillOpenCloudStorageScene ()
	{
		return openCloudStorageScene;
	}
}
