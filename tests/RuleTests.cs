/*
 * Calls parts of the game directly to check the rules under the jobs: ScoreManager.setTextUi for
 * the gain, Engine.Trigger to put the ball into a chosen segment, and
 * AdmobLoadAds.admobRewardLoaded to force the fallback reward.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on. Rings ahead stay passable and come back clean from the pool (the
/// track test); mute, HDR and the high score hold over a replay or a restart (their job tests).
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Gain_CombosRaiseItAMissResetsItAndARingScoresOnce()
    {
        ScoreManager score = Scenes.score;
        score.setTextUi(true, false, false);
        score.setTextUi(true, false, false);
        score.setTextUi(true, false, false);
        // Three calls with (true, false, false) add 2, then 3, then 4; after the miss call, a call
        // with (false, false, false) adds 1, making 10.
        Assert.Equal(2 + 3 + 4, score.score);
        score.setTextUi(false, true, true);
        Assert.Contains("[animation] missComboo miss", Out);
        score.setTextUi(false, false, false);
        Assert.Equal(10, score.score);

        Run("PlayGame");
        Transform segments = Scenes.enviroment.transform.GetChild(0).GetChild(0);
        Engine.Trigger(Scenes.ball, segments.GetChild(0).GetComponent<Collider>());
        Engine.Trigger(Scenes.ball, segments.GetChild(1).GetComponent<Collider>());
        // Two segments of one ring give a single point, taking the score from 10 to 11, and the
        // segment hit is deactivated.
        Assert.Equal(11, score.score);
        Assert.False(segments.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void SecondChance_IsNotOfferedWithoutANetwork()
    {
        // Restart without a network turns the ads manager off, so a crash ends the game at once.
        Restart(false);
        Run("PlayGame");
        Crash();
        Assert.True(Game.isGameOver);
        Assert.False(GameObject.Find("AdsManager").GetComponent<AdsManager>().enabled);
    }

    [Fact]
    public void SecondChance_UnDeadIgnoresAWrongColorForFourSecondsOnly()
    {
        Run("PlayGame");
        Crash();
        Collider wrong = Enumerable.Range(0, 15).Select(Game.lastWing.transform.GetChild(0).GetChild)
            .First(s => s.GetComponent<WingController>().value != Ball.ballValue).GetComponent<Collider>();
        // At 234 steps after the reward the wrong color is ignored; 12 more make 246, past four
        // seconds at 60 a second, and the same segment then ends the game.
        Run("ShowReward", "234");
        Engine.Trigger(Scenes.ball, wrong);
        Assert.True(Scenes.ball.activeSelf);
        Run("12");
        Engine.Trigger(Scenes.ball, wrong);
        Assert.True(Game.isGameOver);
    }

    [Fact]
    public void Reward_FallsBackToTheAdNetworkWhenAdMobHasNone()
    {
        Run("PlayGame");
        Crash();
        GameObject.Find("AdsManager").GetComponent<AdmobLoadAds>().admobRewardLoaded = false;
        Run("ShowReward");
        Assert.Contains("[ad] rewardedVideo", Out);
        Assert.True(Scenes.ball.activeSelf);
    }
}
