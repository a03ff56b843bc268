// A plain stand-in for the Unity engine, not the engine: only the members that the game's scripts
// and their host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) => Vector3.MoveTowards(current, target, maxDistanceDelta);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Moves at most maxDistanceDelta towards target; within one step it returns target itself.
        /// </summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 delta = target - current;
            float distance = MathF.Sqrt(delta.x * delta.x + delta.y * delta.y + delta.z * delta.z);
            if (distance <= maxDistanceDelta)
            {
                return target;
            }
            float share = maxDistanceDelta / distance;
            return current + new Vector3(delta.x * share, delta.y * share, delta.z * share);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step here; in Unity deltaTime is the measured length of each frame.
        /// </summary>
        public static float deltaTime => 0.02f;

        public static float time { get; internal set; }
    }

    public static class Input
    {
        public static readonly HashSet<string> heldKeys = new HashSet<string>();

        /// <summary>
        /// An unknown key name gives false here, while Unity throws an ArgumentException for it.
        /// </summary>
        public static bool GetKey(string name) => heldKeys.Contains(name);
    }

    public static class LayerMask
    {
        public static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName) => layers.IndexOf(layerName);
    }

    public static class PlayerLoop
    {
        /// <summary>
        /// Each frame: Start once on each new MonoBehaviour, FixedUpdate, the physics step and its
        /// messages, Update, the clock, then a scene load; on active objects only.
        /// </summary>
        public static void Run(int frames)
        {
            for (int frame = 0; frame < frames; frame++)
            {
                SceneManager.inFrame = true;
                foreach (MonoBehaviour behaviour in GameObject.FindObjectsOfType<MonoBehaviour>())
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Call("Start");
                    }
                }
                // FixedUpdate runs exactly once per frame here; Unity runs it on its own fixed
                // timestep, which can be zero or several times a frame.
                SendToActive("FixedUpdate");
                Physics2D.Simulate();
                SendToActive("Update");
                Time.time += Time.deltaTime;
                SceneManager.inFrame = false;
                SceneManager.LoadPending();
            }
        }

        private static void SendToActive(string methodName)
        {
            foreach (MonoBehaviour behaviour in GameObject.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.gameObject.activeSelf)
                {
                    behaviour.Call(methodName);
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        internal void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                behaviour.Call(methodName, value);
            }
        }

        public static List<T> FindObjectsOfType<T>() => SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Calls the method of that name, as the engine does, private or not.
        /// </summary>
        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; set; }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Adds the parent's position only; Unity also applies the parent's rotation and scale,
            // so the 0.2-scaled player's child points are not scaled here.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class Animator : Component
    {
        /// <summary>
        /// Only records parameter values; no animation state is played.
        /// </summary>
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetFloat(string name, float value) => parameters[name] = value;

        public void SetTrigger(string name) => parameters[name] = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene names of the build, in build order; the host registers them.
        /// </summary>
        public static readonly List<string> scenesInBuild = new List<string>();

        /// <summary>
        /// Raised once a scene has loaded, for the host to build its objects.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool inFrame;
        private static Scene activeScene;
        private static int? pendingIndex;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(string sceneName) => LoadScene(scenesInBuild.IndexOf(sceneName));

        /// <summary>
        /// Loads at the end of the running frame, or at once outside a frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // A name or index outside the build throws here; Unity logs an error and loads
            // nothing.
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenesInBuild.Count)
            {
                throw new ArgumentException("Scene " + sceneBuildIndex + " is not in the build.");
            }
            pendingIndex = sceneBuildIndex;
            // Outside a frame the load happens at once, whereas Unity finishes a LoadScene call on
            // the next frame.
            if (!inFrame)
            {
                LoadPending();
            }
        }

        internal static void LoadPending()
        {
            if (pendingIndex is int index)
            {
                pendingIndex = null;
                objects.Clear();
                activeScene = new Scene { name = scenesInBuild[index], buildIndex = index };
                sceneLoaded?.Invoke(activeScene);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
    }
}
