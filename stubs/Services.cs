// Stand-in for the Unity engine (not the engine itself): time, input, the application, the screen,
// immediate-mode GUI and PlayerPrefs. The host sets input, time and the network each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameTime;
        internal static bool inFixedStep;
        public static float timeScale = 1;
        internal const float fixedDeltaTime = 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameTime * timeScale;
    }

    /// <summary>
    /// The host fills held (keys down), pressed (keys pressed this frame) and touches.
    /// </summary>
    public static class Input
    {
        public static readonly HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public static readonly HashSet<string> pressed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Set by Quit, for the host to end its run.
        /// </summary>
        public static bool hasQuit;

        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            hasQuit = true;
        }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    /// <summary>
    /// Keeps the label last drawn, for the host to show.
    /// </summary>
    public static class GUI
    {
        public static string text;
        public static GUIStyle style;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            GUI.text = text;
            GUI.style = style;
        }
    }

    /// <summary>
    /// Kept in a small file of key=value lines, so that a value survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Read() => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public static int GetInt(string key) => Read().TryGetValue(key, out string value) ? int.Parse(value) : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> values = Read();
            values[key] = value.ToString();
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets()
        {
        }
    }
}
