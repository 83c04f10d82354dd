/*
 * Tells GameAdsController when a banner-off region starts, on enable, and when it ends, on
 * disable.
 */
using System;
using UnityEngine;

[Serializable]
public class GameAdsBannerOff : MonoBehaviour
{
  public virtual void Start () {
  }

  public virtual void OnEnable () {
    GameAdsController.OnEnterBannerOff();
  }

  public virtual void OnDisable () {
    GameAdsController.OnLeaveBannerOff();
  }

}
