/*
 * Requests an AdMob rewarded ad and, through admobRewardLoaded, reports whether one is ready. On
 * an earned reward it calls GiveReward on the AdsManager on the same object. The flag goes up only
 * on the loaded event and down on reward or close, so after each showing AdsManager uses the other
 * network until a new request loads.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Loads AdMob's rewarded video and hands its reward on to AdsManager.
/// </summary>
public class AdmobLoadAds : MonoBehaviour
{
    public string rewardedAdUnitId = "ca-app-pub-0000000000000000/0000000000";
    public bool admobRewardLoaded;
    RewardedAd rewardedAd;

    public void RequestRewardedAd()
    {
        rewardedAd = new RewardedAd(rewardedAdUnitId);
        rewardedAd.OnAdLoaded += HandleRewardedAdLoaded;
        rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        rewardedAd.OnAdClosed += HandleRewardedAdClosed;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowRewardedAd()
    {
        // rewardedAd is null until RequestRewardedAd has run, so that call has to come first.
        if (rewardedAd.IsLoaded())
        {
            rewardedAd.Show();
        }
    }

    void HandleRewardedAdLoaded(object sender, EventArgs args)
    {
        admobRewardLoaded = true;
    }

    void HandleUserEarnedReward(object sender, EventArgs args)
    {
        admobRewardLoaded = false;
        GetComponent<AdsManager>().GiveReward();
    }

    void HandleRewardedAdClosed(object sender, EventArgs args)
    {
        admobRewardLoaded = false;
    }
}
