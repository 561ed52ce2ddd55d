// Stand-in for UnityEngine.SystemInfo: a fixed device description.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "standin-device-0001";
    }
}
