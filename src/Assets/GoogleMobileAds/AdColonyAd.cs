/*
 * Wraps the AdColony SDK as a rewarded video source. The constructor configures the SDK,
 * subscribes to its static request, reward and expiry events, then asks for the first
 * interstitial. The ad field holds the delivered interstitial and doubles as the readiness flag.
 */
using UnityEngine;

public class AdColonyAd : IVIdeoAd
{
    private System.Action on_reward;
    private const string andoid_id = "YOUR_ADCOLONY_APP_ID";
    private const string zone_id = "YOUR_ADCOLONY_ZONE_ID";
    private AdColony.InterstitialAd ad;

    public AdColonyAd(System.Action reward_callback)
    {
        on_reward = reward_callback;
        AdColony.Ads.Configure(andoid_id, null, zone_id);
        AdColony.Ads.OnRequestInterstitial += on_request;
        AdColony.Ads.OnRewardGranted += on_video_reward;
        AdColony.Ads.OnExpiring += on_expire;

        request();
    }

    public void show()
    {
        if (ad != null)
        {
            AdColony.Ads.ShowAd(ad);
        }
    }

    public bool is_ready()
    {
        return ad != null;
    }

    private void request()
    {
        // Cleared first so is_ready reports false until on_request hands over the next ad; reward
        // and expiry both come back here to fetch a replacement.
        ad = null;
        AdColony.AdOptions ad_options = new AdColony.AdOptions();
        ad_options.ShowPrePopup = false;
        ad_options.ShowPostPopup = false;
        AdColony.Ads.RequestInterstitialAd(zone_id, ad_options);
    }

    void on_expire(AdColony.InterstitialAd video_ad)
    {
        request();
    }

    void on_request(AdColony.InterstitialAd video_ad)
    {
        ad = video_ad;
    }

    void on_video_reward(string zoneId, bool success, string name, int amount)
    {
        if (success)
        {
            on_reward();
        }
        request();
    }
}
