using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Calls each subscriber's public HandleEvent overload for the published event's type. Subscribers
/// that are destroyed engine objects are dropped.
/// </summary>
public static class NotificationSystem
{
    private static List<object> _subscribers = new List<object>();

    public static void Subscribe(object p_subscriber)
    {
        if (!_subscribers.Contains(p_subscriber))
        {
            _subscribers.Add(p_subscriber);
        }
    }

    public static void Publish(object p_event)
    {
        _subscribers.RemoveAll(s => s is UnityEngine.Object o && o == null);
        Type[] types = new Type[] { p_event.GetType() };
        foreach (object subscriber in _subscribers.ToArray())
        {
            MethodInfo method = subscriber.GetType().GetMethod("HandleEvent", types);
            if (method != null && !(subscriber is UnityEngine.Object o && o == null))
            {
                method.Invoke(subscriber, BindingFlags.DoNotWrapExceptions, null, new object[] { p_event }, null);
            }
        }
    }
}
