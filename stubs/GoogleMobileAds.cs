// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): there is no network to wait for, so LoadAd
// makes an ad loaded at once; Show prints one line naming the ad shown and unloads it; the rewarded
// ad, once shown, raises OnAdRewarded. No purchase is involved.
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
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs { }

    public class BannerView
    {
        string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) { }
        public void Show() => Console.WriteLine($"Ad: banner {adUnitId} shown");
        public void Hide() => Console.WriteLine($"Ad: banner {adUnitId} hidden");
        public void Destroy() { }
    }

    public class InterstitialAd
    {
        string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine($"Ad: interstitial {adUnitId} shown");
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        string adUnitId;

        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) => this.adUnitId = adUnitId;
        public bool IsLoaded() => adUnitId != null;

        public void Show()
        {
            if (adUnitId == null) return;
            Console.WriteLine($"Ad: rewarded {adUnitId} shown");
            adUnitId = null;
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
