// Stand-in for the engine's device and service helpers the games call: RemoteSettings (no remote
// values: each key gives its default), Handheld (vibration is logged), ScreenCapture (no
// renderer: each capture writes an empty placeholder file in the data folder), and the
// Networking and Analytics namespaces, imported and not called.
using System.IO;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => defaultValue;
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
