/*
 * Schedules the localized gift notification for the user's next gift time, read as Unix seconds.
 */
using System;
using Obdevel;
using Notifications;

public static class LocalNotificationSystem
{
    public static void RegisterPush()
    {
        LocalNotifications.Schedule(LanguageManager.GetStringForKey("notification.gift"), DateTimeOffset.FromUnixTimeSeconds(Game.User.m_nextGiftTimestamp).LocalDateTime);
    }
}
