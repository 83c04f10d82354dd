// Stand-in for the AdinCube ads plug-in (AdinCube, AdinCubeInterstitialEventManager, AdinCubeBannerEventManager): an interstitial that caches and "shows" nothing, a banner that only records its state; events come on a later frame.
using System;

public static class AdinCube
{
	internal static string appKey;

	public static void SetAndroidAppKey(string key) { appKey = key; }

	public static class Interstitial
	{
		static bool caching, cached;

		public static void Init()
		{
			if (caching || cached) return;
			caching = true;
			PluginServices.Post(() => { caching = false; cached = true; AdinCubeInterstitialEventManager.AdCached(); });
		}

		public static bool IsReady() { return cached; }

		public static void Show()
		{
			if (!cached)
			{
				PluginServices.Post(() => AdinCubeInterstitialEventManager.Error("NO_AD_CACHED"));
				return;
			}
			cached = false;
			PluginServices.Post(() =>
			{
				AdinCubeInterstitialEventManager.AdShown();
				PluginServices.Post(() => { AdinCubeInterstitialEventManager.AdHidden(); Init(); });
			});
		}
	}

	public static class Banner
	{
		public enum Size { Size320_50 }
		public enum Position { Bottom }

		static bool visible;

		public static void Show(Size size, Position position)
		{
			visible = true;
			PluginServices.Post(() => { if (visible) AdinCubeBannerEventManager.AdShown(); });
		}

		public static void Hide() { visible = false; }
	}
}

public static class AdinCubeInterstitialEventManager
{
	/// <summary>
	/// OnAdClicked is declared but never raised in this stub, since nothing is shown to tap; the
	/// AdinCube plug-in raises it when the user taps an ad.
	/// </summary>
	public static event Action OnAdCached, OnAdShown, OnAdClicked, OnAdHidden;
	public static event Action<string> OnError;

	internal static void AdCached() { if (OnAdCached != null) OnAdCached(); }
	internal static void AdShown() { if (OnAdShown != null) OnAdShown(); }
	internal static void AdHidden() { if (OnAdHidden != null) OnAdHidden(); }
	internal static void Error(string code) { if (OnError != null) OnError(code); }
}

public static class AdinCubeBannerEventManager
{
	public static event Action OnAdShown, OnAdClicked;
	public static event Action<string> OnError;

	internal static void AdShown() { if (OnAdShown != null) OnAdShown(); }
}
