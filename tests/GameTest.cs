using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and SceneController keep their state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine and runs the example's scenes and frames, reading what
/// the run writes.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        File.Delete(PlayerPrefs.path);
        Console.SetOut(output);
        Restart();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    protected static SceneController Game => Scenes.controller;
    protected static BallController Ball => Scenes.ball.GetComponent<BallController>();
    protected static Transform Player => Scenes.player.transform;
    protected string Out => output.ToString();

    /// <summary>
    /// A fresh start of the program, its PlayerPrefs file kept.
    /// </summary>
    protected static void Restart(bool network = true)
    {
        Engine.Reset();
        foreach (string name in new[] { "isreset", "isMute", "useHDR" })
            typeof(SceneController).GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, false);
        if (!network)
            Application.internetReachability = NetworkReachability.NotReachable;
        UnityEngine.Random.InitState(3);
        Program.Start();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    protected static void Until(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
            Run("1");
        Assert.True(done());
    }

    protected static bool Right(Transform segment) => !segment.gameObject.activeInHierarchy || segment.GetComponent<WingController>().value == Ball.ballValue;
    protected static bool Wrong(Transform segment) => !Right(segment);

    /// <summary>
    /// Flies to the next ring, turns the player over the first segment that is wanted, when there is
    /// one, and flies through.
    /// </summary>
    protected static void Pass(Func<Transform, bool> wanted)
    {
        Transform ring = Program.NextRing(), segments = ring.GetChild(0);
        Until(() => Player.localPosition.z > ring.localPosition.z - 1);
        int i = Enumerable.Range(0, 15).FirstOrDefault(k => wanted(segments.GetChild(k)), -1);
        if (i >= 0)
            Player.localRotation = Quaternion.Euler(0, 0, segments.localRotation.eulerAngles.z + 24 * i + 12);
        Until(() => Player.localPosition.z >= ring.localPosition.z);
    }

    protected static void Crash()
    {
        for (int i = 0; i < 20 && !Game.secondChanceObj.activeSelf && !Game.isGameOver; i++)
            Pass(Wrong);
        Assert.True(Game.secondChanceObj.activeSelf || Game.isGameOver);
    }
}
