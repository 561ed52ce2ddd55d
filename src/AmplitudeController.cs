/*
 * Keeps one AmplitudeController alive across scenes. In Start it turns on logging and initialises
 * the Amplitude SDK with the key from SDKIDs. After that it passes event names, with optional
 * property dictionaries, to the shared Amplitude instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AmplitudeController : MonoBehaviour {

    public static AmplitudeController instance = null;

    private static bool created = false;

    // Use this for initialization
    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        InitialiseAmplitude();
    }

    #region Amplitude

    void InitialiseAmplitude()
    {
        // init Amplitude
        Amplitude amplitude = Amplitude.Instance;
        amplitude.logging = true;

        // init is skipped when the key is null or empty.
        if (!string.IsNullOrEmpty(SDKIDs.Amplitude_API_key))
        {
            amplitude.init(SDKIDs.Amplitude_API_key);
        }
    }


    public void AnalyticEvent(string EventString)
    {
         Amplitude.Instance.logEvent(EventString);
    }

    /// <summary>
    /// Data is sent as the event's properties.
    /// </summary>
    public void AnalyticEvent(string EventString, Dictionary<string,object> Data)
    {
        Amplitude.Instance.logEvent(EventString, Data);
    }



    #endregion 
}
