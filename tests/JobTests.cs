/*
 * Plays the game through GameTest's Run, Until, Pass and Crash helpers and checks scenes, UI
 * objects, materials, PlayerPrefs and the console lines the run writes. xUnit makes a new instance
 * for each test, so each starts from the restart in the GameTest constructor, with an empty
 * PlayerPrefs file and random seed 3. Ring colors, and so the step and pass counts below, repeat
 * from run to run. The captured output builds up over the whole test, so Contains and
 * DoesNotContain see everything printed since the test began.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of ../shared/JOBS.md, run as the example runs it.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Buttons show their state by sprite name, so the sound and HDR tests read states such as
    /// "sound on" or "hdr on" from here.
    /// </summary>
    static string Sprite(GameObject button) => button.GetComponent<Image>().sprite.name;

    [Fact]
    public void Launch_LoadsBothScenesStartsAdsAndLaysFiveRingsOpeningInTheBallsColor()
    {
        Run("1");
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.True(GameObject.Find("AdsManager").GetComponent<AdsManager>().isActiveAndEnabled);
        Assert.True(GameObject.Find("AdsManager").GetComponent<AdmobLoadAds>().admobRewardLoaded);
        Assert.True(Game.UiGameStart.activeSelf);
        Assert.False(Game.scoreObject.activeSelf || Game.UigameOver.activeSelf);
        Assert.Equal("sound on", Sprite(Game.btn_sound));
        // HDR starts off because Restart clears useHDR, so the camera's post-processing component
        // is disabled.
        Assert.False(Camera.main.GetComponent<PostProcessingBehaviour>().enabled);
        Assert.Same(Scenes.controller.GetComponent<GameManager>().wingMat[Ball.ballValue], Scenes.ball.GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Equal(5, Scenes.enviroment.transform.childCount);
        // Only the first three of the five rings are checked: each of their 15 segments must be
        // inactive or of the ball's value, and each ring's child 3 must be inactive.
        foreach (Transform ring in Enumerable.Range(0, 3).Select(Scenes.enviroment.transform.GetChild))
        {
            Assert.All(Enumerable.Range(0, 15).Select(ring.GetChild(0).GetChild), s => Assert.True(Right(s)));
            Assert.False(ring.GetChild(3).gameObject.activeSelf);
        }
    }

    [Fact]
    public void Play_ReleasesThePlayerAndTheCameraFollows()
    {
        Run("PlayGame");
        Assert.False(Game.UiGameStart.activeSelf || Game.UiButton.activeSelf);
        Assert.True(Game.scoreObject.activeSelf);
        Run("5");
        Assert.Equal(-22, Scenes.mainCamera.transform.localPosition.z);
        Run("20");
        Assert.True(Player.localPosition.z > -3);
        // Once the player is moving, the camera trails it by 12 units of z, compared to three
        // decimals.
        Assert.Equal(Player.localPosition.z - 12, Scenes.mainCamera.transform.localPosition.z, 3);
        // 40 units a second at the example's 60 frames a second, as at any frame rate.
        float z = Player.localPosition.z;
        Run("60");
        Assert.InRange(Player.localPosition.z - z, 39, 41);
    }

    [Fact]
    public void Steer_KeysTurn200DegreesASecondAndADragDxOver18()
    {
        Run("PlayGame", "1", "30 a");
        // At 200 degrees a second, 30 frames at 60 a second are half a second, which gives 100.
        Assert.Equal(100, Player.localRotation.eulerAngles.z, 2);
        // Six frames at 60 a second hold five fixed steps; each frame's drag counts once.
        Run("30 d", "drag 18", "drag 18", "drag 18", "drag 18", "drag 18", "drag 18");
        // The 60 is the net of "30 d" and the six drags; eulerAngles are wrapped into 0..360, so a
        // net turn below zero would read near 360, not as a negative.
        Assert.Equal(60, Player.localRotation.eulerAngles.z, 2);
    }

    [Fact]
    public void Track_LaysARingForEachPassedAndRecyclesThoseBehind()
    {
        Run("PlayGame");
        for (int i = 0; i < 45; i++)
            Pass(Right);
        Run("20");
        Assert.False(Game.isGameOver || Game.secondChanceObj.activeSelf);
        Transform track = Scenes.enviroment.transform, pool = GameObject.Find("wingPool").transform;
        // The rings number 15 in all, split between the track and the wingPool object.
        Assert.Equal(15, track.childCount + pool.childCount);
        // After the last pass and 20 more steps, four rings lie ahead of the player and none of
        // the rest is more than 5 units behind it.
        Assert.Equal(4, Enumerable.Range(0, track.childCount).Count(i => track.GetChild(i).localPosition.z > Player.localPosition.z));
        Assert.All(Enumerable.Range(0, track.childCount).Select(track.GetChild), r => Assert.True(Player.localPosition.z - r.localPosition.z <= 5));
        foreach (Transform ring in Enumerable.Range(0, pool.childCount).Select(pool.GetChild))
        {
            // A pooled ring is inactive, with children 3 and 4 off, isPass cleared, and all 15
            // segments active and not combo, ready to be laid again.
            Assert.False(ring.gameObject.activeSelf || ring.GetChild(3).gameObject.activeSelf || ring.GetChild(4).gameObject.activeSelf);
            Assert.False(ring.GetComponent<WingParentCreate>().isPass);
            Assert.All(Enumerable.Range(0, 15).Select(ring.GetChild(0).GetChild), s => Assert.True(s.gameObject.activeSelf && !s.GetComponent<WingController>().isComboo));
        }
        // With this seed every combo roll misses until segment 14, shown in the upcoming color; its
        // combo partner is segment 0, as the ring is closed.
        UnityEngine.Random.InitState(326463);
        Scenes.controller.GetComponent<GameManager>().setColorForWing(pool.GetChild(0).gameObject);
        Transform segments = pool.GetChild(0).GetChild(0);
        Assert.True(segments.GetChild(14).GetComponent<WingController>().isComboo && segments.GetChild(0).GetComponent<WingController>().isComboo);
    }

    [Fact]
    public void Score_ARingOfTheBallsColorGivesTheGainWithSoundAndAnimation()
    {
        Run("PlayGame");
        // The first rings hold only the ball's value, as the launch test checks, so any active
        // segment scores here.
        Pass(s => s.gameObject.activeSelf);
        Assert.Equal(1, Scenes.score.score);
        Assert.Equal("+ 1", Scenes.score.scoreAnimation.transform.GetChild(0).GetComponent<Text>().text);
        Assert.Contains("[animation] scoreAnimation eat", Out);
        Assert.Contains("[sound] hit", Out);
    }

    [Fact]
    public void ColorSwitch_APickupGivesTheBallItsColor()
    {
        Run("PlayGame");
        int first = Ball.ballValue;
        for (int i = 0; i < 40 && Ball.ballValue == first; i++)
            Pass(Right);
        Material wing = Scenes.controller.GetComponent<GameManager>().wingMat[Ball.ballValue];
        Assert.Same(wing, Scenes.ball.GetComponent<MeshRenderer>().sharedMaterial);
        // Only the green channel of the trail's start color is compared with the wing color.
        Assert.Equal(wing.color.g, Scenes.ball.transform.GetChild(0).GetComponent<TrailRenderer>().startColor.g);
        Assert.Equal(wing.color, Scenes.ball.transform.GetChild(1).GetComponent<ParticleSystemRenderer>().sharedMaterial.GetColor("_TintColor"));
        Assert.Equal(wing.color, Player.GetChild(2).GetChild(1).GetComponent<ParticleSystemRenderer>().sharedMaterial.GetColor("_TintColor"));
        Assert.Contains("[sound] color", Out);
    }

    [Fact]
    public void GameOver_OffersTheSecondChanceThenEndsWithTheHighScore()
    {
        Run("PlayGame");
        Crash();
        Assert.False(Scenes.ball.activeSelf);
        Assert.True(Scenes.player.GetComponent<Rigidbody>().isKinematic);
        Assert.Contains("[effect] gameOverEffect", Out);
        Assert.Contains("[sound] gameover", Out);
        Assert.True(Game.secondChanceObj.activeSelf);
        Run("150");
        // After 150 more steps the countdown image is about half filled (compared after rounding
        // to one decimal), and 152 steps later the offer has closed on its own.
        Assert.Equal(0.5f, Game.secondChanceObj.transform.GetChild(1).GetComponent<Image>().fillAmount, 1);
        Run("152");
        Assert.False(Game.secondChanceObj.activeSelf);
        Assert.True(Game.isGameOver && Game.UigameOver.activeSelf && Game.UiButton.activeSelf && Game.scoreObject.activeSelf);
        // PlayerPrefs starts empty in each test, so the high score shown is this run's own score.
        Assert.Equal("HIGH : " + Scenes.score.score, Game.UigameOver.transform.GetChild(1).GetComponent<Text>().text);
    }

    [Fact]
    public void SecondChance_ARewardRevivesOnceAScene()
    {
        Run("PlayGame");
        Crash();
        GameObject lastWing = Game.lastWing;
        Run("ShowReward");
        Assert.Contains("[ad] AdMob rewarded", Out);
        Assert.False(lastWing.activeSelf);
        Assert.True(Scenes.ball.activeSelf && Game.unDead);
        Assert.False(Scenes.player.GetComponent<Rigidbody>().isKinematic || Game.secondChanceObj.activeSelf);
        Assert.Contains("[animation] player Undead", Out);
        Run("250");
        // The second crash ends in game over with no offer, as a reward revives only once a scene.
        Crash();
        Assert.True(Game.isGameOver);
        Assert.False(Game.secondChanceObj.activeSelf);
        Run("PlayGame");
        // No interstitial line appears when a game whose reward was used is replayed, unlike the
        // replay after the offer is closed.
        Assert.DoesNotContain("[ad] video", Out);
    }

    [Fact]
    public void Replay_ShowsAnInterstitialAndANewScenePlaysAtOnce()
    {
        Run("PlayGame");
        Crash();
        Run("CloseSecondChance", "PlayGame", "1");
        Assert.Contains("[ad] video", Out);
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.False(Game.isGameOver || Game.UiGameStart.activeSelf);
        Assert.Equal(0, Scenes.score.score);
        // The new scene skips the start screen, so the player is past z = -10 after 30 steps with
        // no further PlayGame.
        Run("30");
        Assert.True(Player.localPosition.z > -10);
    }

    [Fact]
    public void HighScore_IsSavedAndSurvivesARestart()
    {
        Run("PlayGame");
        for (int i = 0; i < 8; i++)
            Pass(s => s.gameObject.activeSelf && Right(s));
        int best = Scenes.score.score;
        // The high score is saved while the game runs, before any game over.
        Assert.Equal(best, PlayerPrefs.GetInt("high_score"));
        // Restart keeps the PlayerPrefs file, so the next game over shows the old best, which this
        // run's lower score cannot replace.
        Restart();
        Run("PlayGame");
        Crash();
        Run("CloseSecondChance");
        Assert.True(Scenes.score.score < best);
        Assert.Equal("HIGH : " + best, Game.UigameOver.transform.GetChild(1).GetComponent<Text>().text);
    }

    [Fact]
    public void Sound_MuteSilencesClipsAndHoldsOverAReplay()
    {
        Run("ChangeSound", "PlayGame");
        Assert.Equal("sound off", Sprite(Game.btn_sound));
        Crash();
        Assert.DoesNotContain("[sound]", Out);
        Run("CloseSecondChance", "PlayGame", "1");
        Assert.True(SceneController.isMute);
        Assert.Equal("sound off", Sprite(Game.btn_sound));
        Run("ChangeSound");
        Assert.Equal("sound on", Sprite(Game.btn_sound));
    }

    [Fact]
    public void Hdr_FlipsPostProcessingAndTimeAndHoldsOverAReplay()
    {
        Run("HDR");
        Assert.True(Camera.main.GetComponent<PostProcessingBehaviour>().enabled);
        Assert.Equal(0.8f, Time.timeScale);
        Assert.Equal("hdr on", Sprite(Game.btn_hdr));
        Assert.Contains("[toast] Warning! Using HDR can cause lag", Out);
        Run("PlayGame");
        Crash();
        Run("CloseSecondChance", "PlayGame", "1");
        Assert.True(Camera.main.GetComponent<PostProcessingBehaviour>().enabled);
        Assert.Equal(0.8f, Time.timeScale);
        Run("HDR");
        Assert.False(Camera.main.GetComponent<PostProcessingBehaviour>().enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Pause_StopsTimeAndTheNextCallResumes()
    {
        // Pause sets the time scale to 0, so 30 steps leave the player where it was; the second
        // Pause brings the scale back to 1.
        Run("PlayGame", "10", "Pause");
        float z = Player.localPosition.z;
        Run("30");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(z, Player.localPosition.z);
        Run("Pause", "2");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Player.localPosition.z > z);
    }

    [Fact]
    public void BackToQuit_ASecondEscapeWithinTwoSecondsQuitsAndLaterAsksAgain()
    {
        Run("back");
        Assert.Contains("[toast] Press back again to quit", Out);
        // The 121 steps before the second back are over two seconds at 60 a second, so it asks
        // again; the third back, 60 steps later, falls within the window and quits.
        Run("121", "back");
        Assert.False(Application.hasQuit);
        // Split gives one more piece than there are matches, so three pieces mean the toast was
        // shown twice.
        Assert.Equal(2, Out.Split("Press back again").Length - 1);
        Run("60", "back");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void RateUsAndLeaderBoard_OpenTheStoreAndToast()
    {
        Run("RateUs", "LeaderBoard");
        Assert.Contains("[open] market://details?id=" + Game.rate_id_android, Out);
        Assert.Contains("[toast] Comming Soon!", Out);
    }

    [Fact]
    public void ExtraScene_LoadsSceneZeroAndTheGameComesBack()
    {
        Run("PlayGame");
        Crash();
        Run("CloseSecondChance", "PlayGame", "PlayGame", "1");
        Assert.Equal(3, SceneManager.sceneCount);
        Run("3");
        Assert.Contains("error", Out);
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.False(Game.UiGameStart.activeSelf || Game.isGameOver);
        Run("30");
        Assert.True(Player.localPosition.z > -10);
    }

    [Fact]
    public void Fps_DrawsTheSmoothedFrameTime()
    {
        // The constructor's start has already drawn a label: 1.7 ms is 1000 / 600, rounded.
        Assert.Equal("1.7 ms (600 fps)", GUI.text);
        Run("100");
        Assert.Equal(300, Application.targetFrameRate);
        Assert.Equal("16.7 ms (60 fps)", GUI.text);
        // The font is 2 percent of the screen height: 1920 * 2 / 100 = 38 in whole numbers.
        Assert.Equal(Screen.height * 2 / 100, GUI.style.fontSize);
    }

    [Fact]
    public void Wheel_SpeedSetsTheClampedMotionAmount()
    {
        Run("60 UpArrow");
        // After 60 steps of UpArrow the amount is 0.2, 60 more reach the 0.25 limit, and 240 steps
        // of DownArrow reach -0.25.
        Assert.Equal(0.2f, Scenes.wheelMaterial.GetFloat("_MotionAmount"), 3);
        Run("60 UpArrow");
        Assert.Equal(0.25f, Scenes.wheelMaterial.GetFloat("_MotionAmount"));
        Run("240 DownArrow");
        Assert.Equal(-0.25f, Scenes.wheelMaterial.GetFloat("_MotionAmount"));
    }

    [Fact]
    public void MaterialFactory_KeepsOneNamedMaterialPerShaderUntilDisposed()
    {
        Shader.build.Add("Hidden/Post FX/Uber Shader");
        MaterialFactory factory = new MaterialFactory();
        Material uber = factory.Get("Hidden/Post FX/Uber Shader");
        Assert.Equal("PostFX - Uber Shader", uber.name);
        Assert.Same(uber, factory.Get("Hidden/Post FX/Uber Shader"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
        factory.Dispose();
        // A material converted to bool reads false once destroyed, so Dispose destroyed it, and
        // the next Get makes a new one.
        Assert.False(uber);
        Material again = factory.Get("Hidden/Post FX/Uber Shader");
        Assert.NotSame(uber, again);
        Assert.True(again);
    }
}
