// Stand-in for the ad SDKs (Unity Monetization, Google Mobile Ads, AdColony; none is here): never ready, never pay.
using System;

namespace UnityEngine.Monetization
{
    public static class Monetization
    {
        public static bool isInitialized => false;

        public static void Initialize(string gameId, bool testMode)
        {
        }

        /// <summary>
        /// Always false in this stub, so no placement ever becomes ready; the Unity SDK reports
        /// true once a placement's ad has loaded.
        /// </summary>
        public static bool IsReady(string placementId) => false;

        public static PlacementContent GetPlacementContent(string placementId) => null;
    }

    public class PlacementContent
    {
    }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(ShowAdFinishCallback finishCallback)
        {
            // Calls back at once with Failed and shows nothing, while the SDK reports the result
            // after the ad closes.
            finishCallback(ShowResult.Failed);
        }
    }

    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
        }

        public bool IsLoaded() => false;

        public void Show()
        {
        }
    }
}

namespace AdColony
{
    public class AppOptions
    {
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class InterstitialAd
    {
    }

    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
        }

        public static void ShowAd(InterstitialAd ad)
        {
        }
    }
}
