// Stand-in for the OneSignal push SDK: prints each call, registers nothing.
using UnityEngine;

/// <summary>
/// Only logs. EndInit registers nothing and no notification ever arrives, so the
/// opened-notification delegate is kept but never called.
/// </summary>
public class OSNotificationOpenedResult { }

public class OneSignal
{
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static OSInFocusDisplayOption inFocusDisplayType = OSInFocusDisplayOption.InAppAlert;

    public class UnityBuilder
    {
        public string appID;
        public NotificationOpened notificationOpenedDelegate;

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            notificationOpenedDelegate = inNotificationOpenedDelegate;
            return this;
        }

        public void EndInit()
        {
            Debug.Log("OneSignal initialised: " + appID);
        }
    }

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        return new UnityBuilder { appID = appID };
    }

    public static void SendTag(string tagName, string tagValue)
    {
        Debug.Log("OneSignal tag sent: " + tagName + "=" + tagValue);
    }

    public static void DeleteTag(string key)
    {
        Debug.Log("OneSignal tag deleted: " + key);
    }
}
