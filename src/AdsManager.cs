using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Starts the ad networks and shows their ads. A rewarded ad watched to the end gives the second
/// chance; AdMob's is shown when loaded, else the ad network's.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public string gameId = "0000000";
    public bool testMode = true;
    AdmobLoadAds admobManager;

    void Awake()
    {
        admobManager = GetComponent<AdmobLoadAds>();
    }

    // Start is called before the first frame update
    void Start()
    {
        Advertisement.Initialize(gameId, testMode);
        RewairdRequest();
    }

    public void RewairdRequest()
    {
        admobManager.RequestRewardedAd();
    }

    public void ShowReward()
    {
        if (admobManager.admobRewardLoaded)
        {
            admobManager.ShowRewardedAd();
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show("rewardedVideo", options);
        }
    }

    public void ShowInter()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            GiveReward();
        }
    }

    public void GiveReward()
    {
        FindObjectOfType<SceneController>().RecieveSecondChance();
    }
}
