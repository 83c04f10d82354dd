/*
 * Reports whether another app, named by bundleID, is installed on the device. Start runs the check
 * once and passes the component to resultCallback. It then destroys its own GameObject, so each
 * check needs a new instance.
 */
using UnityEngine;
using System;
#pragma warning disable 660,661

[Serializable]
public class CheckAppInstalled : MonoBehaviour
{
	public string bundleID = string.Empty;
	public string customParam = string.Empty;
	
	[NonSerialized]
	[HideInInspector]
	public bool isInstalled;

	[NonSerialized]
	[HideInInspector]
	public Boo.Lang.ICallable resultCallback = null;

	public virtual void Start () {
		isInstalled = false;

		// A launch intent is asked for instead of package info, so installed packages with no
		// launchable activity count as not installed.
		AndroidJavaObject launchIntent = null;
		try
		{
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
			launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleID);
			packageManager.Dispose();
			ca.Dispose();
			up.Dispose();
		}
		catch (Exception)
		{
		}
		
		if (launchIntent != null) { isInstalled = true; launchIntent.Dispose(); }
		
		// The callback runs before Destroy, so it can still read isInstalled and bundleID from the
		// component.
		if (resultCallback != null) resultCallback.Call(new object[] { this });

		Destroy(gameObject);
	}
}
