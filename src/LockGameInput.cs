using UnityEngine;

/// <summary>
/// While active (on a window), locks the camera and/or the steering keys.
/// </summary>
[System.Serializable]
public class LockGameInput : MonoBehaviour
{
	public bool lockCamera = true;
	public bool lockInputKeys = true;
	static int cameraLocks;
	static int keyLocks;
	bool lockedCamera;
	bool lockedKeys;
	
	public virtual void OnEnable ()
	{
		// A window's OnEnable sent again as a message must not lock twice.
		OnDisable ();
		lockedCamera = lockCamera;
		lockedKeys = lockInputKeys;
		if (lockedCamera)
			cameraLocks++;
		if (lockedKeys)
			keyLocks++;
	}
	
	public virtual void OnDisable ()
	{
		if (lockedCamera)
			cameraLocks--;
		if (lockedKeys)
			keyLocks--;
		lockedCamera = lockedKeys = false;
	}
	
	public static bool IsLockedCamera ()
	{
		return cameraLocks > 0;
	}
	
	public static bool IsLockedInputKeys ()
	{
		return keyLocks > 0;
	}
}
