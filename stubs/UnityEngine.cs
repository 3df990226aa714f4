// Stand-in for the Unity engine (UnityEngine), which can't run here: only the members that the game's
// scripts, the example's scene setup and the tests use, each doing what Unity does with it. Engine is
// not a Unity class: it is the frame loop that Unity runs itself, here driven by the host (example/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        readonly List<Component> components = new List<Component>();

        /// <summary>
        /// A new object belongs to the scene being built, as in Unity.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            SceneManager.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Not a Unity class: the player loop. A pending scene load takes effect at the start of a frame,
    /// where the old scene's objects and coroutines go and BuildScene builds the new one. Then each
    /// script on an active object gets Start once, on its first such frame, and Update on every one;
    /// coroutines resume after Update, once their scaled wait has passed.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// The host's scene setup, called with the name of each scene that loads.
        /// </summary>
        public static Action<string> BuildScene;

        class Routine
        {
            public IEnumerator body;
            public float wait;
            public int frame;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        public static void Frame(float seconds)
        {
            frame++;
            if (SceneManager.Load())
            {
                routines.Clear();
            }
            Time.deltaTime = seconds * Time.timeScale;
            var scripts = SceneManager.objects.Where(o => o.activeSelf)
                .Select(o => o.GetComponent<MonoBehaviour>()).Where(s => s != null).ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in scripts.Where(s => s.gameObject.activeSelf))
            {
                Call(script, "Update");
            }
            foreach (var routine in routines.ToList())
            {
                if (routine.frame != frame && (routine.wait -= Time.deltaTime) <= 0)
                {
                    routines.Remove(routine);
                    Run(routine.body);
                }
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield; a WaitForSeconds holds it for that much scaled time,
        /// any other yield for one frame.
        /// </summary>
        internal static void Run(IEnumerator body)
        {
            if (body.MoveNext())
            {
                float wait = (body.Current as WaitForSeconds)?.seconds ?? 0f;
                routines.Add(new Routine { body = body, wait = wait, frame = frame });
            }
        }

        static void Call(MonoBehaviour script, string method)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, null);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();

        /// <summary>
        /// Not a Unity member: every key with its value, for the example's show.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, object>> All => prefs;

        public static int GetInt(string key, int defaultValue = 0) =>
            prefs.TryGetValue(key, out var value) && value is int number ? number : defaultValue;

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static float GetFloat(string key) =>
            prefs.TryGetValue(key, out var value) && value is float number ? number : 0f;

        public static void SetFloat(string key, float value)
        {
            prefs[key] = value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel() => level;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string identifier { get; set; }

        /// <summary>
        /// Not Unity members: what Quit and OpenURL were asked, for the host to read.
        /// </summary>
        public static bool quitRequested { get; private set; }
        public static string lastOpenedURL { get; private set; }

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
        }
    }

    public class CanvasRenderer
    {
        float alpha = 1f;

        public void SetAlpha(float alpha)
        {
            this.alpha = alpha;
        }

        public float GetAlpha() => alpha;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }
}
