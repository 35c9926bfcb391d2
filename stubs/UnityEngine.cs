// A plain stand-in for the Unity engine, which can't be had here: only the members that the
// scripts in src/Assets/Scripts call, and a frame (Engine.Frame) for the host that plays them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class ExecuteInEditMode : Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Unity's Instantiate copies the whole hierarchy and runs Awake on the active copies. This
        /// stub copies only the object and its components, shallowly, and calls no Awake on them,
        /// so only Start runs on the clones later.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.SetParent(parent);
            foreach (var c in original.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.started = false;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static void DestroyImmediate(GameObject obj)
        {
            obj.transform.SetParent(null);
            Engine.Remove(obj);
        }

        public static void DontDestroyOnLoad(GameObject obj) => obj.kept = true;
    }

    public class GameObject : Object
    {
        public bool activeSelf = true;
        internal bool kept;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.activeSelf && o.name == name);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Call(c, "Awake");
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        Transform parent;
        readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform value)
        {
            parent?.children.Remove(this);
            parent = value;
            parent?.children.Add(this);
        }
    }

    public class SpriteRenderer : Component { public Color color; }

    public class Animator : Component
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Time { public static float deltaTime; }

    public static class Input
    {
        internal static HashSet<string> keys = new HashSet<string>();
        public static bool GetKey(string name) => keys.Contains(name);
        /// <summary>
        /// GetKeyDown here is true on every frame whose key list holds the key, the same as GetKey.
        /// Unity gives true only on the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(string name) => keys.Contains(name);
    }

    public static class Application
    {
        public static bool quit;
        public static void Quit() => quit = true;
    }

    // The host's side of the engine: the objects of the scene and the frame that runs them.
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();

        internal static void Call(Component c, string method) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);

        internal static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            scene.Remove(obj);
            while (obj.transform.childCount > 0) Object.DestroyImmediate(obj.transform.GetChild(0).gameObject);
        }

        public static void Frame(float deltaTime, params string[] keys)
        {
            Time.deltaTime = deltaTime;
            Input.keys = new HashSet<string>(keys);
            var live = scene.SelectMany(o => o.components).ToList();
            foreach (var c in live.Where(c => c.gameObject.activeSelf && !c.gameObject.destroyed && !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }
            foreach (var c in live.Where(c => c.gameObject.activeSelf && !c.gameObject.destroyed && c.started))
                Call(c, "Update");
            SceneManagement.SceneManager.CarryOutLoad();
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Component
    {
        public long frame = -1;
        public ulong frameCount;
        bool playing;

        public void Play() => playing = true;

        /// <summary>
        /// This stub advances one video frame per engine frame whatever the time step, while
        /// Unity's VideoPlayer advances by playback time.
        /// </summary>
        void Update()
        {
            if (playing && frame + 1 < (long)frameCount) frame++;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        public static Action<string> builder;
        static string active, pending;

        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string name) => pending = name;

        public static void CarryOutLoad()
        {
            if (pending == null) return;
            active = pending;
            pending = null;
            foreach (var o in Engine.scene.Where(o => !o.kept).ToList()) Object.DestroyImmediate(o);
            builder(active);
        }
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component { public string text; }
}
