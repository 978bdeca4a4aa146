// Stand-in for the Unity engine: bodies, colliders, animator, sprites, sound, camera, input, UI text,
// scene loading and quitting. No rendering, no sound output, no gravity and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        /// <summary>
        /// Velocity changes at once, as if the mass were 1; Unity applies a force at the next
        /// physics step, divided by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>What the host reports of a contact: the other object.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collision2D(GameObject other) => gameObject = other;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var g in Engine.objects.Where(g => g.activeSelf && (layerMask & 1 << g.layer) != 0))
                foreach (var c in g.components.OfType<Collider2D>())
                {
                    Vector2 p = c.transform.position;
                    float dx = Math.Max(Math.Abs(point.x - p.x) - c.size.x / 2, 0);
                    float dy = Math.Max(Math.Abs(point.y - p.y) - c.size.y / 2, 0);
                    if (dx * dx + dy * dy <= radius * radius) return c;
                }
            return null;
        }
    }

    public class Animator : Component
    {
        Dictionary<string, object> parameters = new();
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public int GetInteger(string name) => (int)parameters.GetValueOrDefault(name, 0);
        public bool GetBool(string name) => (bool)parameters.GetValueOrDefault(name, false);
        public float GetFloat(string name) => (float)parameters.GetValueOrDefault(name, 0f);

        internal override Component Copy()
        {
            var c = (Animator)base.Copy();
            c.parameters = new(parameters);
            return c;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Component
    {
        public readonly List<AudioClip> played = new();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Camera : Component { }

    /// <summary>The host sets the axes and the buttons held; the scripts read them.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new();
        static readonly Dictionary<string, int> pressedAt = new();
        static readonly Dictionary<string, int> releasedAt = new();

        /// <summary>
        /// Any name works here; Unity throws an ArgumentException for a button or axis that is not
        /// set up in the Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => pressedAt.ContainsKey(buttonName);
        public static bool GetButtonDown(string buttonName) => pressedAt.GetValueOrDefault(buttonName, -1) == Time.frameCount;
        public static bool GetButtonUp(string buttonName) => releasedAt.GetValueOrDefault(buttonName, -1) == Time.frameCount;

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool held)
        {
            if (held) pressedAt.TryAdd(buttonName, Time.frameCount);
            else if (pressedAt.Remove(buttonName)) releasedAt[buttonName] = Time.frameCount;
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Scenes are not files here: the host registers the code that builds each one.</summary>
        public static readonly Dictionary<string, Action> scenes = new();

        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out var build))
            {
                Console.WriteLine($"Scene '{sceneName}' was not loaded: no scene of that name is registered.");
                return;
            }
            // The new scene is built within the call; Unity's LoadScene finishes loading in the
            // next frame.
            foreach (var g in Engine.objects.ToList()) Object.Destroy(g);
            build();
        }
    }
}
