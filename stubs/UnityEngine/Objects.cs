// Stand-in for the Unity engine: objects, components, scripts, coroutines and the frame loop that the host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void Destroy(Object o)
        {
            // Takes effect at once, so the object leaves Engine.objects within the call; Unity
            // delays the real destruction until after the current frame's update loop.
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is not GameObject g) return;
            Engine.objects.Remove(g);
            foreach (var part in g.components) part.destroyed = true;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.localScale = original.transform.localScale;
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            foreach (var c in original.components.Where(c => c is not Transform)) copy.Attach(c.Copy());
            return copy;
        }

        public static Object FindObjectOfType(Type type) =>
            Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new();
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var s in components.OfType<MonoBehaviour>().ToList()) s.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        Transform parent;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation;

        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public void SetParent(Transform p)
        {
            var world = position;
            parent = p;
            position = world;
        }
    }

    public class MonoBehaviour : Component
    {
        class Routine { public string name; public IEnumerator routine; public float until; }

        List<Routine> routines = new();
        internal bool started;
        internal bool Runs => !destroyed && gameObject.activeSelf;
        internal bool Live => Runs && started;

        internal object Call(string methodName, params object[] args)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        public void StartCoroutine(string methodName)
        {
            var r = new Routine { name = methodName, routine = (IEnumerator)Call(methodName) };
            routines.Add(r);
            Advance(r);
        }

        public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);

        void Advance(Routine r)
        {
            if (!r.routine.MoveNext()) routines.Remove(r);
            else r.until = Time.time + (r.routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime);
        }

        internal void Resume()
        {
            // Coroutines of an inactive object are only paused and resume when it is reactivated;
            // Unity stops them when the object is deactivated.
            foreach (var r in routines.ToList())
                if (Live && routines.Contains(r) && Time.time >= r.until - 1e-4f) Advance(r);
        }

        internal override Component Copy()
        {
            var c = (MonoBehaviour)base.Copy();
            c.routines = new();
            c.started = false;
            return c;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 s, with Update and FixedUpdate each run once a frame; in Unity the
        /// deltaTime of Update varies and FixedUpdate may run zero or several times a frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
        public static int frameCount => Engine.frame;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>The host's side: the objects of the current scene and the frames it steps.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        internal static int frame;

        static List<MonoBehaviour> Scripts() =>
            objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        public static void Frame()
        {
            // Awake and OnEnable are never called here; Unity calls them when a script's object
            // becomes active, before Start.
            foreach (var s in Scripts().Where(s => !s.started && s.Runs)) { s.started = true; s.Call("Start"); }
            foreach (var s in Scripts()) if (s.Live) s.Call("FixedUpdate");
            foreach (var b in objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
                b.transform.position += (Vector3)(b.velocity * Time.deltaTime);
            foreach (var s in Scripts()) if (s.Live) s.Call("Update");
            foreach (var s in Scripts()) s.Resume();
            foreach (var s in Scripts()) if (s.Live) s.Call("LateUpdate");
            frame++;
        }

        public static void Run(float seconds)
        {
            for (int end = frame + (int)Math.Round(seconds / Time.deltaTime); frame < end;) Frame();
        }
    }
}
