// Stand-in for the device's local notifications: prints what it schedules.
using System;
using UnityEngine;

namespace Notifications
{
    public static class LocalNotifications
    {
        public static void Schedule(string p_text, DateTime p_time)
        {
            Debug.Log("[notification] " + p_text + " at " + p_time.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
