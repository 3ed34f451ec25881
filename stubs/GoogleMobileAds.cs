// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), not the ad network: no ad is
// fetched. Loading succeeds at once and what would be shown or hidden is printed.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class BannerView
    {
        readonly AdPosition position;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }

        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
        public void Show() => Console.WriteLine("banner shown at the " + position);
        public void Hide() => Console.WriteLine("banner hidden at the " + position);
        public void Destroy() => Console.WriteLine("banner destroyed at the " + position);
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("interstitial loaded");
        }

        public bool IsLoaded() => loaded;

        /// <summary>Prints the ad, which the player then closes.</summary>
        public void Show()
        {
            loaded = false;
            Console.WriteLine("interstitial shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
