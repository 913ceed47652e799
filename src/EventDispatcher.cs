/*
 * Keeps one global table from each event to listener-callback pairs and calls every callback of an
 * event with the posted object. A pair leaves the table only when its MonoBehaviour is destroyed,
 * which is found at that event's next post. Registering twice means two calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObserverPattern
{
    public class EventDispatcher
    {
        static readonly Dictionary<EventID, List<KeyValuePair<MonoBehaviour, Action<object>>>> listeners =
            new Dictionary<EventID, List<KeyValuePair<MonoBehaviour, Action<object>>>>();

        public static void RegisterListener(EventID eventID, MonoBehaviour listener, Action<object> callback)
        {
            if (!listeners.ContainsKey(eventID))
            {
                listeners[eventID] = new List<KeyValuePair<MonoBehaviour, Action<object>>>();
            }
            listeners[eventID].Add(new KeyValuePair<MonoBehaviour, Action<object>>(listener, callback));
        }

        public static void PostEvent(EventID eventID, object param)
        {
            if (!listeners.ContainsKey(eventID)) return;

            // drop listeners destroyed by a scene load
            listeners[eventID].RemoveAll(l => l.Key == null);
            // Iterating a copy lets a callback register for this event mid-post; the new pair is
            // called from the next post on.
            foreach (var l in listeners[eventID].ToArray())
            {
                if (l.Key != null)
                {
                    l.Value(param);
                }
            }
        }
    }
}
