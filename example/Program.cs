using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine player's part for the game's scripts on the stand-ins in stubs/: loads the
/// scenes, runs frames at 60 a second with the physics' part, and reads one command a line.
/// </summary>
public static class Program
{
    const float Step = 1f / 60f;
    static int frame;

    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// Loads scene 0, which loads the game, scene 1.
    /// </summary>
    public static void Start()
    {
        frame = 0;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frames(2);
    }

    /// <summary>
    /// "N [key ...]" runs N frames holding those keys; "back" presses Escape for a frame; "drag DX"
    /// moves a touch DX pixels for a frame; a button's name calls what the button calls.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        SceneController game = Scenes.controller;
        try
        {
            switch (words[0])
            {
                case "back":
                    Input.pressed.Add(KeyCode.Escape.ToString());
                    Frames(1);
                    break;
                case "drag":
                    Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(float.Parse(words[1]), 0) });
                    Frames(1);
                    break;
                case "PlayGame": game.PlayGame(); break;
                case "Pause": game.Pause(); break;
                case "ShowReward": game.ShowReward(); break;
                case "CloseSecondChance": game.CloseSecondChance(); break;
                case "ChangeSound": game.ChangeSound(); break;
                case "HDR": game.HDRMode(false); break;
                case "RateUs": game.RateUs(); break;
                case "LeaderBoard": game.LeaderBoard(); break;
                default:
                    Input.held.UnionWith(words.Skip(1));
                    Frames(int.Parse(words[0]));
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
        Input.held.Clear();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.hasQuit; i++)
        {
            GameObject player = Scenes.player;
            float z = player ? player.transform.localPosition.z : 0;
            Engine.Frame(Step);
            frame++;
            Input.pressed.Clear();
            Input.touches.Clear();
            if (player && player == Scenes.player)
                Cross(z, player.transform.localPosition.z);
        }
    }

    /// <summary>
    /// The physics' part: a ring whose z the player passed this frame sends the ball into the shown
    /// segment under it, then into the pickup and the miss marker when shown.
    /// </summary>
    static void Cross(float from, float to)
    {
        for (int i = 0; i < Scenes.enviroment.transform.childCount; i++)
        {
            Transform ring = Scenes.enviroment.transform.GetChild(i);
            if (from >= ring.localPosition.z || to < ring.localPosition.z)
                continue;
            foreach (Transform t in new[] { ring.GetChild(0).GetChild(Under(ring)), ring.GetChild(4), ring.GetChild(3) })
            {
                if (t.gameObject.activeInHierarchy)
                    Engine.Trigger(Scenes.ball, t.GetComponent<Collider>());
            }
        }
    }

    /// <summary>
    /// Segment i spans 24 degrees from the rotation of the ring's child 0 plus 24 x i; the ball sits
    /// at the player's rotation.
    /// </summary>
    public static int Under(Transform ring)
    {
        float angle = Scenes.player.transform.localRotation.eulerAngles.z - ring.GetChild(0).localRotation.eulerAngles.z;
        return (int)((angle + 360) % 360 / 24) % 15;
    }

    /// <summary>
    /// The nearest ring ahead of the player.
    /// </summary>
    public static Transform NextRing()
    {
        float z = Scenes.player.transform.localPosition.z;
        return Enumerable.Range(0, Scenes.enviroment.transform.childCount).Select(Scenes.enviroment.transform.GetChild)
            .Where(r => r.localPosition.z > z).OrderBy(r => r.localPosition.z).FirstOrDefault();
    }

    /// <summary>
    /// A ring's segments: the color digit, a to e for a combo segment of color 0 to 4, '.' hidden;
    /// or its pickup's color.
    /// </summary>
    public static string Layout(Transform ring)
    {
        if (ring.GetChild(4).gameObject.activeSelf)
            return "pickup " + ring.GetChild(4).GetComponent<WingController>().value;
        Transform segments = ring.GetChild(0);
        return new string(Enumerable.Range(0, segments.childCount).Select(segments.GetChild).Select(s =>
        {
            WingController wing = s.GetComponent<WingController>();
            return !s.gameObject.activeSelf ? '.' : (char)((wing.isComboo ? 'a' : '0') + wing.value);
        }).ToArray()) + (ring.GetChild(3).gameObject.activeSelf ? " miss" : "");
    }

    public static string Status()
    {
        SceneController game = Scenes.controller;
        Transform player = Scenes.player.transform, ring = NextRing();
        string state = game.secondChanceObj.activeSelf ? "second chance " + game.secondChanceObj.transform.GetChild(1).GetComponent<Image>().fillAmount.ToString("0.00")
            : game.UigameOver.activeSelf ? "game over, " + game.UigameOver.transform.GetChild(1).GetComponent<Text>().text
            : game.UiGameStart.activeSelf ? "menu" : "playing";
        return string.Format("frame {0} | z {1:0.0} rot {2:0} | camera z {3:0.0} | score {4} | ball {5} | next {6} under {7} | {8} | time {9} | mute {10} | {11} | wheel {12:0.00}",
            frame, player.localPosition.z, player.localRotation.eulerAngles.z, Scenes.mainCamera.transform.localPosition.z,
            Scenes.score.score, Scenes.ball.GetComponent<BallController>().ballValue,
            ring == null ? "none" : string.Format("z {0:0} {1}", ring.localPosition.z, Layout(ring)), ring == null ? "-" : Under(ring).ToString(),
            state, Time.timeScale, SceneController.isMute, GUI.text, Scenes.wheelMaterial.GetFloat("_MotionAmount"));
    }
}
