// Stands in for the Unity engine's core (UnityEngine and UnityEngine.SceneManagement): objects and
// components, the script lifecycle, time, scene loading, input, logging and the small value types.
// Unity can't run here; Host is the host program's side of it (the player loop, the scene files
// and the device's keys), driven by the example and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // A destroyed object tests false, as in Unity.
        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        /// <summary>
        /// Destruction happens at once here, together with the children, and a destroyed component
        /// stays in its object's component list; Unity delays destruction until after the current
        /// Update loop and removes the component.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.Remove();
        }

        /// <summary>
        /// Only a GameObject is accepted here, and a component fails the cast; Unity keeps the
        /// component's whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            ((GameObject)o).kept = true;
        }

        internal virtual void Remove()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform;
        internal bool kept;
        private readonly List<Component> components = new List<Component>();

        // Host side, as a scene file would: the object enters the scene with the given components.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Host.Objects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.Behaviours.Add(behaviour);
                Host.Call(behaviour, "Awake");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return Host.Objects.Find(o => o.name == name);
        }

        // The object and its children leave the scene at once.
        internal override void Remove()
        {
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Remove();
            }
            transform.parent = null;
            Host.Objects.Remove(this);
            Host.Behaviours.RemoveAll(b => b.gameObject == this);
            base.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform FindChild(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Host
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static string pendingScene;
        internal static bool anyKey, cancel;

        // Builds the named scene's objects, or answers null for a scene that is not in the build.
        public static Func<string, Action> SceneBuilder;
        public static string SceneName;

        // The device's keys: any key, or the back key that the Cancel button maps.
        public static void Press(bool cancelKey)
        {
            anyKey = true;
            cancel = cancelKey;
        }

        // A new launch of the game reads what the last one saved.
        public static void Launch()
        {
            PlayerPrefs.Load();
        }

        // A new scene's scripts start as soon as it is loaded, before it is shown.
        public static void Frame()
        {
            StartNew();
            // Time moves by one fixed step per frame here, and FixedUpdate runs exactly once per
            // frame; Unity measures real time and may run FixedUpdate zero or several times in a
            // frame.
            Time.timeSinceLevelLoad += Time.fixedDeltaTime;
            Each("FixedUpdate");
            Each("Update");
            anyKey = cancel = false;
            if (pendingScene != null)
            {
                Load();
                StartNew();
            }
        }

        private static void StartNew()
        {
            foreach (MonoBehaviour b in Behaviours.ToList().Where(b => !b.started && !b.gameObject.destroyed))
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        private static void Each(string method)
        {
            foreach (MonoBehaviour b in Behaviours.ToList().Where(b => b.started && b.enabled && !b.gameObject.destroyed))
            {
                Call(b, method);
            }
        }

        private static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            Action build = SceneBuilder?.Invoke(name);
            if (build == null)
            {
                Console.WriteLine("Error: Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject o in Objects.Where(o => o.transform.parent == null && !o.kept).ToList())
            {
                o.Remove();
            }
            Time.timeSinceLevelLoad = 0f;
            SceneName = name;
            build();
        }

        // A script's exception is logged and the game goes on.
        internal static void Call(MonoBehaviour b, string method)
        {
            try
            {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Input
    {
        public static bool anyKeyDown
        {
            get { return Host.anyKey; }
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Cancel" && Host.cancel;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values; Unity reports the real screen or window size.
        /// </summary>
        public const int width = 1280;
        public const int height = 720;
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Read from the PERSISTENT_DATA_PATH environment variable, or else a folder under
                // the user's home, and created on every read; Unity chooses this path per
                // platform.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the current frame.
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }
    }
}
