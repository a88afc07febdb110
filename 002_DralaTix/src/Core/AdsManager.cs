/*
 * Shows banner and fullscreen ads and keeps a minimum interval between fullscreen ads. Construct,
 * called from CoreManager.Start, creates a bottom banner. In the Chinese version it also creates a
 * Google Mobile Ads interstitial; otherwise it initializes Unity Ads. ShowFullscreenAd checks
 * showNextBigAdTime, which moves forward after each shown ad, and nothing happens while
 * CoreManager.ShowAds is false.
 */
namespace DralaTix.Core {
  using UnityEngine;
  using System;
  using GoogleMobileAds.Api;
  using UnityEngine.Advertisements;

  public class AdsManager : MonoBehaviour {
    // PUBLIC VARIABLES
    public UIManager UIMGR;

    // PRIVATE VARIABLES
    private BannerView banner;
    private InterstitialAd interstitial;
    /// <summary>
    /// Earliest moment ShowFullscreenAd may show an ad; it is set only by UpdateNextBigAdTime.
    /// </summary>
    private DateTime showNextBigAdTime;
    public float BigAdIntervalMinutes;

    public AdsManager() {}

    #region heavy informative funcs
    #endregion

    #region public controlling funcs

    public void Construct() {
      // Returning here leaves banner and interstitial null, so the other methods repeat the
      // ShowAds check before touching them.
      if(!CoreManager.Inst.ShowAds) {
        return;
      }

      string adUnitId = CoreManager.Inst.IsChineseVersion? "YOUR_ADMOB_BANNER_UNIT_ID_CHINESE" : "YOUR_ADMOB_BANNER_UNIT_ID";
      banner = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

      // Create an empty ad request.
      {  
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        banner.LoadAd(request);
      }

      if(CoreManager.Inst.IsChineseVersion) {
        // Create an interstitial.
        this.interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID_CHINESE");
        this.interstitial.AdClosed += Interstitial_AdClosed;
        // Create an empty ad request.
        {
          AdRequest request = new AdRequest.Builder().Build();
          // Load the interstitial with the request.
          interstitial.LoadAd(request);
        }
      } else {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
      }

      // The timer is also set at startup, so the first fullscreen ad waits one full interval.
      UpdateNextBigAdTime();
    }

    private void UpdateNextBigAdTime() {
      // Minutes become whole seconds with the fraction truncated: 2.5 gives 150 s, and 0.01 gives
      // 0.6, truncated to 0.
      showNextBigAdTime = DateTime.Now + new TimeSpan(0, 0, (int)(60f * BigAdIntervalMinutes));
    }

    private void Interstitial_AdClosed(object sender, EventArgs e) {
      // The next ad is loaded and the interval restarts only once the current ad is closed.
      interstitial.LoadAd(new AdRequest.Builder().Build()); 
      UpdateNextBigAdTime();
    }

    public void ShowFullscreenAd() {
      if(!CoreManager.Inst.ShowAds) {
        return;
      }

      if(DateTime.Now < showNextBigAdTime) {
        return;
      }

      if(CoreManager.Inst.IsChineseVersion) {
        if(interstitial.IsLoaded()) {
          interstitial.Show();
        } else {
          // An interstitial that is not loaded yet is requested here and can only show on a later
          // call.
          AdRequest request = new AdRequest.Builder().Build();
          interstitial.LoadAd(request);
        }
      } else {
        if(Advertisement.IsReady()) {
          Advertisement.Show();
          // The Unity Ads path restarts the interval right after Show, since no close handler is
          // attached for it.
          UpdateNextBigAdTime();
        }
      }
    }

    public void ShowAdMobBanner() {
      // The UI side changes even when ads are off.
      UIMGR.ShowBanner();
      if(!CoreManager.Inst.ShowAds) {
        return;
      }
      banner.Show();
    }

    public void HideAdMobBanner() {
      UIMGR.HideBanner();
      if(!CoreManager.Inst.ShowAds) {
        return;
      }
      banner.Hide();
    }
    #endregion
  }
}
