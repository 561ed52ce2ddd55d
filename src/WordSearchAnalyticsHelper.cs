using System.Collections.Generic;

/// <summary>
/// Sends one named event to both analytics clients. Each event is tagged with Game set to
/// WordSearch and carries Level and Time only when those arguments are given.
/// </summary>
public static class WordSearchAnalyticsHelper
{
	public static void AnalyticsEvent(string eventName, int? levelNum = null, int? timeTaken = null)
	{
		var dtdevCustomEventParams = new DevToDev.CustomEventParams();
		dtdevCustomEventParams.AddParam("Game", "WordSearch");
		if (levelNum.HasValue)
		{
			dtdevCustomEventParams.AddParam("Level", levelNum.Value);
		}
		if (timeTaken.HasValue)
		{
			dtdevCustomEventParams.AddParam("Time", timeTaken.Value);
		}

		DevToDev.Analytics.CustomEvent(eventName, dtdevCustomEventParams);

		// The second client receives the same parameters as a plain dictionary.
		var eventParams = new Dictionary<string, object>();
		eventParams.Add("Game", "WordSearch");
		if (levelNum.HasValue)
		{
			eventParams.Add("Level", levelNum.Value);
		}
		if (timeTaken.HasValue)
		{
			eventParams.Add("Time", timeTaken.Value);
		}
		Amplitude.Instance.logEvent(eventName, eventParams);
	}
}
