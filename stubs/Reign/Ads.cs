// Stand-in for the Reign plug-in's ads API (Reign.AdManager, Reign.InterstitialAdManager): banners and interstitials that load, "show" nothing and report their events on a later frame.
namespace Reign
{
	public enum AdAPIs { None, OpenXAdExchangeAd, MicrosoftAdvertising_Banner, GoogleAdMob_Banner, iAd_Banner, AmazonAds }
	public enum InterstitialAdAPIs { None, MicrosoftAdvertising_Interstitial_InAppNotification, GoogleAdMob_Interstitial, AmazonAds }
	public enum AdGravity { BottomCenter, Bottom }
	public enum AdEvents { Reign_AdLoaded, Reign_AdFailedToLoad }
	public enum InterstitialAdEvents { Reign_AdLoaded, Reign_AdFailedToLoad, Reign_AdShowing, Reign_AdDismissed, Reign_Testing }
	public enum WinRT_MicrosoftAdvertising_AdSize { MPU_300x250 }
	public enum WP8_MicrosoftAdvertising_AdSize { Size_320x50 }
	public enum WP8_AdMob_AdSize { Banner_320x50 }
	public enum Android_AdMob_AdSize { Banner_320x50 }
	public enum iOS_AdMob_AdSize { Banner_320x50 }
	public enum Android_AmazonAds_AdSize { BANNER }

	public delegate void AdCreatedCallbackMethod(bool succeeded);
	public delegate void AdEventCallbackMethod(AdEvents adEvent, string eventMessage);
	public delegate void InterstitialAdCreatedCallbackMethod(bool succeeded);
	public delegate void InterstitialAdEventCallbackMethod(InterstitialAdEvents adEvent, string eventMessage);

	public class AdDesc
	{
		public bool Testing, Visible, UseClassicGUI, GUIOverrideEnabled;
		public AdEventCallbackMethod EventCallback;
		public int UnityUI_SortIndex, Editor_FixedWidthOverride, Editor_FixedHeightOverride;
		public AdAPIs Editor_AdAPI, WinRT_AdAPI, WP8_AdAPI, iOS_AdAPI, Android_AdAPI;
		public AdGravity Editor_AdGravity, Editor_MillennialMediaAdvertising_AdGravity, WinRT_MicrosoftAdvertising_AdGravity, WP8_MicrosoftAdvertising_AdGravity, WP8_AdMob_AdGravity, iOS_iAd_AdGravity, iOS_AdMob_AdGravity, Android_AdMob_AdGravity, Android_AmazonAds_AdGravity;
		public string Editor_MillennialMediaAdvertising_APID, WinRT_MicrosoftAdvertising_ApplicationID, WinRT_MicrosoftAdvertising_UnitID, WP8_MicrosoftAdvertising_ApplicationID, WP8_MicrosoftAdvertising_UnitID, WP8_AdMob_UnitID, iOS_AdMob_UnitID, Android_AdMob_UnitID, Android_AmazonAds_ApplicationKey;
		public WinRT_MicrosoftAdvertising_AdSize WinRT_MicrosoftAdvertising_AdSize;
		public WP8_MicrosoftAdvertising_AdSize WP8_MicrosoftAdvertising_AdSize;
		public WP8_AdMob_AdSize WP8_AdMob_AdSize;
		public iOS_AdMob_AdSize iOS_AdMob_AdSize;
		public Android_AdMob_AdSize Android_AdMob_AdSize;
		public Android_AmazonAds_AdSize Android_AmazonAds_AdSize;
	}

	public class InterstitialAdDesc
	{
		public bool Testing, UseClassicGUI, GUIOverrideEnabled;
		public InterstitialAdEventCallbackMethod EventCallback;
		public int UnityUI_SortIndex;
		public InterstitialAdAPIs WinRT_AdAPI, WP8_AdAPI, iOS_AdAPI, Android_AdAPI;
		public string WP8_AdMob_UnitID, iOS_AdMob_UnitID, Android_AdMob_UnitID, Android_Amazon_ApplicationKey;
	}

	// A banner: created hidden or visible as its desc says; Visible only records the state (nothing is drawn).
	public class Ad
	{
		readonly AdDesc desc;
		public bool Visible;

		public Ad(AdDesc desc) { this.desc = desc; Visible = desc.Visible; }

		internal void Created(AdCreatedCallbackMethod createdCallback)
		{
			if (createdCallback != null) createdCallback(true);
			if (desc.EventCallback != null) desc.EventCallback(AdEvents.Reign_AdLoaded, string.Empty);
		}
	}

	public static class AdManager
	{
		/// <summary>
		/// Every banner here is created as succeeded and loaded, whatever APIs and unit ids the
		/// desc names; the Reign plug-in picks an ad network for the platform from them and can
		/// report failure.
		/// </summary>
		public static Ad CreateAd(AdDesc desc, AdCreatedCallbackMethod createdCallback)
		{
			Ad ad = new Ad(desc);
			PluginServices.Post(() => ad.Created(createdCallback));
			return ad;
		}
	}

	// An interstitial: Cache loads one; Show of a loaded one reports showing, then dismissed on the next frame.
	public class InterstitialAd
	{
		readonly InterstitialAdDesc desc;
		bool loading, loaded;

		public InterstitialAd(InterstitialAdDesc desc) { this.desc = desc; }

		void Raise(InterstitialAdEvents e)
		{
			if (desc.EventCallback != null) desc.EventCallback(e, string.Empty);
		}

		public void Cache()
		{
			if (loading || loaded) return;
			loading = true;
			PluginServices.Post(() => { loading = false; loaded = true; Raise(InterstitialAdEvents.Reign_AdLoaded); });
		}

		public void Show()
		{
			// This stub never raises Reign_AdFailedToLoad, which the plug-in raises when a network
			// has no ad; a Show before Cache has finished does nothing.
			if (!loaded) return;
			loaded = false;
			PluginServices.Post(() => { Raise(InterstitialAdEvents.Reign_AdShowing); PluginServices.Post(() => Raise(InterstitialAdEvents.Reign_AdDismissed)); });
		}
	}

	public static class InterstitialAdManager
	{
		public static InterstitialAd CreateAd(InterstitialAdDesc desc, InterstitialAdCreatedCallbackMethod createdCallback)
		{
			InterstitialAd ad = new InterstitialAd(desc);
			if (createdCallback != null) PluginServices.Post(() => createdCallback(true));
			return ad;
		}
	}
}
