/*
 * Event logging and ad hooks that only write to the Unity console. The generic LogEvent prints the
 * identifier and the value. The ad methods call the one-argument LogEvent and print a message.
 */
using UnityEngine;

namespace OddOneOut.Services
{
    public static class OddOneOutServices
    {
        /// <summary>
        /// value.ToString() is called directly, so value must not be null.
        /// </summary>
        public static void LogEvent<T>(string identifier, T value)
        {
            Debug.Log(string.Format("[OddOneOut] LogEvent({0}, {1})", identifier, value.ToString()));
        }

        public static void LogEvent(string identifier)
        {

        }

        public static void DisplayVideoAd()
        {
            LogEvent("OddOneOut.Events.OnVideoAdDisplayed");

            Debug.Log("[OddOneOut] Display Video Ad");
        }

        public static void DisplayStaticAd()
        {
            LogEvent("OddOneOut.Events.OnStaticAdDisplayed");

            Debug.Log("[OddOneOut] Display Static Ad");
        }
    }
}
