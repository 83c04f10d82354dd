/*
 * Serializable settings for ad banners and interstitials, with one class for each platform and ad
 * network, using Reign's position and size enums. The banner classes set defaults in their
 * constructors, so a new instance starts at the bottom center with that network's standard or
 * listed size. Only the IDs or keys must be filled in. Interstitial settings hold only an
 * identifier.
 */
using System;
using Reign;
using UnityEngine;
using System.Runtime.CompilerServices;


[Serializable]
public class GameAdsWinRTMicrosoftBannerConfig
{
  public string applicationID;
  public string unitID;
  public Reign.AdGravity position;
  public Reign.WinRT_MicrosoftAdvertising_AdSize size;
  public GameAdsWinRTMicrosoftBannerConfig () {
    position = Reign.AdGravity.BottomCenter;
    // Unlike the other banner configs, this one defaults to the 300x250 MPU size rather than a
    // 320x50 strip.
    size = Reign.WinRT_MicrosoftAdvertising_AdSize.MPU_300x250;
  }
}

[Serializable]
public class GameAdsWP8MicrosoftBannerConfig
{
  public string applicationID;
  public string unitID;
  public Reign.AdGravity position;
  public Reign.WP8_MicrosoftAdvertising_AdSize size;
  public GameAdsWP8MicrosoftBannerConfig () {
    position = Reign.AdGravity.BottomCenter;
    size = Reign.WP8_MicrosoftAdvertising_AdSize.Size_320x50;
  }
}

[Serializable]
public class AndroidAdMobBannerConfig
{
  public string unitID;
  public Reign.AdGravity position;
  public Reign.Android_AdMob_AdSize size;
  public AndroidAdMobBannerConfig () {
    position = Reign.AdGravity.BottomCenter;
    size = Reign.Android_AdMob_AdSize.Banner_320x50;
  }
}

[Serializable]
public class iOSAdMobBannerConfig
{
  public string unitID;
  public Reign.AdGravity position;
  public Reign.iOS_AdMob_AdSize size;
  public iOSAdMobBannerConfig () {
    position = Reign.AdGravity.BottomCenter;
    size = Reign.iOS_AdMob_AdSize.Banner_320x50;
  }
}

[Serializable]
public class iOSiAdBannerConfig
{
  /// <summary>
  /// iAd takes no unit ID. This flag alone decides whether the network is used.
  /// </summary>
  public bool use;
  public Reign.AdGravity position;
  public iOSiAdBannerConfig () {
    position = Reign.AdGravity.BottomCenter;
  }
}

[Serializable]
public class GameAdsWP8AdMobBannerConfig
{
  public string unitID;
  public Reign.AdGravity position;
  public Reign.WP8_AdMob_AdSize size;
  public GameAdsWP8AdMobBannerConfig () {
    position = Reign.AdGravity.BottomCenter;
    size = Reign.WP8_AdMob_AdSize.Banner_320x50;
  }
}

[Serializable]
public class AmazonBannerConfig
{
  public string applicationKey;  
  public Reign.AdGravity position;
  public Reign.Android_AmazonAds_AdSize size;
  public AmazonBannerConfig () {
    position = Reign.AdGravity.BottomCenter;
    // Amazon banners are keyed by an application key, with the network's BANNER size by default.
    size = Reign.Android_AmazonAds_AdSize.BANNER;
  }
}

[Serializable]
public class AdMobInterstitialConfig
{
  public string unitID;
}

[Serializable]
public class AmazonInterstitialConfig
{
  public string applicationKey;
}
