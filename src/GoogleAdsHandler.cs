/*
 * Gives static access to Google Mobile Ads banner and interstitial ads. Every static method does
 * nothing until an Awake has set instance. The ad unit IDs come from GameConfData when the class
 * is first used. Each closed interstitial is replaced by a freshly loaded one, and a show request
 * made before loading finishes sets a flag that the load handler acts on.
 */
using UnityEngine;
using System;

using GoogleMobileAds;
using GoogleMobileAds.Api;

public class GoogleAdsHandler : MonoBehaviour
{
  private static GoogleAdsHandler instance;
  /// <summary>
  /// These initializers read GameConfData.Instance, which loads the config if nothing has read it
  /// yet.
  /// </summary>
  private static readonly string BANNER_AD_UNIT_ID = GameConfData.Instance.m_AndroidAdMobBanner;
  private static readonly string INTERS_AD_UNIT_ID = GameConfData.Instance.m_AndroidAdMobInter;

  private static BannerView bannerView;
  private static InterstitialAd interstitial;

  private static bool isLoadBanner;
  private static bool showWhenLoaded = false;

  void Awake()
  {
    instance = this;
    LoadInterstitialAd();
  }
	
  public static void LoadBanner()
  {
    if (instance == null) return;

    bannerView = new BannerView(BANNER_AD_UNIT_ID, AdSize.Banner, AdPosition.Bottom);
    AdRequest request = new AdRequest.Builder().Build();
    bannerView.LoadAd(request);
    // The flag is set when the request is made, not when loading finishes, so the next ShowBanner
    // calls Show directly.
    isLoadBanner = true;
  }

  public static void ShowBanner()
  {   
    if (instance == null) return;

    // The first ShowBanner only creates and loads the banner, then returns.
    if (!isLoadBanner)
    {
      LoadBanner();
      return;
    }
    bannerView.Show();
  }

  public static void HideBanner()
  {
    if (instance == null || bannerView == null) return;

    bannerView.Hide();
  }

  public static void LoadInterstitialAd()
  {
    if (instance == null) return;
    
    // The closed one is released before a fresh one replaces it.
    if (interstitial != null) interstitial.Destroy();
    interstitial = new InterstitialAd(INTERS_AD_UNIT_ID);
    AdRequest request = new AdRequest.Builder().Build();
    interstitial.LoadAd(request);
    // Handlers are attached to each new InterstitialAd, because a fresh object replaces the old
    // one on every load.
    interstitial.OnAdLoaded += instance.HandleOnAdLoaded;
    interstitial.OnAdClosed += instance.HandleOnAdClosed;
  }

  public void HandleOnAdLoaded(object sender, EventArgs args)
  {    
    if (showWhenLoaded)
    {
      interstitial.Show();
      showWhenLoaded = false;
    }
  }

  public void HandleOnAdClosed(object sender, EventArgs args)
  {    
    LoadInterstitialAd();
  }

  public static void ShowInterstitial()
  {
    if (instance == null) return;

    if (interstitial.IsLoaded())
    {
      interstitial.Show();      
    }
    else
    {
      // Deferred: HandleOnAdLoaded shows the ad when it arrives and clears the flag.
      showWhenLoaded = true;
    }
  }

  void OnDestroy()
  {
    // Detaches only from the current interstitial.
    interstitial.OnAdLoaded -= HandleOnAdLoaded;
    interstitial.OnAdClosed -= HandleOnAdClosed;
  }
}
