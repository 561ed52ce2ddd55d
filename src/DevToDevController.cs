/*
 * Keeps one DevToDevController alive across scenes. In Start it initialises DevToDev analytics,
 * then passes event names on as custom events.
 */
using UnityEngine;


public class DevToDevController : MonoBehaviour {

    public static DevToDevController instance = null;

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
    void Start ()
    {
        InitialiseDevToDev();
    }

    #region DevToDev

    void InitialiseDevToDev()
    {
        // Both the key and the secret must be non-empty, or Initialize is not called.
        if (!string.IsNullOrEmpty(SDKIDs.DevToDev_ApiKey) && !string.IsNullOrEmpty(SDKIDs.DevToDev_ApiSecret))
        { 
            DevToDev.Analytics.Initialize(SDKIDs.DevToDev_ApiKey, SDKIDs.DevToDev_ApiSecret);
        }
    }

    public void AnalyticEvent(string EventString)
    {
        DevToDev.Analytics.CustomEvent(EventString);
    }

    #endregion 
}
