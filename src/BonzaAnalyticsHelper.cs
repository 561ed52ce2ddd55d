/*
 * Sends one named event to two analytics backends. Each event is tagged with the game name and,
 * when supplied, the level number and the time taken.
 */
using System.Collections.Generic;
using DevToDev;
using UnityEngine;

public static class BonzaAnalyticsHelper
{

    public static void AnalyticsEvent(string eventName, int? levelNum = null, int? timeTaken = null)
    {
        // A null optional argument leaves its key out entirely rather than sending zero.
        CustomEventParams eventParams = new CustomEventParams();

        eventParams.AddParam("Game", "Bonza");

        if (levelNum.HasValue)
            eventParams.AddParam("Level", levelNum.Value);

        if (timeTaken.HasValue)
            eventParams.AddParam("Time", timeTaken.Value);

        // Developer metrics
        Analytics.CustomEvent(eventName, eventParams);

        // Analytics System
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters.Add("Game", "Bonza");

        if (levelNum.HasValue)
            parameters.Add("Level", levelNum.Value);

        if (timeTaken.HasValue)
            parameters.Add("Time", timeTaken.Value);

        // The same keys are rebuilt as a plain dictionary for this second backend.
        Amplitude.Instance.logEvent(eventName, parameters);
    }

}
