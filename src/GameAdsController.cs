/*
 * Decides when and from which ad network a banner, full-screen interstitial or rewarded video is
 * shown, choosing among AdinCube, AppLovin and up to two Reign ad slots. One persistent component
 * does the work, and the static methods reach it through the private static instance.
 * InitializeAds first decides whether ads are off (first day, a no-ads platform, or a purchase)
 * and then starts the networks. Each frame, Update drives the AppLovin preload timer, recomputes
 * banner visibility, and creates the second Reign banner and interstitial once the first ones
 * report back. Network callbacks set readiness and visibility flags that the static Show and
 * CanShow methods read, and interstitial pacing compares Time.time stamps with minute values from
 * GameConfig.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Placed in a scene as a component; the public config fields below are filled in the inspector and
/// read only when Reign ads are created.
/// </summary>
[System.Serializable]
public class GameAdsController : MonoBehaviour
{
	/// <summary>
	/// Copied into the Testing flag of every Reign banner and interstitial descriptor.
	/// </summary>
	public bool testingAds;

	/// <summary>
	/// Banner settings per platform and network, copied field by field into the Reign descriptor in
	/// CreateReignBanner.
	/// </summary>
	public GameAdsWinRTMicrosoftBannerConfig bannerConfigWinRTMicrosoft;

	public GameAdsWP8MicrosoftBannerConfig bannerConfigWP8Microsoft;

	public GameAdsWP8AdMobBannerConfig bannerConfigWP8AdMob;

	public AndroidAdMobBannerConfig bannerConfigAndroidAdMob;

	/// <summary>
	/// Besides supplying settings, an empty applicationKey here stops the second Reign banner slot
	/// on Amazon and keeps slot 1 on AdMob.
	/// </summary>
	public AmazonBannerConfig bannerConfigAmazon;

	public iOSAdMobBannerConfig bannerConfigIOSAdMob;

	public iOSiAdBannerConfig bannerConfigIOSiAd;

	/// <summary>
	/// Interstitial unit settings copied into the Reign descriptor in CreateReignInterstitial; the
	/// Amazon key also decides whether interstitial slot 2 exists.
	/// </summary>
	public AdMobInterstitialConfig interstitialConfigWP8AdMob;

	public AdMobInterstitialConfig interstitialConfigAndroidAdMob;

	public AmazonInterstitialConfig interstitialConfigAmazon;

	public AdMobInterstitialConfig interstitialConfigIOSAdMob;

	/// <summary>
	/// Every static method works through instance. adsAreActive starts true and is set false only
	/// in InitializeAds and OnHasRemovedAds, never back to true. The numbered Reign flags track per
	/// slot whether the create callback fired, whether creation succeeded and whether an
	/// interstitial is loaded. lastInterstitialType records 1 for AppLovin, 2 for Reign and 3 for
	/// AdinCube. The virtual Get...TimeInMin methods read pacing minutes from GameConfig.
	/// </summary>
	[NonSerialized]
	private static GameAdsController instance; public string adinCubeAppKey = string.Empty; bool adsAreActive = true; [NonSerialized] private static bool noAmazonAds = true; int lastShowReignBannerNum; int bannerOffCounter; Reign.Ad adReignBanner1; bool reignBannerCreateCallbackCalled1; bool reignBannerCreated1; bool reignBannerCreateError1; bool reignBannerCalledCreate2; Reign.Ad adReignBanner2; bool reignBannerCreateCallbackCalled2; bool reignBannerCreated2; bool reignBannerCreateError2; int lastShowReignInterstitialNum; Reign.InterstitialAd adReignInterstitial1; bool reignInterstitialCreateCallbackCalled1; bool reignInterstitialReady1; bool reignInterstitialCalledCreate2; Reign.InterstitialAd adReignInterstitial2; bool reignInterstitialCreateCallbackCalled2; bool reignInterstitialReady2; float lastInterstitialCheckTime; float lastInterstitialShowTime; int tripInterstitialShowCount; bool appLovinInitialized; bool appLovinIncentRequested; float appLovinPreloadDelay; bool appLovinInterstitialReady; float lastAppLovinIncentReadyCheckTime; bool lastAppLovinIncentReadyCheckResult; Boo.Lang.ICallable rewardedCallback; string rewardedParam; int lastInterstitialType; bool interstitialVisible; float initializeDelay; int adinCubeInterstitialFrequency; int adinCubeBannerFrequency; bool adinCubeInitialized; bool adinCubeBannerVisible; bool firstBannerToShowOnStart = true; public virtual int GetMinNextInterstitialTimeInMin () { return GameConfig.GetConfigValueAsInt("MinNextInterstitialTimeInMin"); }

	public virtual int GetMinNextMultiplayerInterstitialTimeInMin ()
	{
		return GameConfig.GetConfigValueAsInt("MinNextMultiplayerInterstitialTimeInMin");
	}

	public virtual int GetTripFirstInterstitialTimeInMin ()
	{
		return GameConfig.GetConfigValueAsInt("TripFirstInterstitialTimeInMin");
	}

	public virtual int GetTripNextInterstitialTimeInMin ()
	{
		return GameConfig.GetConfigValueAsInt("TripNextInterstitialTimeInMin");
	}

	/// <summary>
	/// Returns the stored first-launch timestamp, or an empty string when none is saved, which
	/// InitializeAds treats as the very first run.
	/// </summary>
	static string GetFirstCheckDate ()
	{
		if (ObscuredPrefs.HasKey("Ads_FirstTime"))
			return ObscuredPrefs.GetString("Ads_FirstTime");
		else
			return string.Empty;
	}

	/// <summary>
	/// Written on the first run in the sortable "s" format so DateTime.Parse can read it back on
	/// later launches.
	/// </summary>
	static void SetFirstCheckDate (string val)
	{
		ObscuredPrefs.SetString("Ads_FirstTime", val);
	}

	/// <summary>
	/// The first copy becomes the shared instance and survives scene loads; a later copy leaves
	/// instance unchanged, so static calls keep using the first.
	/// </summary>
	public virtual void Awake ()
	{
		if(!instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public virtual void OnDestroy ()
	{
		// Cleared only when it points here, so destroying a duplicate copy does not detach the
		// live one.
		if(instance == this)
			instance = null;

		// Removes exactly the AdinCube handlers added in InitializeAds, under the same flag, so
		// the static event managers keep no delegates to a destroyed object.
		if(adinCubeInitialized) {
			adinCubeInitialized = false;

			AdinCubeInterstitialEventManager.OnAdCached -= OnAdinCubeInterstitialCached;
			AdinCubeInterstitialEventManager.OnAdShown -= OnAdinCubeInterstitialShown;
			AdinCubeInterstitialEventManager.OnError -= OnAdinCubeInterstitialError;
			AdinCubeInterstitialEventManager.OnAdClicked -= OnAdinCubeInterstitialClicked;
			AdinCubeInterstitialEventManager.OnAdHidden -= OnAdinCubeInterstitialHidden;

			AdinCubeBannerEventManager.OnAdShown -= OnAdinCubeBannerShown;
			AdinCubeBannerEventManager.OnError -= OnAdinCubeBannerError;
			AdinCubeBannerEventManager.OnAdClicked -= OnAdinCubeBannerClicked;
		}
	}

	public virtual void OnLevelWasLoaded (int level)
	{
		DevConsole.Log("OnLevelWasLoaded - "+level+" - "+Application.loadedLevelName);
	}

	public virtual void Start ()
	{
		// Zeroed so the delayed-init branch in Update stays idle and initialization happens right
		// away.
		initializeDelay = 0;
		InitializeAds();
	}

	/// <summary>
	/// Every check that can turn adsAreActive off runs before any network starts, so the start-up
	/// steps below all see the final value.
	/// </summary>
	public virtual void InitializeAds ()
	{
		GameAdsController g = this;

		DateTime now = DateTime.Now;

		string firstCheckDate = GetFirstCheckDate();

		// An empty stored date means first launch: the current time is saved and, if NoAdsFirstDay
		// is non-zero, ads stay off for this session.
		if(firstCheckDate.Length == 0) {
			SetFirstCheckDate(now.ToString("s"));

			if(GameConfig.GetConfigValueAsInt("NoAdsFirstDay") != 0) {
				adsAreActive = false;
				DevConsole.Log("Ads: FirstCheckDate 1 -> active=false");
			}
		} else {
			DateTime date = DateTime.Parse(firstCheckDate);

			TimeSpan ts = now - date;
			
			// Ads stay off only while under one day has passed and the day of the month still
			// matches. Example: first run at 09:00, launch at 22:00 the same day gives ts.Days 0
			// and the same Day, so ads are off; launch at 08:00 next day still gives ts.Days 0 but
			// a different Day, so ads come on.
			if(ts.Days <= 0 && date.Day == now.Day && GameConfig.GetConfigValueAsInt("NoAdsFirstDay") != 0) {
				adsAreActive = false;
				DevConsole.Log("Ads: FirstCheckDate 2 -> active=false");
			}
		}

		if(Platform.noAds) {
			adsAreActive = false;
			DevConsole.Log("Ads: Platform.noAds -> active=false");
		}

		if(Player.HasRemovedAds()) {
			adsAreActive = false;
			DevConsole.Log("Ads: Player.HasRemovedAds -> active=false");
		}

		// AppLovin also starts when ads are off but a rewarded-video reward is possible, because
		// rewarded videos go only through AppLovin.
		if(adsAreActive || GameIAPShop.IsWatchAdvertisementRewardPossible())
			g.InitializeAppLovin();

		// Only slot 1 of each Reign type is created here; slot 2 waits in Update until slot 1's
		// create callback has fired.
		if(adsAreActive) {
			adReignBanner1 = g.CreateReignBanner(1);

			adReignInterstitial1 = g.CreateReignInterstitial(1);
		}

		// Read even when ads are off; both act as percentage chances in ShowFullScreen and
		// ShowBanner.
		adinCubeInterstitialFrequency = GameConfig.GetConfigValueAsInt("AdinCubeInterstitialFrequency");
		adinCubeBannerFrequency = GameConfig.GetConfigValueAsInt("AdinCubeBannerFrequency");

		// AdinCube needs active ads, an Android version of at least 11 and a positive frequency
		// for at least one format. Banner handlers are attached even when only the interstitial
		// frequency is positive, and adinCubeInitialized is the flag every other method checks
		// before calling AdinCube.
		if(adsAreActive && Platform.GetAndroidVersion() >= 11) {
			if(adinCubeInterstitialFrequency > 0 || adinCubeBannerFrequency > 0) {
				DevConsole.Log("Ads: AdinCube.Interstitial.Init");
				
				AdinCube.SetAndroidAppKey(adinCubeAppKey);

				if(adinCubeInterstitialFrequency > 0)
					AdinCube.Interstitial.Init();
		
				AdinCubeInterstitialEventManager.OnAdCached += OnAdinCubeInterstitialCached;
				AdinCubeInterstitialEventManager.OnAdShown += OnAdinCubeInterstitialShown;
				AdinCubeInterstitialEventManager.OnError += OnAdinCubeInterstitialError;
				AdinCubeInterstitialEventManager.OnAdClicked += OnAdinCubeInterstitialClicked;
				AdinCubeInterstitialEventManager.OnAdHidden += OnAdinCubeInterstitialHidden;

				AdinCubeBannerEventManager.OnAdShown += OnAdinCubeBannerShown;
				AdinCubeBannerEventManager.OnError += OnAdinCubeBannerError;
				AdinCubeBannerEventManager.OnAdClicked += OnAdinCubeBannerClicked;

				adinCubeInitialized = true;
			}
		}
	}

	public virtual void Update ()
	{
		GameAdsController g = this;

		// While initializeDelay counts down nothing else runs; when it reaches zero InitializeAds
		// runs once and that frame ends.
		if(initializeDelay > 0) {
			initializeDelay -= Time.deltaTime;
			if(initializeDelay <= 0) {
				initializeDelay = 0;
				InitializeAds();
			}
			return;
		}

		g.UpdateAppLovin();

		UpdateBannerVisibility();

		// The CalledCreate2 flags limit slot 2 to one creation attempt, even when
		// CreateReignBanner or CreateReignInterstitial returns null for it.
		if(adsAreActive && !reignBannerCalledCreate2 && reignBannerCreateCallbackCalled1) {
			reignBannerCalledCreate2 = true;
			adReignBanner2 = g.CreateReignBanner(2);
		}

		if(adsAreActive && !reignInterstitialCalledCreate2 && reignInterstitialCreateCallbackCalled1) {
			reignInterstitialCalledCreate2 = true;
			adReignInterstitial2 = g.CreateReignInterstitial(2);
		}
	}

	/* Интерфейс показа рекламы */

	public static bool AdsAreActive ()
	{
		// False when no instance exists, so callers may use it before or after the component
		// lives.
		return (instance && instance.adsAreActive);
	}

	public static void OnHasRemovedAds ()
	{
		// Hides any visible banner first, then turns ads off for the rest of the session.
		if(instance && instance.adsAreActive) {
			HideBanner();
			instance.adsAreActive = false;
		}
	}

	public static bool CanShowNextTripFullScreenAd ()
	{
		if(!instance)
			return false;

		if(!instance.adsAreActive)
			return false;

		// The first trip interstitial waits TripFirst minutes and later ones TripNext, both
		// measured from lastInterstitialCheckTime, which main-menu interstitials also stamp.
		// Example: TripFirst 5 gives 300 s, so after a stamp at Time.time 100 no trip ad shows
		// before 400.
		float waitSec;
		if(instance.tripInterstitialShowCount > 0)
			waitSec = instance.GetTripNextInterstitialTimeInMin()*60;
		else
			waitSec = instance.GetTripFirstInterstitialTimeInMin()*60;

		if(Time.time < instance.lastInterstitialCheckTime+waitSec)
			return false;

		return IsFullScreenReady();
	}

	public static bool CanShowNextFullScreenAd (bool multiplayer)
	{
		// Same pacing gate for ordinary screens, with its own minute value for multiplayer.
		// Example: 3 minutes gives 180 s after the last stamped interstitial.
		if(instance && instance.adsAreActive &&
		   Time.time >= instance.lastInterstitialCheckTime+(!multiplayer ? instance.GetMinNextInterstitialTimeInMin() : instance.GetMinNextMultiplayerInterstitialTimeInMin())*60)
		{
			if(IsFullScreenReady())
				return true;
		}
		
		return false;
	}

	public static bool IsFullScreenReady ()
	{
		// True when any network holds a loaded interstitial; AdinCube counts only once it has been
		// initialized.
		if(instance && instance.adsAreActive) {
			if(instance.adinCubeInitialized && AdinCube.Interstitial.IsReady())
				return true;
			else if(instance.appLovinInterstitialReady)
				return true;
			else if(instance.reignInterstitialReady1 || instance.reignInterstitialReady2)
				return true;
		}

		return false;
	}

	public static bool ShowTripFullScreen ()
	{
		if(!CanShowNextTripFullScreenAd()) {
			DevConsole.Log("Ads: ShowTripFullScreen -> !CanShowNextTripFullScreenAd");
			return false;
		}

		// Passes notCheckCanShow as true because the trip-specific gate above already ran; the
		// count rises only on a real show, switching later waits to TripNext.
		bool shown = ShowFullScreen(false, false, true, true, "Trip");

		if(shown && instance)
			instance.tripInterstitialShowCount++;

		return shown;
	}

	public static bool ShowFullScreen (bool multiplayer)
	{
		return ShowFullScreen(multiplayer, false, false, true, "MainMenu");
	}

	/// <summary>
	/// The flags let callers skip the active check, skip the pacing check, or show without
	/// restarting the pacing timer. lastInterstitialShowTime is always stamped, because
	/// onAppLovinEventReceived uses it to match DISPLAYED events to a request. Providers are tried
	/// in a fixed order and the first that shows returns true; false means nothing was shown.
	/// </summary>
	public static bool ShowFullScreen (bool multiplayer, bool notCheckActive, bool notCheckCanShow, bool setLastInterstitialTime, string type)
	{
		// A pending delayed initialization blocks any show.
		if(!instance)
			return false;
		else if(instance.initializeDelay > 0)
			return false;
		else if(!notCheckActive && !instance.adsAreActive)
			return false;
		else if(!notCheckCanShow && !CanShowNextFullScreenAd(multiplayer))
			return false;
		
		DevConsole.Log("Ads: ShowFullScreen");

		bool hasReign1 = instance.adReignInterstitial1 != null && instance.reignInterstitialReady1;
		bool hasReign2 = instance.adReignInterstitial2 != null && instance.reignInterstitialReady2;

		// AdinCube wins outright when nothing else is ready; otherwise it needs a roll, where
		// Random.Range(0, 100) on ints yields 0 to 99, so a frequency of 30 wins 30 rolls in 100.
		if(instance.adinCubeInitialized && AdinCube.Interstitial.IsReady()) {
			if(!instance.appLovinInterstitialReady && !hasReign1 && !hasReign2 ||
			   UnityEngine.Random.Range(0, 100) < instance.adinCubeInterstitialFrequency)
			{
				DevConsole.Log("Ads: -> AdinCube.Interstitial.Show");
				GameAnalytics.LogAnalyticsEvent("Ads", type+"Interstitial", "AdinCube", 1);
				instance.lastInterstitialType = 3;
				AdinCube.Interstitial.Show();

				if(setLastInterstitialTime)
					instance.lastInterstitialCheckTime = Time.time;
				instance.lastInterstitialShowTime = Time.time;

				return true;
			}
		}

		// AppLovin shows unless it also served the last interstitial while a Reign slot is ready,
		// so AppLovin and Reign take turns when both are loaded.
		if(instance.appLovinInterstitialReady) {
			if(instance.lastInterstitialType != 1 || (!hasReign1 && !hasReign2)) {
				DevConsole.Log("Ads: -> AppLovin.ShowInterstitial");
				GameAnalytics.LogAnalyticsEvent("Ads", type+"Interstitial", "AppLovin", 1);
				instance.lastInterstitialType = 1;
				AppLovin.ShowInterstitial();

				if(setLastInterstitialTime)
					instance.lastInterstitialCheckTime = Time.time;
				instance.lastInterstitialShowTime = Time.time;

				return true;
			}
		}

		// Slot 1 shows when slot 2 is not ready or slot 1 did not serve last; otherwise control
		// falls through to slot 2, so the two slots alternate.
		if(hasReign1) {
			if(!hasReign2 || instance.lastShowReignInterstitialNum != 1) {
				DevConsole.Log("Ads: -> adReignInterstitial1.Show");
				GameAnalytics.LogAnalyticsEvent("Ads", type+"Interstitial", "Reign", 1);
				instance.lastShowReignInterstitialNum = 1;
				instance.lastInterstitialType = 2;
				instance.adReignInterstitial1.Show();

				if(setLastInterstitialTime)
					instance.lastInterstitialCheckTime = Time.time;
				instance.lastInterstitialShowTime = Time.time;

				return true;
			}
		}

		if(hasReign2) {
			DevConsole.Log("Ads: -> adReignInterstitial2.Show");
			GameAnalytics.LogAnalyticsEvent("Ads", type+"Interstitial", "Reign", 1);
			instance.lastShowReignInterstitialNum = 2;
			instance.lastInterstitialType = 2;
			instance.adReignInterstitial2.Show();

			if(setLastInterstitialTime)
				instance.lastInterstitialCheckTime = Time.time;
			instance.lastInterstitialShowTime = Time.time;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Set by each network's show and hide callbacks; UpdateBannerVisibility reads it to keep
	/// banners hidden behind an interstitial.
	/// </summary>
	public virtual void OnShowInterstitial (bool show)
	{
		interstitialVisible = show;
	}

	public static bool IsShowingInterstitialNow ()
	{
		return instance && instance.interstitialVisible;
	}

	/// <summary>
	/// A counter rather than a flag, so nested banner-free screens work: two Enter calls and one
	/// Leave still leave 1 and keep banners hidden. Every Enter needs a matching Leave, or banners
	/// stay off.
	/// </summary>
	public static void OnEnterBannerOff ()
	{
		if(instance) {
			DevConsole.Log("Ads: OnEnterBannerOff");
			instance.bannerOffCounter++;
		}
	}

	public static void OnLeaveBannerOff ()
	{
		if(instance) {
			DevConsole.Log("Ads: OnLeaveBannerOff");
			instance.bannerOffCounter--;
		}
	}

	/// <summary>
	/// Runs each frame from Update and does nothing until some banner exists.
	/// </summary>
	public virtual void UpdateBannerVisibility ()
	{
		if(!IsAnyBannerCreated())
			return;
		
		bool shouldShowBanner = false;
		
		// The main menu always wants a banner and clears firstBannerToShowOnStart, so the start
		// and cloud-save scenes get one only before the main menu is first reached, and not when
		// the cloud storage scene is about to open.
		if(string.Equals(Application.loadedLevelName, LoadingLevel.levelMainMenu, StringComparison.OrdinalIgnoreCase)) {
			shouldShowBanner = true;
			firstBannerToShowOnStart = false;
		} else if(firstBannerToShowOnStart && !CloudSave_Controller.WillOpenCloudStorageScene()) {
			if(String.Equals(Application.loadedLevelName, LoadingLevel.levelStart, StringComparison.OrdinalIgnoreCase) ||
				String.Equals(Application.loadedLevelName, CloudSave_Config.cloudSaveSceneName, StringComparison.OrdinalIgnoreCase))
			{
				shouldShowBanner = true;
			}
		}
		
		// An open banner-off screen or a visible interstitial overrides any scene that wants a
		// banner.
		if(bannerOffCounter > 0)
			shouldShowBanner = false;
		
		if(IsShowingInterstitialNow())
			shouldShowBanner = false;

		// Show and Hide are called only when the wanted state differs from the current one, so
		// networks are not told every frame.
		if(shouldShowBanner) {
			if(!IsAnyBannerVisible())
				ShowBanner();
		} else {
			if(IsAnyBannerVisible())
				HideBanner();
		}
	}

	protected static bool IsAnyBannerCreated ()
	{
		// AdinCube counts as created as soon as it is initialized with a positive banner
		// frequency; Reign banners count only after their create callback reported success.
		return (instance
			&& ((instance.adinCubeInitialized && instance.adinCubeBannerFrequency > 0) || 
				(instance.adReignBanner1 != null && instance.reignBannerCreated1) || 
				(instance.adReignBanner2 != null && instance.reignBannerCreated2)));
	}

	protected static bool IsAnyBannerVisible ()
	{
		// AdinCube visibility comes from this class's own flag, set in ShowBanner and HideBanner;
		// Reign visibility is read from each ad's Visible property.
		return (instance && (instance.adinCubeBannerVisible ||
				(instance.adReignBanner1 != null && instance.reignBannerCreated1 && instance.adReignBanner1.Visible) || 
				(instance.adReignBanner2 != null && instance.reignBannerCreated2 && instance.adReignBanner2.Visible)));
	}

	protected static void HideBanner ()
	{
		// Hides every visible banner rather than just the last one shown, and ignores adsAreActive
		// so it still works right after ads are turned off.
		if(!instance)
			return;

		DevConsole.Log("Ads: HideBanner");

		if(instance.adinCubeBannerVisible) {
			DevConsole.Log("Ads: -> instance.adinCubeBannerVisible = false");
			AdinCube.Banner.Hide();
			instance.adinCubeBannerVisible = false;
		}
		
		if(instance.adReignBanner1 != null && instance.reignBannerCreated1 && instance.adReignBanner1.Visible) {
			DevConsole.Log("Ads: -> adReignBanner1.Visible = false");
			instance.adReignBanner1.Visible = false;
		}
		
		if(instance.adReignBanner2 != null && instance.reignBannerCreated2 && instance.adReignBanner2.Visible) {
			DevConsole.Log("Ads: -> adReignBanner2.Visible = false");
			instance.adReignBanner2.Visible = false;
		}
	}

	protected static bool ShowBanner ()
	{
		// Returns false only when there is no instance or ads are off; at most one banner is made
		// visible per call.
		if(!instance)
			return false;
		else if(!instance.adsAreActive)
			return false;

		DevConsole.Log("Ads: ShowBaner");

		if(IsAnyBannerVisible()) {
			DevConsole.Log("Ads: -> already visible");
			return true;
		}

		bool hasReign1 = instance.adReignBanner1 != null && instance.reignBannerCreated1;
		bool hasReign2 = instance.adReignBanner2 != null && instance.reignBannerCreated2;

		// AdinCube takes the banner when no Reign banner is created; otherwise it must win a roll
		// against adinCubeBannerFrequency, the same percentage scheme as for interstitials.
		if(instance.adinCubeInitialized) {
			if(!hasReign1 && !hasReign2 ||
			UnityEngine.Random.Range(0, 100) < instance.adinCubeBannerFrequency)
			{
				DevConsole.Log("Ads: -> AdinCube.Banner.Show");
				
				AdinCube.Banner.Show(AdinCube.Banner.Size.Size320_50, AdinCube.Banner.Position.Bottom);
				instance.adinCubeBannerVisible = true;

				GameAnalytics.LogAnalyticsEvent("Ads", "Banner", "AdinCube", 1);

				return true;
			}
		}

		// Reign banner slots alternate through lastShowReignBannerNum, in the same way as the
		// interstitial slots.
		if(hasReign1) {
			if(!hasReign2 || instance.lastShowReignBannerNum != 1) {
				DevConsole.Log("Ads: -> adReignBanner1.Visible = true");
				instance.lastShowReignBannerNum = 1;
				instance.adReignBanner1.Visible = true;
				GameAnalytics.LogAnalyticsEvent("Ads", "Banner", "Reign", 1);
				return true;
			}
		}

		if(hasReign2) {
			DevConsole.Log("Ads: -> adReignBanner2.Visible = true");
			instance.lastShowReignBannerNum = 2;
			instance.adReignBanner2.Visible = true;
			GameAnalytics.LogAnalyticsEvent("Ads", "Banner", "Reign", 1);
			return true;
		}

		return true;
	}

	public static bool IsAvailableRewardVideoAd ()
	{
		// False until UpdateAppLovin has asked AppLovin to load a rewarded video.
		if(!instance)
			return false;

		if(!instance.appLovinInitialized)
			return false;

		if(!instance.appLovinIncentRequested)
			return false;

		// SDK readiness is cached for 5 seconds: a check at 10 s queries AppLovin, one at 13 s
		// reuses the answer, one at 16 s queries again.
		if(Time.time - instance.lastAppLovinIncentReadyCheckTime > 5) {
			instance.lastAppLovinIncentReadyCheckTime = Time.time;
			instance.lastAppLovinIncentReadyCheckResult = AppLovin.IsIncentInterstitialReady();
		}

		return instance.lastAppLovinIncentReadyCheckResult;
	}

	public static bool ShowRewardVideoAd (Boo.Lang.ICallable rewardCallback, string rewardParam)
	{
		if(!instance)
			return false;

		if(!IsAvailableRewardVideoAd())
			return false;

		GameAnalytics.LogAnalyticsEvent("Ads", "RewardVideoStarted", "AppLovin", 1);
		
		// Resetting the cache and the request flag stops a second reward video being offered until
		// a new load is requested; callback and parameter wait for REWARDAPPROVED.
		instance.lastAppLovinIncentReadyCheckResult = false;
		instance.lastAppLovinIncentReadyCheckTime = 0;
		instance.appLovinIncentRequested = false;
		instance.rewardedCallback = rewardCallback;
		instance.rewardedParam = rewardParam;

		AppLovin.ShowRewardedInterstitial();

		return true;
	}

	/* AppLovin */
	
	void InitializeAppLovin ()
	{
		// Registers this GameObject's name as the listener, so AppLovin events arrive as strings
		// in onAppLovinEventReceived. The 1 s preload delay moves the first load into
		// UpdateAppLovin on a later frame.
		DevConsole.Log("Ads: AppLovin.InitializeSdk");
		AppLovin.InitializeSdk();
		AppLovin.SetUnityAdListener(gameObject.name);
		appLovinInitialized = true;

		appLovinPreloadDelay = 1;
	}

	void UpdateAppLovin ()
	{
		// Does nothing until InitializeAppLovin has run.
		if(!appLovinInitialized)
			return;
		
		if(appLovinPreloadDelay > 0) {
			appLovinPreloadDelay -= Time.deltaTime;
			// When the delay expires, one interstitial preload is made, plus one rewarded load
			// when rewards are possible; appLovinIncentRequested keeps only one rewarded request
			// outstanding.
			if(appLovinPreloadDelay <= 0) {
				DevConsole.Log("Ads: - AppLovin.PreloadInterstitial");
				appLovinPreloadDelay = 0;
				AppLovin.PreloadInterstitial();

				if(GameIAPShop.IsWatchAdvertisementRewardPossible()) {
					if(!appLovinIncentRequested) {
						DevConsole.Log("Ads: - IsWatchAdvertisementRewardPossible -> AppLovin.LoadRewardedInterstitial");
						appLovinIncentRequested = true;
						AppLovin.LoadRewardedInterstitial();
					}
				} else {
					DevConsole.Log("Ads: - !IsWatchAdvertisementRewardPossible");
				}
			}
		}
	}

	protected virtual int ParseAppLovinRewardValue (string theEvent)
	{
		// Expects at least three pipe-separated tokens and truncates the second to an int:
		// "REWARDINFOAPPROVED|12.5|coins" gives 12. Fewer tokens or a non-number give -1, which
		// the caller drops because only positive rewards are forwarded.
		string[] tokens = theEvent.Split( new[] {"|"}, StringSplitOptions.None);
		if(tokens.Length >= 3) {
			float amount;
			return !float.TryParse(tokens[1], out amount) ? -1 : (int)amount;
		}
		return -1;
	}

	public virtual void onAppLovinEventReceived (string theEvent)
	{
		DevConsole.Log("Ads: onAppLovinEventReceived "+theEvent);

		// Any event containing LOADED marks an AppLovin interstitial ready for ShowFullScreen.
		if(theEvent.Contains("LOADED")) {
			appLovinInterstitialReady = true;
		} else if(theEvent.Contains("DISPLAYED") && instance.lastInterstitialShowTime > 0 && Time.time-instance.lastInterstitialShowTime < 1.0f ||
			theEvent.Contains("HIDDEN") || theEvent.Contains("VIDEOSTOPPED"))
		{
			// && binds before ||, so the 1 s window applies only to DISPLAYED; HIDDEN or
			// VIDEOSTOPPED always spends the interstitial. The next preload waits half the minimum
			// interval in whole seconds: 4 minutes gives 4*60/2 = 120 s.
			appLovinInterstitialReady = false;

			appLovinPreloadDelay = GetMinNextInterstitialTimeInMin()*60/2;
			DevConsole.Log("  appLovinPreloadDelay="+appLovinPreloadDelay);
		} else if(theEvent.Contains("REWARDINFOAPPROVED")) {
			int reward = ParseAppLovinRewardValue(theEvent);
			if(reward > 0)
				GameIAPShop.OnReceivedAppLovinRewardInfoValue(reward);
		} else if(theEvent.Contains("REWARDAPPROVED") && rewardedCallback != null) {
			// The stored callback runs once and is cleared, so a repeated approval does not pay
			// twice.
			GameAnalytics.LogAnalyticsEvent("Ads", "RewardVideoApproved", "AppLovin", 1);
			rewardedCallback.Call(new object[] {rewardedParam});
			rewardedCallback = null;
		}

		// A DISPLAYED event counts as our interstitial only within 1 s of a ShowFullScreen call;
		// ShowRewardVideoAd does not stamp that time, so its display leaves interstitialVisible
		// alone.
		if(theEvent.Contains("DISPLAYED")) {
			if(instance.lastInterstitialShowTime > 0 && Time.time-instance.lastInterstitialShowTime < 1.0f)
				OnShowInterstitial(true);
		} else if(theEvent.Contains("HIDDEN")) {
			OnShowInterstitial(false);
		}
	}

	/* Reign banner */

	Reign.Ad CreateReignBanner (int slot)
	{
		// Slot 2 exists only on Amazon with Amazon ads enabled and a non-empty key; everywhere
		// else slot 2 returns null.
		if((Platform.amazon && (noAmazonAds || bannerConfigAmazon.applicationKey.Length <= 0) && slot == 2) || (!Platform.amazon && slot == 2))
			return null;
		
		var desc = new Reign.AdDesc();
		
		desc.Testing = testingAds;
		// Created hidden, so ShowBanner alone decides which banner appears.
		desc.Visible = false;
		
		// Each slot gets its own callbacks, so each one updates only its own numbered flags.
		if(slot == 1)
			desc.EventCallback = ReignBanner1EventCallback;
		else
			desc.EventCallback = ReignBanner2EventCallback;
		
		desc.UseClassicGUI = false;
		desc.GUIOverrideEnabled = false;
		// Interstitials use 1001, one above this banner value.
		desc.UnityUI_SortIndex = 1000;
		
		desc.Editor_AdAPI = Reign.AdAPIs.OpenXAdExchangeAd;
		desc.Editor_AdGravity = Reign.AdGravity.Bottom;
		
		desc.Editor_FixedWidthOverride = 320;
		desc.Editor_FixedHeightOverride = 50;
		
		desc.Editor_MillennialMediaAdvertising_APID = String.Empty;
		desc.Editor_MillennialMediaAdvertising_AdGravity = Reign.AdGravity.Bottom;

		desc.WinRT_AdAPI = Reign.AdAPIs.MicrosoftAdvertising_Banner;
		desc.WinRT_MicrosoftAdvertising_ApplicationID = bannerConfigWinRTMicrosoft.applicationID;
		desc.WinRT_MicrosoftAdvertising_UnitID = bannerConfigWinRTMicrosoft.unitID;
		desc.WinRT_MicrosoftAdvertising_AdGravity = bannerConfigWinRTMicrosoft.position;
		desc.WinRT_MicrosoftAdvertising_AdSize = bannerConfigWinRTMicrosoft.size;

		// The two slots use different networks here: WP8 slot 2 uses AdMob and iOS slot 2 uses
		// iAd.
		if(slot == 1)
			desc.WP8_AdAPI = Reign.AdAPIs.MicrosoftAdvertising_Banner;
		else
			desc.WP8_AdAPI = Reign.AdAPIs.GoogleAdMob_Banner;
		desc.WP8_MicrosoftAdvertising_ApplicationID = bannerConfigWP8Microsoft.applicationID;
		desc.WP8_MicrosoftAdvertising_UnitID = bannerConfigWP8Microsoft.unitID;
		desc.WP8_MicrosoftAdvertising_AdGravity = bannerConfigWP8Microsoft.position;
		desc.WP8_MicrosoftAdvertising_AdSize = bannerConfigWP8Microsoft.size;
		desc.WP8_AdMob_UnitID = bannerConfigWP8AdMob.unitID;
		desc.WP8_AdMob_AdGravity = bannerConfigWP8AdMob.position;
		desc.WP8_AdMob_AdSize = bannerConfigWP8AdMob.size;
		
		desc.iOS_iAd_AdGravity = bannerConfigIOSiAd.position;
		desc.iOS_AdMob_UnitID = bannerConfigIOSAdMob.unitID;
		desc.iOS_AdMob_AdGravity = bannerConfigIOSAdMob.position;
		desc.iOS_AdMob_AdSize = bannerConfigIOSAdMob.size;
		
		if(slot == 1)
			desc.iOS_AdAPI = Reign.AdAPIs.GoogleAdMob_Banner;
		else
			desc.iOS_AdAPI = Reign.AdAPIs.iAd_Banner;
		
		// On Amazon, slot 1 uses Amazon Ads and slot 2 AdMob.
		if(Platform.amazon && slot == 1 && !noAmazonAds && bannerConfigAmazon.applicationKey.Length > 0)
			desc.Android_AdAPI = Reign.AdAPIs.AmazonAds;
		else
			desc.Android_AdAPI = Reign.AdAPIs.GoogleAdMob_Banner;
		desc.Android_AdMob_UnitID = bannerConfigAndroidAdMob.unitID;
		desc.Android_AdMob_AdGravity = bannerConfigAndroidAdMob.position;
		desc.Android_AdMob_AdSize = bannerConfigAndroidAdMob.size;
		
		if(!noAmazonAds) {
			desc.Android_AmazonAds_ApplicationKey = bannerConfigAmazon.applicationKey;
			desc.Android_AmazonAds_AdSize = bannerConfigAmazon.size;
			desc.Android_AmazonAds_AdGravity = bannerConfigAmazon.position;
		}
		
		DevConsole.Log("Ads: Creating banner "+slot);

		// The ad object is returned at once, while the created callback arrives later and drives
		// slot-2 creation in Update.
		if(slot == 1)
			return Reign.AdManager.CreateAd(desc, ReignBanner1CreatedCallback);
		else
			return Reign.AdManager.CreateAd(desc, ReignBanner2CreatedCallback);
	}
	
	void ReignBanner1CreatedCallback (bool succeeded)
	{
		DevConsole.Log("Ads: ReignBanner1CreatedCallback: "+succeeded);
		
		// Marked even on failure, so slot 2 is still attempted; only success makes the banner
		// count as created.
		reignBannerCreateCallbackCalled1 = true;

		if(succeeded) {
			reignBannerCreated1 = true;
		}
	}

	void ReignBanner1EventCallback (Reign.AdEvents adEvent, string eventMessage)
	{
		DevConsole.Log("Ads: ReignBanner1EventCallback: "+adEvent+" "+eventMessage);

		// Reflects only the latest event: a failure sets the flag and any other event clears it.
		if(adEvent == Reign.AdEvents.Reign_AdFailedToLoad)
			reignBannerCreateError1 = true;
		else
			reignBannerCreateError1 = false;
	}
	
	void ReignBanner2CreatedCallback (bool succeeded)
	{
		DevConsole.Log("Ads: ReignBanner2CreatedCallback: "+succeeded);
		
		// Same as slot 1: the called flag is set on every outcome, the created flag only on
		// success.
		reignBannerCreateCallbackCalled2 = true;
		
		if(succeeded) {
			reignBannerCreated2 = true;
		}
	}
	
	void ReignBanner2EventCallback (Reign.AdEvents adEvent, string eventMessage)
	{
		DevConsole.Log("Ads: ReignBanner2EventCallback: "+adEvent+" "+eventMessage);
		
		// Tracks the latest slot-2 event in the same way as for slot 1.
		if(adEvent == Reign.AdEvents.Reign_AdFailedToLoad)
			reignBannerCreateError2 = true;
		else
			reignBannerCreateError2 = false;
	}

	Reign.InterstitialAd CreateReignInterstitial (int slot)
	{
		// Same slot-2 rule as for banners, using the interstitial Amazon key.
		if((Platform.amazon && (noAmazonAds || interstitialConfigAmazon.applicationKey.Length <= 0) && slot == 2) || (!Platform.amazon && slot == 2))
			return null;
		
		var desc = new Reign.InterstitialAdDesc();
		
		desc.Testing = testingAds;
		
		if(slot == 1)
			desc.EventCallback = ReignInterstitial1EventCallback;
		else
			desc.EventCallback = ReignInterstitial2EventCallback;
		
		desc.UseClassicGUI = false;
		desc.GUIOverrideEnabled = false;
		// Above the banners' 1000 value.
		desc.UnityUI_SortIndex = 1001;
		
		desc.WinRT_AdAPI = Reign.InterstitialAdAPIs.MicrosoftAdvertising_Interstitial_InAppNotification;
		
		desc.WP8_AdAPI = Reign.InterstitialAdAPIs.GoogleAdMob_Interstitial;
		
		desc.WP8_AdMob_UnitID = interstitialConfigWP8AdMob.unitID;
		
		desc.iOS_AdAPI = Reign.InterstitialAdAPIs.GoogleAdMob_Interstitial;
		
		desc.iOS_AdMob_UnitID = interstitialConfigIOSAdMob.unitID;
		
		if(Platform.amazon && slot == 1 && !noAmazonAds && interstitialConfigAmazon.applicationKey.Length > 0)
			desc.Android_AdAPI = Reign.InterstitialAdAPIs.AmazonAds;
		else
			desc.Android_AdAPI = Reign.InterstitialAdAPIs.GoogleAdMob_Interstitial;
		desc.Android_AdMob_UnitID = interstitialConfigAndroidAdMob.unitID;
		
		if(!noAmazonAds)
			desc.Android_Amazon_ApplicationKey = interstitialConfigAmazon.applicationKey;
		
		DevConsole.Log("Ads: Creating interstitial "+slot);

		if(slot == 1)
			return Reign.InterstitialAdManager.CreateAd(desc, ReignInterstitial1CreatedCallback);
		else
			return Reign.InterstitialAdManager.CreateAd(desc, ReignInterstitial2CreatedCallback);
	}
	
	void ReignInterstitial1CreatedCallback (bool succeeded)
	{
		DevConsole.Log("Ads: ReignInterstitial1CreatedCallback: "+succeeded);
		
		// Creation loads no content; Cache starts the load on success, and readiness arrives later
		// as Reign_AdLoaded.
		reignInterstitialCreateCallbackCalled1 = true;
		
		if(adReignInterstitial1 != null) {
			if(succeeded)
				adReignInterstitial1.Cache();
		}
	}
	
	void ReignInterstitial1EventCallback (Reign.InterstitialAdEvents adEvent, string eventMessage)
	{
		DevConsole.Log("Ads: ReignInterstitial1EventCallback: "+adEvent+" "+eventMessage);
		
		// Showing clears the ready flag so the same ad is not shown twice and marks the
		// interstitial visible; Dismissed and Testing clear visibility and cache a fresh ad for
		// the next show.
		switch(adEvent) {
		case Reign.InterstitialAdEvents.Reign_AdLoaded:
			reignInterstitialReady1 = true;
			break;
		case Reign.InterstitialAdEvents.Reign_AdShowing:
			reignInterstitialReady1 = false;
			OnShowInterstitial(true);
			break;
		case Reign.InterstitialAdEvents.Reign_AdFailedToLoad:
			break;
		case Reign.InterstitialAdEvents.Reign_AdDismissed:
		case Reign.InterstitialAdEvents.Reign_Testing:
			OnShowInterstitial(false);
			if(adReignInterstitial1 != null)
				adReignInterstitial1.Cache();
			break;
		default:
			break;
		}
	}
	
	void ReignInterstitial2CreatedCallback (bool succeeded)
	{
		DevConsole.Log("Ads: ReignInterstitial2CreatedCallback: "+succeeded);
		
		// Same handling as slot 1, for slot 2's ad.
		reignInterstitialCreateCallbackCalled2 = true;
		
		if(adReignInterstitial2 != null) {
			if(succeeded) 
				adReignInterstitial2.Cache();
		}
	}
	
	void ReignInterstitial2EventCallback (Reign.InterstitialAdEvents adEvent, string eventMessage)
	{
		DevConsole.Log("Ads: ReignInterstitial2EventCallback: "+adEvent+" "+eventMessage);
		
		// Mirrors the slot 1 handler, using slot 2's ready flag and ad.
		switch(adEvent) {
		case Reign.InterstitialAdEvents.Reign_AdLoaded:
			reignInterstitialReady2 = true;
			break;
		case Reign.InterstitialAdEvents.Reign_AdShowing:
			reignInterstitialReady2 = false;
			OnShowInterstitial(true);
			break;
		case Reign.InterstitialAdEvents.Reign_AdFailedToLoad:
			break;
		case Reign.InterstitialAdEvents.Reign_AdDismissed:
		case Reign.InterstitialAdEvents.Reign_Testing:
			OnShowInterstitial(false);
			if(adReignInterstitial2 != null)
				adReignInterstitial2.Cache();
			break;
		default:
			break;
		}
	}

	/* AdinCube Interstitial */

	void OnAdinCubeInterstitialCached ()
	{
		// AdinCube readiness is polled through IsReady, so this handler only logs.
		DevConsole.Log("Ads: OnAdinCubeInterstitialCached");
	}
	
	void OnAdinCubeInterstitialShown ()
	{
		DevConsole.Log("Ads: OnAdinCubeInterstitialShown");
		// Only the shown and hidden events change state, so banners hide while an AdinCube
		// interstitial is up.
		OnShowInterstitial(true);
	}
	
	void OnAdinCubeInterstitialError (string errorCode)
	{
		DevConsole.Log("Ads: OnAdinCubeInterstitialError: "+errorCode);
	}
	
	void OnAdinCubeInterstitialClicked ()
	{
		DevConsole.Log("Ads: OnAdinCubeInterstitialClicked");
	}
	
	void OnAdinCubeInterstitialHidden ()
	{
		DevConsole.Log("Ads: OnAdinCubeInterstitialAdHidden");
		OnShowInterstitial(false);
	}

	/* AdinCube Banner */

	void OnAdinCubeBannerShown ()
	{
		// The banner visibility flag is set in ShowBanner, so these banner events only log.
		DevConsole.Log("Ads: OnAdinCubeBannerShown");
	}
	
	void OnAdinCubeBannerError (string errorCode)
	{
		DevConsole.Log("Ads: OnAdinCubeBannerError: "+errorCode);
	}
	
	void OnAdinCubeBannerClicked ()
	{
		DevConsole.Log("Ads: OnAdinCubeBannerClicked");
	}
}
