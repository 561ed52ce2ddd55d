// Stand-in for the devtodev analytics SDK: records each call and prints it; no network.
using System.Collections.Generic;
using UnityEngine;

namespace DevToDev
{
    /// <summary>
    /// Keeps every event name in memory in Events and logs it. Nothing is sent to devtodev.
    /// </summary>
    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();
        public static bool Initialized { get; private set; }

        public static void Initialize(string appKey, string appSecret)
        {
            Initialized = true;
            Debug.Log("DevToDev.Initialize " + appKey);
        }

        public static void CustomEvent(string eventName)
        {
            Events.Add(eventName);
            Debug.Log("DevToDev event: " + eventName);
        }

        public static void CustomEvent(string eventName, CustomEventParams eventParams)
        {
            Events.Add(eventName);
            Debug.Log("DevToDev event: " + eventName + " " + eventParams);
        }
    }
}
