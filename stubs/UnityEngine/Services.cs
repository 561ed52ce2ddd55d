// Stand-in for the engine's device and service helpers the games call: RemoteSettings (no network:
// the values are a JSON object of keys and string values in the file named by the environment
// variable UNITY_REMOTE_SETTINGS; without it, or for a missing key, the default), Handheld
// (vibration is logged), ScreenCapture (no renderer: each capture writes an empty placeholder file
// in the data folder), and the Networking and Analytics namespaces, imported and not called.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue)
        {
            string file = Environment.GetEnvironmentVariable("UNITY_REMOTE_SETTINGS");
            if (string.IsNullOrEmpty(file)) return defaultValue;
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            return doc.RootElement.TryGetProperty(key, out var value) ? value.GetString() : defaultValue;
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
            Debug.Log("CaptureScreenshot: " + filename);
        }
    }
}

namespace UnityEngine.Networking
{
    internal static class NetworkingNamespace { }
}

namespace UnityEngine.Analytics
{
    internal static class AnalyticsNamespace { }
}
