/*
 * Builds the game's two scenes in code so the host needs no scene files. Register makes the ring
 * prefab once and puts BuildAds and BuildGame under build indexes 0 and 1. BuildAds then queues
 * scene 1 on top of itself. BuildGame wires the scripts' fields directly, using Set for private
 * ones, and leaves the player, ball, environment, camera, controller, score and wheel material in
 * static fields. Program's physics step and status line read the scene through those fields.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, laid out as the scripts read them, in place of scene files. Art is a blank
/// placeholder: a material is a color, a sprite or a clip a name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Materials makes one material per entry in this order, so in every material set index 0 is
    /// red, 1 yellow, 2 green, 3 blue and 4 magenta.
    /// </summary>
    static readonly Color[] colors =
    {
        new Color(1, 0, 0, 1), new Color(1, 1, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1), new Color(1, 0, 1, 1)
    };

    /// <summary>
    /// Register builds this outside any scene load, while SceneManager.building is null, so it is
    /// an asset: it is kept out of GameObject.all and gets no messages.
    /// </summary>
    static GameObject ring;

    // The last scene 1 built, for the host's physics part and status line.
    public static GameObject player, ball, enviroment, mainCamera;
    public static SceneController controller;
    public static ScoreManager score;
    public static Material wheelMaterial;

    /// <summary>
    /// This must run before the first frame after SceneManager.LoadScene(0), because the builders
    /// are looked up only when that frame runs the pending load.
    /// </summary>
    public static void Register()
    {
        ring = Ring();
        SceneManager.builders[0] = BuildAds;
        SceneManager.builders[1] = BuildGame;
    }

    static void BuildAds()
    {
        GameObject ads = new GameObject("AdsManager");
        // Being disabled, it still gets Awake when the scene finishes building, but never OnEnable
        // or Start, so Advertisement.Initialize and the first reward request are not made from
        // here.
        ads.AddComponent<AdsManager>().enabled = false;
        // The additive load below only queues; it runs at the next frame's RunPending, which is
        // why Program.Start runs two frames before scene 1 exists.
        ads.AddComponent<AdmobLoadAds>();
        // Like the game's first scene, it loads the game on top of itself.
        SceneManager.LoadScene(1, LoadSceneMode.Additive);
    }

    static void BuildGame()
    {
        // The ball's scripts come first: GameManager.Start reads the mesh that BallController.Start sets.
        ball = new GameObject("ball");
        // Program.Cross calls Engine.Trigger on this object, so its BallController is what
        // receives OnTriggerEnter for segments, pickups and miss markers.
        ball.AddComponent<BallController>();
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<Collider>();
        Make("trail", ball).AddComponent<TrailRenderer>();
        Make("tail", ball).AddComponent<ParticleSystemRenderer>().sharedMaterial = new Material(null);

        // All five scripts share one object; AdsManager.GiveReward reaches the SceneController
        // here through FindObjectOfType.
        GameObject game = new GameObject("game");
        controller = game.AddComponent<SceneController>();
        AudioController audio = game.AddComponent<AudioController>();
        score = game.AddComponent<ScoreManager>();
        GameManager manager = game.AddComponent<GameManager>();
        game.AddComponent<Fps>();

        player = Make("player", game);
        // The player starts at z -10 and the camera at -22; Program.Cross compares the player's z
        // before and after each frame against each ring's z.
        player.transform.localPosition = new Vector3(0, 0, -10);
        // Engine.Frame moves only non-kinematic bodies by their velocity, so the player's position
        // changes only through the scripts.
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<Animator>();
        // The ball rides under the player, so Program.Under reads the player's rotation as the
        // ball's angle.
        ball.transform.SetParent(player.transform);
        // This gives one particle part under "hit" and two under "hit2".
        Effect("hit", player, 1);
        Effect("hit2", player, 2);
        Make("gameOverEffect", player).AddComponent<ParticleSystem>();

        // The tag is what lets Camera.main find this camera.
        mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.transform.localPosition = new Vector3(0, 0, -22);
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<PostProcessingBehaviour>().enabled = false;
        mainCamera.AddComponent<CameraController>().player = player;

        enviroment = new GameObject("enviroment");
        GameObject pool = new GameObject("wingPool");
        // The pool receives the ring prefab through its private WingParent field.
        Set(pool.AddComponent<CreateWingPool>(), "WingParent", ring);
        manager.enviroment = enviroment;
        manager.wingPool = pool;
        // GameManager's field named ball is given the player object, not the ball object.
        manager.ball = player;
        manager.wingMat = Materials("wing");
        manager.combooWingMat = Materials("combo");
        manager.changeBallColor = Materials("pickup");

        GameObject source = new GameObject("audio");
        source.AddComponent<AudioSource>();
        Set(audio, "audioController", source);
        // The clips are named in this order at indexes 0 to 3.
        Set(audio, "AuClip", new[] { "hit", "combo", "color", "gameover" }.Select(n => new AudioClip { name = n }).ToArray());

        controller.player = player;
        controller.UiGameStart = new GameObject("UiGameStart");
        controller.UiButton = new GameObject("UiButton");
        controller.scoreObject = new GameObject("scoreObject");
        score.scoreText = Make("scoreText", controller.scoreObject);
        score.scoreText.AddComponent<Text>();
        score.scoreAnimation = Make("scoreAnimation", controller.scoreObject);
        score.scoreAnimation.AddComponent<Animator>();
        Make("gain", score.scoreAnimation).AddComponent<Text>();
        score.missComboo = new GameObject("missComboo");
        score.missComboo.AddComponent<Animator>();
        controller.UigameOver = new GameObject("UigameOver");
        // The placeholder title keeps index 0, so the Text that Program.Status reads from
        // GetChild(1) sits at index 1; the second chance bar below relies on the same order.
        Make("title", controller.UigameOver);
        Make("high", controller.UigameOver).AddComponent<Text>();
        controller.secondChanceObj = new GameObject("secondChance");
        Make("title", controller.secondChanceObj);
        Make("bar", controller.secondChanceObj).AddComponent<Image>();
        // It starts hidden; Status reports "second chance" only while it is active.
        controller.secondChanceObj.SetActive(false);
        controller.btn_sound = new GameObject("btn_sound");
        controller.btn_sound.AddComponent<Image>();
        // Index 0 is the off sprite and index 1 the on sprite; the same holds for SpriteHdr.
        controller.SpriteSound = new[] { new Sprite { name = "sound off" }, new Sprite { name = "sound on" } };
        controller.btn_hdr = new GameObject("btn_hdr");
        controller.btn_hdr.AddComponent<Image>();
        controller.SpriteHdr = new[] { new Sprite { name = "hdr off" }, new Sprite { name = "hdr on" } };

        // The post-processing example's wheel.
        GameObject wheel = new GameObject("wheel");
        // This Rigidbody is not kinematic, so Engine.Frame moves the wheel by its velocity on
        // every fixed step.
        wheel.AddComponent<Rigidbody>();
        ExampleWheelController wheelController = wheel.AddComponent<ExampleWheelController>();
        wheelController.acceleration = 20;
        wheelController.motionVectorRenderer = Make("motionVectors", wheel).AddComponent<MeshRenderer>();
        // Program.Status reads _MotionAmount from this material; GetFloat gives 0 until the script
        // sets it.
        wheelMaterial = wheelController.motionVectorRenderer.material = new Material(null);
    }

    /// <summary>
    /// The ring prefab: child 0 holds the 15 segments WingParentCreate makes, children 1 and 2 are
    /// plain, child 3 the miss marker, child 4 the color pickup.
    /// </summary>
    static GameObject Ring()
    {
        GameObject segment = new GameObject("segment") { tag = "wing" };
        segment.AddComponent<WingController>();
        segment.AddComponent<MeshRenderer>();
        segment.AddComponent<Collider>();
        GameObject prefab = new GameObject("ring");
        // WingParentCreate gets the segment prefab through its private Wingprefab field.
        Set(prefab.AddComponent<WingParentCreate>(), "Wingprefab", segment);
        Make("segments", prefab);
        Make("child1", prefab);
        Make("child2", prefab);
        // Both the miss marker and the pickup start inactive; Program.Cross triggers a child only
        // while it is activeInHierarchy.
        GameObject miss = Make("miss", prefab);
        miss.tag = "miss";
        miss.AddComponent<Collider>();
        miss.SetActive(false);
        GameObject pickup = Make("pickup", prefab);
        pickup.tag = "changeballcolor";
        pickup.AddComponent<WingController>();
        pickup.AddComponent<MeshRenderer>();
        pickup.AddComponent<Collider>();
        pickup.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// For example, count 2 gives the parts "hit2.0" and "hit2.1", each with a ParticleSystem and a
    /// renderer carrying a shader-less material.
    /// </summary>
    static void Effect(string name, GameObject parent, int count)
    {
        GameObject effect = Make(name, parent);
        for (int i = 0; i < count; i++)
        {
            GameObject part = Make(name + "." + i, effect);
            part.AddComponent<ParticleSystem>();
            part.AddComponent<ParticleSystemRenderer>().sharedMaterial = new Material(null);
        }
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        // During a build, SetParent's refresh returns early, so the object wakes with the rest of
        // the scene.
        g.transform.SetParent(parent.transform);
        return g;
    }

    static Material[] Materials(string kind)
    {
        // For example, kind "wing" gives "wing 0" through "wing 4", one per color at the same
        // index.
        return colors.Select((c, i) => new Material(null) { name = kind + " " + i, color = c }).ToArray();
    }

    static void Set(object target, string field, object value)
    {
        // GetField looks only at non-public instance fields, so a public or misspelled name makes
        // it return null and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
