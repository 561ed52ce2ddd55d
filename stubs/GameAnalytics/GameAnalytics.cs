// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): prints each call, sends nothing.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("GameAnalytics initialised");
        }

        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GameAnalytics design event: " + eventName);
        }
    }
}
