/// <summary>
/// Notification permission states; NotDetermined is 0, so an unset value reads as it.
/// </summary>
public enum OSNotificationPermission {
   NotDetermined = 0,
   Denied = 1,
   Authorized = 2
}
