// Stand-in for the Unity engine (not the engine itself): the built-in components and assets the
// game's scripts use. What a player would see or hear and no field shows writes a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.all.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.isActiveAndEnabled);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public float maxAngularVelocity = 7;

        /// <summary>
        /// ForceMode.Acceleration: adds torque x dt, capped at maxAngularVelocity.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // The mode is ignored, and the torque is added in world axes; Unity's
            // AddRelativeTorque applies it in the body's local axes.
            angularVelocity += torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
        }
    }

    public class Collider : Component
    {
    }

    public class Renderer : Component
    {
        public Material material;
        /// <summary>
        /// Both properties share one field here; in Unity, reading material gives the renderer its
        /// own copy, unlike sharedMaterial.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor;
    }

    public class ParticleSystem : Component
    {
        public void Play() => Console.WriteLine("[effect] " + gameObject.name);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Console.WriteLine("[sound] " + clip.name);
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Console.WriteLine("[animation] " + gameObject.name + " " + name);
    }

    public class Shader : Object
    {
        /// <summary>
        /// The names of the shaders in the build, set by the host.
        /// </summary>
        public static readonly HashSet<string> build = new HashSet<string>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name) => build.Contains(name) ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> properties = new Dictionary<int, object>();
        public Shader shader;
        public Color color;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public void SetColor(string name, Color value) => properties[Shader.PropertyToID(name)] = value;
        public void SetFloat(int nameID, float value) => properties[nameID] = value;
        public Color GetColor(string name) => properties.TryGetValue(Shader.PropertyToID(name), out object v) ? (Color)v : default;
        public float GetFloat(string name) => properties.TryGetValue(Shader.PropertyToID(name), out object v) ? (float)v : 0;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
