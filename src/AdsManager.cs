/*
 * Loads Google Mobile Ads banner, interstitial and rewarded-video ads when the component starts,
 * and shows them when other scripts call through the static instance. After each attempt to show a
 * full-screen ad, a new one is requested, so one can be loading for the next call. A rewarded view
 * is tied to its payout by storing the amount in rewardValue before Show. When the plugin raises
 * OnAdRewarded, the handler passes that amount to GameManager.RewardComplete.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using TMPro;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    string APP_ID = "YOUR_ADMOB_APP_ID";

    public TextMeshProUGUI status;
    
    BannerView bannerView;
    InterstitialAd interstitialAd;
    /// <summary>
    /// Shared plugin singleton fetched in Start; every reward load and show goes through this one
    /// reference.
    /// </summary>
    RewardBasedVideoAd rewardAd;
    /// <summary>
    /// Amount of the pending reward, written by DisplayRewardAd before Show and read by the reward
    /// handler.
    /// </summary>
    int rewardValue;

    void Start()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }

        // Must be assigned before RequestRewardAd, which loads through this reference.
        rewardAd = RewardBasedVideoAd.Instance;

        RequestBannerAd();
        RequestInterstitialAd();
        RequestRewardAd();

        // Subscribed once per AdsManager; OnDestroy removes it again.
        rewardAd.OnAdRewarded += HandleRewardBasedVideoRewarded;

        // Relies on RequestBannerAd above having created bannerView.
        DisplayBannerAd();
    }

    private void RequestBannerAd()
    {
        string id = "YOUR_BANNER_AD_UNIT_ID";

        bannerView = new BannerView(id, AdSize.Banner, AdPosition.Top);

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
    }

    private void RequestInterstitialAd()
    {
        string id = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        interstitialAd = new InterstitialAd(id);

        AdRequest request = new AdRequest.Builder().Build();


        interstitialAd.LoadAd(request);
    }

    private void RequestRewardAd()
    {
        string id = "YOUR_REWARD_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();

        rewardAd.LoadAd(request, id);
    }

    public void DisplayBannerAd()
    {
        bannerView.Show();
    }

    public void HideBannerAd()
    {
        bannerView.Hide();
    }

    public void DisplayInterstitialAd()
    {
        if(interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
            // Starts loading the next interstitial so a later call has one ready; when none is
            // loaded, this branch also requests one and shows nothing.
            RequestInterstitialAd();
        }
        else
        {
            Debug.Log("Interstitial Ad Not Loaded");
            RequestInterstitialAd();
        }
    }

    public void DisplayRewardAd(int value)
    {
        if(rewardAd.IsLoaded()) {
            // Stored before Show so the callback credits this call's value; with GetReward's 200,
            // the handler adds 200 gems.
            rewardValue = value;
            rewardAd.Show();
            RequestRewardAd();
        } else {
            RequestRewardAd();
        }
    }

    void OnDestroy()
    {
        // RewardBasedVideoAd.Instance outlives this object; a handler left on it would credit each
        // reward once more for every menu loaded since.
        rewardAd.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        // The banner is a native view that outlives the scene; each menu makes its own.
        bannerView.Destroy();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        GameManager.instance.RewardComplete(rewardValue);
    }
}
