/*
 * Lets a MonoBehaviour register with itself as the listener and post events; PostEvent drops the
 * sender, and param defaults to null.
 */
using System;
using ObserverPattern;
using UnityEngine;

public static class EventDispatcherExtension
{
    public static void RegisterListener(this MonoBehaviour listener, EventID eventID, Action<object> callback)
    {
        EventDispatcher.RegisterListener(eventID, listener, callback);
    }

    public static void PostEvent(this MonoBehaviour sender, EventID eventID, object param = null)
    {
        EventDispatcher.PostEvent(eventID, param);
    }
}
