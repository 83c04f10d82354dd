// Stand-in for the AppLovin ads plug-in (AppLovin): interstitial and rewarded video that load and "show" nothing; events go as strings to onAppLovinEventReceived of the listener object, on a later frame.
using UnityEngine;

public static class AppLovin
{
	static bool initialized, interLoaded, rewardedLoaded;
	static string listener;

	public static void InitializeSdk() { initialized = true; }

	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

	static void Send(string ev)
	{
		GameObject go = listener != null ? GameObject.Find(listener) : null;
		if (go) go.SendMessage("onAppLovinEventReceived", ev, SendMessageOptions.DontRequireReceiver);
	}

	public static void PreloadInterstitial()
	{
		if (!initialized) return;
		PluginServices.Post(() => { interLoaded = true; Send("LOADEDINTER"); });
	}

	public static void ShowInterstitial()
	{
		if (!interLoaded) return;
		interLoaded = false;
		PluginServices.Post(() => { Send("DISPLAYEDINTER"); PluginServices.Post(() => Send("HIDDENINTER")); });
	}

	public static void LoadRewardedInterstitial()
	{
		if (!initialized) return;
		PluginServices.Post(() => { rewardedLoaded = true; Send("LOADEDREWARDED"); });
	}

	public static bool IsIncentInterstitialReady() { return rewardedLoaded; }

	// The video counts as watched only through this call: it is reported shown, played, approved and hidden.
	public static void ShowRewardedInterstitial()
	{
		if (!rewardedLoaded) return;
		rewardedLoaded = false;
		PluginServices.Post(() =>
		{
			Send("DISPLAYEDREWARDED");
			Send("VIDEOSTARTED");
			PluginServices.Post(() => { Send("VIDEOSTOPPED"); Send("REWARDAPPROVED"); Send("HIDDENREWARDED"); });
		});
	}
}
