// Stand-in for the Simple Android Notifications plugin: the notification icon choice and a
// scheduler that logs and records the local notifications asked for (no device to show them).
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }
}

public class SimpleNotification
{
    public static SimpleNotification instance = new SimpleNotification();

    /// <summary>Seconds until each scheduled notification still pending.</summary>
    public System.Collections.Generic.List<double> Scheduled = new System.Collections.Generic.List<double>();

    public void CreateNotification(double seconds)
    {
        Scheduled.Add(seconds);
        UnityEngine.Debug.Log("Notification scheduled in " + (int)seconds + " s");
    }

    public void CancelNotifications()
    {
        Scheduled.Clear();
        UnityEngine.Debug.Log("Notifications cancelled");
    }
}
