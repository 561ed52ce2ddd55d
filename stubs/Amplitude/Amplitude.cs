// Stand-in for the Amplitude analytics SDK: records and prints each call, sends nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Amplitude
{
    static Amplitude instance;
    public bool logging;

    public static Amplitude Instance
    {
        get
        {
            if (instance == null) instance = new Amplitude();
            return instance;
        }
    }

    /// <summary>
    /// The key is ignored and only a log line is written; the real SDK sets up its client with that
    /// key.
    /// </summary>
    public void init(string apiKey)
    {
        Debug.Log("Amplitude init");
    }

    /// <summary>
    /// Only logs to the console, whereas the real SDK queues the event for sending.
    /// </summary>
    public void logEvent(string evt)
    {
        Debug.Log("Amplitude event: " + evt);
    }

    public void logEvent(string evt, IDictionary<string, object> properties)
    {
        Debug.Log("Amplitude event: " + evt + " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)));
    }
}
