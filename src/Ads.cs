/*
 * Keeps one persistent Google Mobile Ads banner and interstitial alive across scenes, with Unity
 * Ads "video" as the other source of full-screen ads. Awake keeps the first instance and destroys
 * later copies, but a copy first makes the kept instance rebuild its banner and reload its
 * interstitial. Start creates both ads. The interstitial is reloaded whenever it closes or a show
 * call finds it not loaded.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
    /// <summary>
    /// 0 puts the banner at the bottom and any other value at the top; it is stored so ReloadAds
    /// rebuilds the banner at the last chosen position.
    /// </summary>
    private int positionBanner = 1;

    public string adUnitIdBanner = "INSERT_ANDROID_BANNER_AD_UNIT_ID_HERE";
    public string adUnitIdInterstitial = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";

    private static Ads _instance = null;

    public static Ads GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        // This only happens when a second copy wakes, since the first Awake sees a null instance.
        if(_instance != null)
        {
            _instance.ReloadAds();
        }

        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            _instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Start only creates the ads on the kept instance; ReloadAds relies on the interstitial it
    /// creates.
    /// </summary>
    void Start()
    {
        RequestBanner(positionBanner);
        RequestInterstitial();
        
    }

    private void ReloadAds()
    {
        RequestBanner(positionBanner);
        interstitial.LoadAd(createAdRequest());
    }

    public void ChangeBannerPosition(int pos)
    {
        RequestBanner(pos);
    }

    /// <summary>
    /// The interstitial is preferred and Unity's "video" placement is the fallback; if neither is
    /// ready, nothing is shown.
    /// </summary>
    public void ShowInterstitialFirst()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else if (Advertisement.IsReady())
        {
            Advertisement.Show("video");
        }

        // Starts a new load whenever no interstitial is ready, so a later call can show one.
        if (!interstitial.IsLoaded())
        {
            interstitial.LoadAd(createAdRequest());
        }
    }

    public void ShowVideoFirst()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("video");
        }
        else if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }

        if (!interstitial.IsLoaded())
        {
            interstitial.LoadAd(createAdRequest());
        }
    }

    /// <summary>
    /// The banner is hidden and unhooked but not destroyed, so a late load cannot show it again;
    /// the next RequestBanner destroys it.
    /// </summary>
    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
            bannerView.OnAdLoaded -= this.HandleAdLoaded;
            bannerView.OnAdFailedToLoad -= this.HandleAdFailedToLoad;
        }
    }

    /// <summary>
    /// Each call builds a new banner. The old one is destroyed and unhooked so its load events stop
    /// showing or hiding the new banner.
    /// </summary>
    private void RequestBanner(int position)
    {
        positionBanner = position;

        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView.OnAdLoaded -= this.HandleAdLoaded;
            bannerView.OnAdFailedToLoad -= this.HandleAdFailedToLoad;
        }

        // For example, ChangeBannerPosition(2) gives a top banner, the same as 1.
        if (positionBanner == 0)
        {
            bannerView = new BannerView(adUnitIdBanner, AdSize.SmartBanner, AdPosition.Bottom);
        }
        else
        {
            bannerView = new BannerView(adUnitIdBanner, AdSize.SmartBanner, AdPosition.Top);
        }

        bannerView.OnAdLoaded += this.HandleAdLoaded;
        bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        bannerView.LoadAd(createAdRequest());
    }

    private void RequestInterstitial()
    {
        // Unhooks the old interstitial so its close event no longer reloads the replacement.
        if (interstitial != null)
        {
            interstitial.OnAdClosed -= this.HandleInterstitialClosed;
        }

        interstitial = new InterstitialAd(adUnitIdInterstitial);
        interstitial.OnAdClosed += this.HandleInterstitialClosed;
        interstitial.LoadAd(createAdRequest());
    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
            .Build();
    }

    /// <summary>
    /// The banner becomes visible only after a successful load and is hidden again if a load fails.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        bannerView.Show();
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        bannerView.Hide();
    }

    /// <summary>
    /// Reloads right after closing so the next show call has an ad ready.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        interstitial.LoadAd(createAdRequest());
    }
}
