// Stand-in for the engine's runtime services: Time, Debug (printed to standard output), Application,
// Screen, PlayerPrefs (a file in persistentDataPath), attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        internal static float levelLoadTime;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step; unscaledTime += step;
            deltaTime = step * timeScale; time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; }
    }

    public static class Debug
    {
        /// <summary>Where log lines go: standard output unless the player sets another writer.</summary>
        public static TextWriter Output = Console.Out;
        static void Write(string prefix, object message) => Output.WriteLine(prefix + (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", " | "));
        public static void Log(object message) => Write("", message);
        /// <summary>
        /// The context object is dropped, so these lines carry no link to the object. In Unity the
        /// context is used to highlight that object from the console.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("WARNING: ", message);
        public static void LogError(object message) => Write("ERROR: ", message);
        public static void LogError(object message, Object context) => Write("ERROR: ", message);
        /// <summary>
        /// Only the exception's type, its message and the first non-empty stack line are printed.
        /// Unity logs the whole stack trace.
        /// </summary>
        public static void LogException(Exception e)
        {
            string where = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
            Write("ERROR: ", e.GetType().Name + ": " + e.Message + " " + where);
        }
        /// <summary>
        /// This does nothing, whereas in the editor Unity pauses play mode.
        /// </summary>
        public static void Break() { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataDir;
        /// <summary>The player's data folder (the player's --data); a fresh temporary folder otherwise.</summary>
        public static string persistentDataPath
        {
            get { if (dataDir == null) { dataDir = Path.Combine(Path.GetTempPath(), "games-data-" + Environment.ProcessId); Directory.CreateDirectory(dataDir); } return dataDir; }
            // Unlike Unity, where persistentDataPath is read-only, this setter replaces the folder
            // and creates it.
            set { dataDir = value; Directory.CreateDirectory(value); }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Unlike Unity, which reports the device the code runs on, these values are fixed.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// The URL is only logged, while Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// In Unity, width and height are read-only and give the real window size. Here they are
        /// settable and start at 1080 by 1920.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>Kept as JSON in persistentDataPath/PlayerPrefs.json, written on Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        foreach (var typed in p.Value.EnumerateObject())
                            values[p.Name] = typed.Name == "int" ? typed.Value.GetInt32() : typed.Name == "float" ? (float)typed.Value.GetDouble() : (object)typed.Value.GetString();
                return values;
            }
        }
        internal static void Reset() { values = null; }

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void Save()
        {
            // Each value is kept with its type: {"Coins": {"int": 300}}.
            var typed = Values.ToDictionary(p => p.Key, p => new Dictionary<string, object> { [p.Value is int ? "int" : p.Value is float ? "float" : "string"] = p.Value });
            File.WriteAllText(FilePath, JsonSerializer.Serialize(typed, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The constructor arguments are dropped, while Unity's HeaderAttribute and RangeAttribute keep
    /// them as fields (header, min and max).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
