// Stand-in for the Unity engine (not the engine itself): scenes, and the host calls with which a
// player program runs frames and delivers the physics engine's trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine; not part of the engine's scripting surface.
    /// </summary>
    public static class Engine
    {
        static float fixedTime;

        /// <summary>
        /// One frame of dt seconds: pending scene loads and unloads, Start, FixedUpdate and physics
        /// once for each fixed step of game time the frame completes, Update, LateUpdate, OnGUI.
        /// </summary>
        public static void Frame(float dt)
        {
            Time.frameTime = dt;
            SceneManager.RunPending();
            foreach (MonoBehaviour b in All<MonoBehaviour>())
            {
                if (b.on && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Time.inFixedStep = true;
                Send("FixedUpdate");
                foreach (Rigidbody r in All<Rigidbody>().Where(r => !r.isKinematic))
                    r.transform.localPosition += r.velocity * Time.deltaTime;
                Time.inFixedStep = false;
            }
            Send("Update");
            Send("LateUpdate");
            Send("OnGUI");
        }

        /// <summary>
        /// The physics engine's message: the target's scripts get OnTriggerEnter(collider).
        /// </summary>
        public static void Trigger(GameObject target, Collider collider)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().Where(b => b.on).ToList())
                b.Send("OnTriggerEnter", collider);
        }

        /// <summary>
        /// Unloads everything and sets the engine's and the services' state back to a fresh start.
        /// </summary>
        public static void Reset()
        {
            SceneManager.pending.Clear();
            fixedTime = 0;
            SceneManager.loaded.ToList().ForEach(SceneManager.Unload);
            Time.timeScale = 1;
            Input.held.Clear();
            Input.pressed.Clear();
            Input.touches.Clear();
            Application.hasQuit = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Advertisement.initialized = false;
        }

        static List<T> All<T>() => GameObject.all.SelectMany(g => g.components).OfType<T>().ToList();

        static void Send(string message)
        {
            foreach (MonoBehaviour b in All<MonoBehaviour>())
            {
                if (b.on && b.started && !b.destroyed)
                    b.Send(message);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>
    /// There are no scene files: the host registers a builder for each build index. A load or an
    /// unload takes effect at the next frame.
    /// </summary>
    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static readonly List<(int index, object scene)> loaded = new List<(int, object)>();
        internal static readonly List<Action> pending = new List<Action>();
        internal static object building;
        internal static object current => building ?? loaded.LastOrDefault().scene;

        public static int sceneCount => loaded.Count;

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);

        /// <summary>
        /// A Single load replaces everything, so it drops what was queued before it.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                pending.Clear();
            pending.Add(() => Load(sceneBuildIndex, mode));
        }

        public static void UnloadSceneAsync(int sceneBuildIndex)
        {
            var scene = loaded.FindLast(s => s.index == sceneBuildIndex);
            pending.Add(() => Unload(scene));
        }

        internal static void RunPending()
        {
            List<Action> now = pending.ToList();
            pending.Clear();
            now.ForEach(a => a());
        }

        static void Load(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                loaded.ToList().ForEach(Unload);
            var scene = (index, new object());
            loaded.Add(scene);
            building = scene.Item2;
            builders[index]();
            building = null;
            foreach (Behaviour b in GameObject.all.Where(g => g.scene == scene.Item2).SelectMany(g => g.components).OfType<Behaviour>().ToList())
                b.Refresh();
        }

        internal static void Unload((int index, object scene) s)
        {
            if (!loaded.Remove(s))
                return;
            foreach (GameObject g in GameObject.all.Where(g => g.scene == s.scene && g.transform.parent == null).ToList())
                Object.Destroy(g);
        }
    }
}
