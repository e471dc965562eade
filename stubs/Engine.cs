// Stand-in for the Unity engine's player, not Unity itself: time, input, the application, saved
// prefs, the log, and the frame loop that only the host (the start and the tests) drives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The scene and its frame loop: the engine's part, which the host calls.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        /// <summary>
        /// One frame and one physics step: Awake and OnEnable of what is new, Start, FixedUpdate,
        /// Update, then the coroutines.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.awake && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awake = true;
                    Send(behaviour, "Awake");
                    if (behaviour.isActiveAndEnabled)
                    {
                        Send(behaviour, "OnEnable");
                    }
                }
            }
            Each(b =>
            {
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            });
            Each(b => Send(b, "FixedUpdate"));
            Each(b => Send(b, "Update"));
            Each(b => b.RunCoroutines());
            Input.releasedKey = null;
        }

        /// <summary>
        /// Unloads the scene, OnDisable of what is awake and active, and forgets it.
        /// </summary>
        public static void Unload()
        {
            Each(b => Send(b, "OnDisable"));
            objects.Clear();
            behaviours.Clear();
        }

        static void Each(Action<MonoBehaviour> message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.awake && behaviour.isActiveAndEnabled)
                {
                    message(behaviour);
                }
            }
        }

        internal static void Send(MonoBehaviour behaviour, string message)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            behaviour.GetType().GetMethod(message, flags, null, Type.EmptyTypes, null)?.Invoke(behaviour, null);
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return 0.02f; }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        /// <summary>
        /// The phone's tilt, set by the host.
        /// </summary>
        public static Vector3 acceleration;

        /// <summary>
        /// The key the host releases for one frame.
        /// </summary>
        public static KeyCode? releasedKey;

        public static bool GetKeyUp(KeyCode key)
        {
            return releasedKey == key;
        }

        public static float GetAxis(string axisName)
        {
            return 0;
        }
    }

    public enum SystemLanguage
    {
        English,
        Russian,
        Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit: the host ends after the command that quit.
        /// </summary>
        public static bool quitting;

        public static bool isEditor
        {
            get { return false; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                return language == "ru" ? SystemLanguage.Russian : language == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("url: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("quit");
            quitting = true;
        }
    }

    /// <summary>
    /// Saved ints, kept as key=value lines in PlayerPrefs.txt in the working directory.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        static Dictionary<string, int> Load()
        {
            if (!File.Exists(file))
            {
                return new Dictionary<string, int>();
            }
            return File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }

        public static int GetInt(string key)
        {
            return Load().TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(Transform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
