using UnityEngine;

public static class ClearNotificationWrapper
{
    public static void ClearAll()
    {
#if UNITY_IOS
        UnityEngine.iOS.NotificationServices.ClearLocalNotifications();
#endif
    }
}
