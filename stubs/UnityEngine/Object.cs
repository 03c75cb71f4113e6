// Stand-in for Unity's engine API: a plain replacement, not Unity. Objects, components and the frame loop
// that the game's scripts rely on; no physics and no rendering.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unlike Unity, only a GameObject original works. Children are not copied, and fields
        /// pointing to the original's components keep pointing there. Unity copies the whole
        /// hierarchy and remaps those references.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            foreach (var component in source.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.started = false;
                copy.components.Add(clone);
            }
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        // Takes effect at the end of the frame, as in Unity.
        public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// The results come in creation order, which Unity does not promise; the tests depend on
        /// it.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool destroyed, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy =>
            !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable on the scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls the method on each script of the object, with the value when the method takes one.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) Engine.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// The delay is rounded to whole frames at a fixed 60 per second; Unity counts real time.
        /// </summary>
        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add((this, methodName, Engine.frame + (int)System.Math.Round(time * Engine.FramesPerSecond)));
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        /// <summary>
        /// Stored as given and not combined with the parent's rotation, unlike Unity's world
        /// rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public void SetParent(Transform p)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }
    }

    // The host's part of the stand-in: it runs the frames that Unity's player loop would.
    public static class Engine
    {
        public const int FramesPerSecond = 60;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<GameObject> destroyed = new();
        internal static readonly List<(MonoBehaviour target, string method, int frame)> invokes = new();
        internal static int frame;
        internal static bool mouseUp;

        // One frame: Start of the scripts not yet started, Update of each, the Invokes due, then the Destroys.
        public static void RunFrame(bool mouseButtonUp = false)
        {
            frame++;
            mouseUp = mouseButtonUp;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in live.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in live.Where(b => b.started && b.gameObject.activeInHierarchy)) Call(behaviour, "Update");
            foreach (var due in invokes.Where(i => i.frame <= frame).ToList())
            {
                invokes.Remove(due);
                if (!due.target.gameObject.destroyed) Call(due.target, due.method);
            }
            destroyed.ForEach(Remove);
            destroyed.Clear();
            mouseUp = false;
        }

        internal static void Call(MonoBehaviour target, string method, object value = null)
        {
            var m = target.GetType().GetMethod(method,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions);
            m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            o.transform.parent?.children.Remove(o.transform);
            o.transform.children.ToList().ForEach(c => Remove(c.gameObject));
        }
    }
}
