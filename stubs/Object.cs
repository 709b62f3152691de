// Stand-in for the Unity engine (not the engine itself): objects, components, transforms and the
// messages the engine sends to scripts, as the game's scripts rely on them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Clones an asset or a scene object with its children and its components' serialized
        /// fields into the scene; the clone wakes at once.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = Clone(original);
            foreach (GameObject g in clone.Subtree<Transform>().Select(t => t.gameObject))
            {
                g.scene = SceneManager.current;
                GameObject.all.Add(g);
            }
            clone.Refresh();
            return clone;
        }

        static GameObject Clone(GameObject original)
        {
            var g = new GameObject(original.name) { tag = original.tag, active = original.active };
            g.transform.localPosition = original.transform.localPosition;
            g.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Skip(1))
            {
                Component copy = g.Attach((Component)Activator.CreateInstance(c.GetType()));
                for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // References are copied as they are, so a field pointing inside the
                        // original still points there; Unity's Instantiate repoints such
                        // references to the clone's matching objects.
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly)
                            f.SetValue(copy, f.GetValue(c));
                    }
                }
                if (c is Behaviour b)
                    ((Behaviour)copy).isEnabled = b.isEnabled;
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject).transform.Join(g.transform);
            return g;
        }

        public static void Destroy(Object o)
        {
            // Destruction takes effect at once and sends no OnDisable or OnDestroy; Unity delays
            // it until after the current update loop and sends both messages.
            o.destroyed = true;
            if (o is GameObject g)
            {
                g.transform.Join(null);
                foreach (Component c in g.Subtree<Component>())
                    c.destroyed = c.gameObject.destroyed = true;
                GameObject.all.RemoveAll(x => x.destroyed);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }
#pragma warning restore CS0660, CS0661

    /// <summary>
    /// An object made by a scene's builder or by Instantiate belongs to a scene and gets messages;
    /// one made elsewhere is an asset (a prefab).
    /// </summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal object scene = SceneManager.building;
        internal bool active = true;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            if (scene != null)
                all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => transform.parent == null ? scene != null : transform.parent.gameObject.inScene;

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Refresh();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            (c as Behaviour)?.Refresh();
            return c;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : default;
                if (found != null)
                    return found;
            }
            return default;
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal IEnumerable<T> Subtree<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.Subtree<T>())).ToList();

        internal void Refresh()
        {
            foreach (Behaviour b in Subtree<Behaviour>())
                b.Refresh();
        }

        internal T InChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.InChildren<T>();
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string value) => gameObject.tag == value;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.InChildren<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    /// <summary>
    /// Awake once when its object is first active in a scene; OnEnable and OnDisable as it becomes,
    /// or stops being, active and enabled; Start before its first Update.
    /// </summary>
    public class Behaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool isEnabled = true, awoken, on, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Refresh();
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;

        internal void Refresh()
        {
            if (SceneManager.building != null || destroyed || !gameObject.inScene)
                return;
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Send("Awake");
            }
            bool now = awoken && isActiveAndEnabled;
            if (now != on)
            {
                on = now;
                Send(now ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Calls the script's method of that name, private or public; an exception is written out
        /// and the frame goes on, as in the engine.
        /// </summary>
        internal void Send(string message, params object[] args)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo m))
                messages[(GetType(), message)] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Local values only: rotations are kept as Euler angles and add up, which is exact for the turns
    /// about one axis that the game makes.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
                throw new InvalidOperationException("Transform child out of bounds");
            return children[index];
        }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// worldPositionStays is ignored, and the local values are kept as they are; with true,
        /// Unity changes them so the world position and rotation stay the same.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Join(p);
            gameObject.Refresh();
        }

        internal void Join(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void Rotate(Vector3 eulers) => localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
