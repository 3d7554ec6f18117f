/*
 * Adapts the Google Mobile Ads rewarded video singleton to IVIdeoAd. The constructor initializes
 * the SDK with the app id, attaches a handler to each ad event and starts the first load.
 * Readiness is read directly from the SDK's IsLoaded, and the reward event forwards to the
 * callback given at construction.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdmobAd : IVIdeoAd
{
    private string app_id;
    private string ad_id;
    private System.Action on_reward;
    private RewardBasedVideoAd ad;

    public AdmobAd(System.Action reward_callback)
    {
        on_reward = reward_callback;
        app_id = "YOUR_ADMOB_APP_ID";
        ad_id = "YOUR_ADMOB_AD_UNIT_ID";

        MobileAds.Initialize(app_id);
        // RewardBasedVideoAd.Instance is one shared object, so the handlers attached below receive
        // its events for every load made through it.
        ad = RewardBasedVideoAd.Instance;
        ad.OnAdLoaded += HandleRewardBasedVideoLoaded;
        ad.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        ad.OnAdOpening += HandleRewardBasedVideoOpened;
        ad.OnAdStarted += HandleRewardBasedVideoStarted;
        ad.OnAdRewarded += HandleRewardBasedVideoRewarded;
        ad.OnAdClosed += HandleRewardBasedVideoClosed;
        ad.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        request_ad();
    }

    private void request_ad()
    {
        AdRequest request = new AdRequest.Builder().Build();
        ad.LoadAd(request, ad_id);
    }

    public void show()
    {
        if (ad.IsLoaded())
        {
            ad.Show();
        }
    }

    public bool is_ready()
    {
        return ad.IsLoaded();
    }

    #region RewardBasedVideoAd callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Requests again straight away so is_ready can become true after a failed load.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        request_ad();
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Reloads after each showing so another video is being fetched once the player closes this
    /// one.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        request_ad();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        on_reward();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion
}
