// Stand-in for the Unity engine, the game's host, which can't be had here: the host's side of it.
// The host (example/, tests/) registers the build list and a scene builder, steps frames and
// delivers input and trigger, collision and mouse events; the scripts run as the engine runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static string[] buildList;
        internal static Action<string> builder;

        /// <summary>
        /// A fresh start: no objects, clocks at 0, nothing pending; PlayerPrefs stay.
        /// </summary>
        public static void Start(string[] scenes, Action<string> sceneBuilder)
        {
            foreach (var o in objects.ToArray()) Object.Destroy(o);
            buildList = scenes;
            builder = sceneBuilder;
            invokes.Clear();
            coroutines.Clear();
            Time.time = Time.realtimeSinceStartup = 0;
            Time.timeScale = AudioListener.volume = 1;
            Application.loadedLevel = -1;
            Application.loadedLevelName = null;
            Application.openedURLs.Clear();
            Application.quit = false;
        }

        internal static void Load(string scene)
        {
            // The scene is swapped at once here, unlike Unity, whose LoadLevel and LoadScene
            // complete the load in a later frame.
            foreach (var o in objects.ToArray()) Object.Destroy(o);
            Application.loadedLevelName = scene;
            Application.loadedLevel = Array.IndexOf(buildList, scene);
            builder(scene);
        }

        /// <summary>
        /// One frame of `seconds` real time: Awake and OnEnable, Start, Update, due Invokes, coroutines.
        /// </summary>
        public static void Step(float seconds = 0.125f)
        {
            Time.realtimeSinceStartup += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            // Awake runs at the first Step after the object exists in this stub, unlike Unity,
            // which runs it when an active component is added or its scene loads.
            foreach (var b in behaviours.Where(b => b.Live && !b.awake))
            {
                b.awake = true;
                b.Call("Awake");
                // OnEnable runs only once per behaviour here, unlike Unity, which calls it again
                // each time the object is re-enabled.
                b.Call("OnEnable");
            }
            foreach (var b in behaviours.Where(b => b.Live && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours.Where(b => b.Live && b.started)) b.Call("Update");
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) i.owner.Call(i.method);
            }
            foreach (var c in coroutines.ToList())
            {
                // A coroutine stops here only when its owner is destroyed, unlike Unity, which
                // also stops it when the owner's object is deactivated.
                if (c.owner.destroyed) coroutines.Remove(c);
                else if (!(c.routine.Current is WaitForSecondsRealtime w && Time.realtimeSinceStartup < w.until)) Advance(c);
            }
            Input.keys.Clear();
            Input.mouseUp = false;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += 0.125f) Step();
        }

        /// <summary>
        /// Delivers an event such as OnTriggerEnter, OnCollisionEnter or OnMouseDown to the object's behaviours.
        /// </summary>
        public static void Send(GameObject target, string message, object argument = null)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) b.Call(message, argument);
        }

        internal static void Advance((MonoBehaviour owner, IEnumerator routine) c)
        {
            if (!c.routine.MoveNext()) coroutines.Remove(c);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;
        internal bool Live => !destroyed && gameObject.activeInHierarchy;

        internal void Call(string name, object argument = null)
        {
            var method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.coroutines.Add((this, routine));
            Engine.Advance((this, routine));
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public class WaitForSecondsRealtime
    {
        internal float until;
        public WaitForSecondsRealtime(float time) => until = Time.realtimeSinceStartup + time;
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time, realtimeSinceStartup;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool mouseUp;
        public static Vector3 mousePosition;

        /// <summary>The host's input for the next frame.</summary>
        public static void Press(KeyCode key) => keys.Add(key);
        public static void ReleaseMouse() => mouseUp = true;

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// The button number is ignored here, unlike Unity, which reports each mouse button apart.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => mouseUp;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Application
    {
        public static int loadedLevel;
        public static string loadedLevelName;
        public static List<string> openedURLs = new List<string>();
        public static bool quit;

        public static void LoadLevel(int index) => Engine.Load(Engine.buildList[index]);
        public static void LoadLevel(string name) => Engine.Load(name);

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("open url: " + url);
        }

        /// <summary>
        /// Only a flag is set here, unlike Unity, where a built player closes.
        /// </summary>
        public static void Quit() => quit = true;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}
