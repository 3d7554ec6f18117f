/*
 * Plays Unity Ads rewarded videos through the Monetization API for the rewardedVideo placement.
 * The constructor initializes with the Android game id and test mode off. is_ready needs both
 * finished initialization and a ready placement. show plays the placement and grants the reward
 * only for a Finished result.
 */
using UnityEngine;
using UnityEngine.Monetization;

public class UAd : IVIdeoAd
{
    private const string andoid_id = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    private const string ios_id = "YOUR_UNITY_ADS_IOS_GAME_ID";
    private System.Action on_reward;
    private string placement_id = "rewardedVideo";
    private string game_id = string.Empty;

    public UAd(System.Action reward_callback)
    {
        on_reward = reward_callback;
        bool on = false;
        game_id = andoid_id;
        Monetization.Initialize(game_id, on);
    }

    public void show()
    {
        ShowAdPlacementContent ad = null;

        // The as cast yields null when the placement holds some other content type, and then
        // nothing is shown.
        ad = Monetization.GetPlacementContent(placement_id) as ShowAdPlacementContent;

        if (ad != null)
        {
            ad.Show(on_ad_finished);
        }
    }

    public bool is_ready()
    {
        return Monetization.isInitialized && Monetization.IsReady(placement_id);
    }

    void on_ad_finished(ShowResult result)
    {
        if (result == ShowResult.Finished)
            on_reward();
        else if (result == ShowResult.Skipped)
            Debug.LogWarning("The player skipped the video - DO NOT REWARD!");
        else if (result == ShowResult.Failed)
            Debug.LogError("Video failed to show");
    }
}
