/*
 * Keeps one GameAnalyticsController alive across scenes. In Start it initialises GameAnalytics,
 * then sends event names as design events.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class GameAnalyticsController : MonoBehaviour {

    public static GameAnalyticsController instance = null;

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
        // Runs only on the surviving instance, since a duplicate is destroyed in Awake before its
        // Start is called.
        GameAnalytics.Initialize();
    }

    #region GameAnalytics

    public void AnalyticEvent(string EventString)
    {
        // The event string is passed to NewDesignEvent as the design event id.
        GameAnalytics.NewDesignEvent(EventString);
    }

    #endregion
}
