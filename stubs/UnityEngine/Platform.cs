// A stand-in for Unity's engine: application, scenes, saved preferences, logging, input, time and
// the Android bridge, written from what src/ calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Application
    {
        public static void LoadLevel(string name) => Engine.RequestScene(name);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.RequestScene(name);
            return new AsyncOperation();
        }
        /// <summary>Logs the address: there is no browser or store here.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        /// <summary>The game quits at the end of the frame.</summary>
        public static void Quit() => Engine.quitRequested = true;
    }

    /// <summary>Kept in the file that the environment variable PLAYERPREFS names, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") is string path && path != "" ? path : "playerprefs.txt";

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                        values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                return values;
            }
        }

        internal static void Reload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        /// <summary>
        /// Values are kept here as untyped text, so GetInt reads any saved text that parses as an
        /// integer and GetString returns the digits that SetInt stored. Unity keeps ints and
        /// strings apart and returns the default when a key holds the other type.
        /// </summary>
        public static int GetInt(string key) => Values.TryGetValue(key, out var s) && int.TryParse(s, out var i) ? i : 0;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static string GetString(string key) => Values.TryGetValue(key, out var s) ? s : "";
        public static void SetString(string key, string value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    /// <summary>Writes to standard output while the logger is enabled.</summary>
    public static class Debug
    {
        public static Logger logger { get; } = new Logger();
        public static void Log(object message)
        {
            if (logger.logEnabled) Console.WriteLine(message);
        }
        public static void LogError(object message) => Log("Error: " + message);
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        /// <summary>True in the frame in which the host released the key.</summary>
        public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime = Engine.FrameTime;
        public static float time;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The activity that the host registers; Call forwards to it.</summary>
        public static Action<string, object[]> currentActivity;

        public void Call(string methodName, params object[] args) => currentActivity(methodName, args);
        /// <summary>
        /// Releases nothing here, whereas Unity's Dispose frees the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            if (currentActivity == null) throw new InvalidOperationException("No Java class " + className + " off Android");
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() =>
            fieldName == "currentActivity" ? new T() : throw new ArgumentException("No static field " + fieldName);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
        internal static void Loaded(Scene scene) => Engine.Guard(() => sceneLoaded?.Invoke(scene, LoadSceneMode.Single));
        internal static void ClearListeners() => sceneLoaded = null;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners that the scene sets are kept by RemoveAllListeners, as in Unity; those added by scripts are not.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> runtime = new List<UnityAction>();

        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveAllListeners() => runtime.Clear();
        public void Invoke()
        {
            foreach (var call in persistent.Concat(runtime).ToList()) Engine.Guard(() => call());
        }
    }
}
