/*
 * Runs the game flow around the player: start and restart, pause, game over with a one-time
 * rewarded second chance, the sound and HDR buttons, ad setup, and a double back press to quit.
 * Static flags isreset, isMute and useHDR outlive scene reloads, so a reloaded scene skips the
 * start screen and restores its button states. Update advances the timers for the quit window, the
 * second-chance countdown and the unDead window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.PostProcessing;

public class SceneController : MonoBehaviour
{
    public string rate_id_android = "com.evranix.colorhit";
    public bool isPlay;
    public bool isGameOver = false;
    public GameObject UiGameStart;
    public GameObject player;
    /// <summary>
    /// Set by the first PlayGame; the Awake of a reloaded scene then starts play at once.
    /// </summary>
    static bool isreset;
    public GameObject UigameOver;
    public GameObject scoreObject;
    public GameObject UiButton;
    public GameObject secondChanceObj;
    /// <summary>
    /// Seconds left in which a second back press quits. It counts in scaled time, so at a 0.8 time
    /// scale the 2 seconds last 2.5 real seconds.
    /// </summary>
    float delayShowMss = 2f;
    public static bool isMute;
    public GameObject btn_sound;
    public Sprite[] SpriteSound;
    public GameObject btn_hdr;
    public Sprite[] SpriteHdr;


    bool isPause;
    bool quitBool;

    GameObject ads;
    AdsManager adManager;
    AdmobLoadAds admobManager;

    bool isShowSecondChance;
    float timeDelaySecondChance;
    bool isRewardWatched;

    public GameObject lastWing;
    public bool unDead;
    float timeUndead;
    static bool useHDR;
    void Awake()
    {
        ads = GameObject.Find("AdsManager");
        adManager = ads.GetComponent<AdsManager>();
        admobManager = ads.GetComponent<AdmobLoadAds>();

        scoreObject.SetActive(false);
        UigameOver.SetActive(false);
        if (isreset)
        {

            PlayAgain();

        }
        DefaultSound();
        Resources.UnloadUnusedAssets();
        ActiveAds();

    }

    private void Start()
    {
        DetectError();
        HDRMode(true);
    }

    void DetectError()
    {
        // More than two loaded scenes is treated as an error, and scene 0 is loaded alone.
        if (SceneManager.sceneCount > 2)
        {
            print("error");
            SceneManager.LoadScene(0);
        }

    }
    /// <summary>
    /// Only with network access: enables the ad manager if it is off, otherwise asks it for a
    /// rewarded ad.
    /// </summary>
    void ActiveAds()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            if (!ads.GetComponent<AdsManager>().isActiveAndEnabled)
            {
                ads.GetComponent<AdsManager>().enabled = true;
            }
            else
            {
                adManager.RewairdRequest();
            }
        }
    }
    private void Update()
    {
        if (!isPlay || isGameOver)
        {
            QuitGame();
        }
        DelayCloseSecondChance();
        UndeadDelay();
    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=" + rate_id_android);
    }
    /// <summary>
    /// The first back press shows a toast and arms quitBool for 2 seconds; a second press inside
    /// that window quits. This only runs while not playing or after game over.
    /// </summary>
    void QuitGame()
    {
        if (isPlay && !isGameOver)
            return;
        delayShowMss = delayShowMss - Time.deltaTime;
        if (delayShowMss < 0)
        {
            quitBool = false;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (quitBool)
            {
                Application.Quit();
                print("App quit");
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("Press back again to quit", false);
                delayShowMss = 2f;
                quitBool = true;
            }

        }
    }

    /// <summary>
    /// The first call stops time; the next resumes it.
    /// </summary>
    public void Pause()
    {
        if (!isPause)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
        isPause = !isPause;
    }

    public void ShowReward()
    {
        adManager.ShowReward();
    }

    public void LeaderBoard()
    {
        ToastPlugin.ToastHelper.ShowToast("Comming Soon!", false);
    }

    /// <summary>
    /// Offers the second chance at most once per scene load, and only when a rewarded ad is ready
    /// from either source.
    /// </summary>
    bool detectSecondChance()
    {
        if (!isShowSecondChance)
        {
            if (admobManager.admobRewardLoaded || Advertisement.IsReady("rewardedVideo"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// unDead stays true until timeUndead, set to 4 by RecieveSecondChance, counts below zero.
    /// </summary>
    void UndeadDelay()
    {
        timeUndead = timeUndead - Time.deltaTime;
        if (timeUndead < 0)
        {
            unDead = false;
        }
    }

    void ShowSecondChance()
    {
        secondChanceObj.SetActive(true);
        isShowSecondChance = true;
        timeDelaySecondChance = 5f;
    }

    /// <summary>
    /// While the offer is shown, counts 5 seconds down and drains child 1's fill bar; for example,
    /// 2.5 seconds left gives 0.5. At zero the offer closes into GameOver, which then ends the
    /// game.
    /// </summary>
    void DelayCloseSecondChance()
    {
        if (secondChanceObj.activeSelf)
        {
            timeDelaySecondChance = timeDelaySecondChance - Time.deltaTime;
            secondChanceObj.transform.GetChild(1).GetComponent<Image>().fillAmount = timeDelaySecondChance / 5f;
            if (timeDelaySecondChance < 0f)
            {
                CloseSecondChance();
            }

        }
    }

    public void CloseSecondChance()
    {
        secondChanceObj.SetActive(false);
        GameOver();
    }

    /// <summary>
    /// Revives the player: hides lastWing, restores physics and child 0, fires the Undead trigger
    /// and grants 4 seconds of unDead. isRewardWatched then skips the interstitial on the next
    /// restart.
    /// </summary>
    public void RecieveSecondChance()
    {
        lastWing.SetActive(false);
        secondChanceObj.SetActive(false);
        isRewardWatched = true;
        timeUndead = 4f;
        unDead = true;
        player.GetComponent<Rigidbody>().isKinematic = false;
        player.transform.GetChild(0).gameObject.SetActive(true);
        player.GetComponent<Animator>().SetTrigger("Undead");
    }
    /// <summary>
    /// The first call with an ad ready only shows the offer; later calls show the score, high score
    /// and buttons.
    /// </summary>
    public void GameOver()
    {
        if (detectSecondChance())
        {
            ShowSecondChance();
        }
        else
        {
            isGameOver = true;
            scoreObject.SetActive(true);
            UigameOver.SetActive(true);
            GameObject g = UigameOver.transform.GetChild(1).gameObject;
            GetComponent<ScoreManager>().SetTextHighScore(g);
            UiButton.SetActive(true);
        }
    }

    /// <summary>
    /// After a first game, shows an interstitial unless a reward was watched, loads scene 1
    /// additively and unloads scene 1 asynchronously. A reloaded scene's Awake sees isreset and
    /// starts play.
    /// </summary>
    public void PlayGame()
    {
        if (isreset)
        {
            if (!isRewardWatched)
            {
                adManager.ShowInter();
            }
            SceneManager.LoadScene(1, LoadSceneMode.Additive);
            SceneManager.UnloadSceneAsync(1);
        }
        PlayAgain();
        isreset = true;
    }
    void PlayAgain()
    {
        scoreObject.SetActive(true);
        UiGameStart.SetActive(false);
        UiButton.SetActive(false);
        isPlay = true;
        player.GetComponent<Rigidbody>().isKinematic = false;
    }


    /// <summary>
    /// Sprite 1 means sound on and sprite 0 means muted. ChangeSound shows the sprite for the new
    /// state before flipping isMute.
    /// </summary>
    void DefaultSound()
    {
        if (!isMute)
        {

            btn_sound.GetComponent<Image>().sprite = SpriteSound[1];
        }
        else
        {
            btn_sound.GetComponent<Image>().sprite = SpriteSound[0];
        }
    }
    public void ChangeSound()
    {
        if (!isMute)
        {

            btn_sound.GetComponent<Image>().sprite = SpriteSound[0];
        }
        else
        {
            btn_sound.GetComponent<Image>().sprite = SpriteSound[1];
        }
        isMute = !isMute;
    }

    /// <summary>
    /// With isStart, the saved useHDR is applied without change. Otherwise the other state is
    /// applied, with a lag warning when turning on, and the flag flips. HDR on enables
    /// post-processing at time scale 0.8; off disables it at 1.
    /// </summary>
    public void HDRMode(bool isStart)
    {
        if (isStart)
        {
            if (!useHDR)
            {
                btn_hdr.GetComponent<Image>().sprite = SpriteHdr[0];
                Camera.main.GetComponent<PostProcessingBehaviour>().enabled = false;
                Time.timeScale = 1;
            }
            else
            {
                btn_hdr.GetComponent<Image>().sprite = SpriteHdr[1];
                Camera.main.GetComponent<PostProcessingBehaviour>().enabled = true;
                Time.timeScale = 0.8f;
            }
        }
        else
        {
            if (!useHDR)
            {
                btn_hdr.GetComponent<Image>().sprite = SpriteHdr[1];
                Camera.main.GetComponent<PostProcessingBehaviour>().enabled = true;
                Time.timeScale = 0.8f;
                ToastPlugin.ToastHelper.ShowToast("Warning! Using HDR can cause lag", false);
            }
            else
            {
                btn_hdr.GetComponent<Image>().sprite = SpriteHdr[0];
                Camera.main.GetComponent<PostProcessingBehaviour>().enabled = false;
                Time.timeScale = 1;
            }
            useHDR = !useHDR;
        }

        print(useHDR);
    }
}
